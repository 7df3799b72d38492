/*
 * Entry point: with no arguments it prints the usage text and exits; otherwise Start builds the
 * session, loads the selector codes and returns the scraper form that Main runs.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Obsalin.Shared;

namespace Obsalin;

public static class Program
{
    [STAThread]
    public static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.WriteLine(BaseConfig<ResourceText>.Current.Usage);
            return;
        }
        Application.Run(Start(args));
    }

    /// <summary>args: the first page of results (a file path or file URL), then an optional target limit.</summary>
    public static ScraperForm Start(string[] args)
    {
        var session = new AppSession("scraper", "Lead Scraper", BaseConfig<AppSettings>.Current);
        if (args.Length > 1)
            session.TargetLimit = int.Parse(args[1]);
        foreach (var line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ListKode.txt")))
        {
            // Each line of ListKode.txt must hold key, tab, value; they are stored under
            // session.Code, which ToolId returns for lookups.
            var code = line.Split('\t');
            App.IsiListKode(session.Code, 201, code[0], code[1]);
        }
        return new ScraperForm(session, args[0]);
    }
}
