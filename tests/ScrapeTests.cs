/*
 * Runs whole scrapes over local HTML pages: Scrape zeroes the intervals, starts the form on this
 * thread and pumps messages until the scrape ends, then each fact checks pages, targets, results
 * or logs.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Obsalin;
using Obsalin.Shared;
using Xunit;

public class ScrapeTests
{
    private static AppSession Scrape(string page, string limit)
    {
        // Zero intervals mean no step waits.
        BaseConfig<AppSettings>.Current = new AppSettings { IntervalListMin = 0, IntervalListMax = 0, IntervalNextPageMin = 0, IntervalNextPageMax = 0 };
        var site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/site/");
        // Await continuations post back to this thread and run inside the DoEvents loop below.
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        using var form = Program.Start(new[] { site + page, limit });
        form.Show();
        // After a minute IsProcessing is cleared, and the loop's timeout check ends it.
        var timeout = Task.Delay(TimeSpan.FromMinutes(1)).ContinueWith(_ => form.Session.IsProcessing = false);
        // Done once StopScrape has cleared IsProcessing and set IsStopScroll.
        while ((form.Session.IsProcessing || form.Session.IsStopScroll == false) && timeout.IsCompleted == false)
            Application.DoEvents();
        return form.Session;
    }

    [Fact]
    public void ScrapesBothPagesAndReadsEveryDetail()
    {
        var session = Scrape("list1.html", "10");
        Assert.Equal(2, session.Page);
        Assert.Equal(
            new[] { "Sari Roti Bakery 021-5550101", "Holland Bakery 021-5550102", "Toko Kue Lestari 021-5550103", "Roti Bakar 88 021-5550104", "Dapur Cokelat 021-5550105" },
            session.Results!.Select(lead => lead.Name + " " + lead.Phone));
    }

    [Fact]
    public void StopsOnPageOneAtTheTargetLimit()
    {
        // With limit 2, GetList stops adding after the first two cards, so only those get detail
        // reads.
        var session = Scrape("list1.html", "2");
        Assert.Equal(1, session.Page);
        Assert.Equal(2, session.Targets!.Count);
        Assert.Equal(new[] { "Sari Roti Bakery", "Holland Bakery" }, session.Results!.Select(lead => lead.Name));
    }

    [Fact]
    public void ScrollGuardEndsAPageThatNeverMovesOn()
    {
        var session = Scrape("loop.html", "10");
        Assert.Equal(1001, session.ScrollKe);
        Assert.Equal("Sari Roti Bakery", Assert.Single(session.Results!).Name);
    }

    [Fact]
    public void StopsWithAWarningOnTheNoResultMarker()
    {
        var warnings = 0;
        // Every 100 ms it closes and counts any open form other than the scraper, so a warning
        // cannot block the loop.
        using var closer = new System.Windows.Forms.Timer { Interval = 100, Enabled = true };
        closer.Tick += (_, _) =>
        {
            foreach (var dialog in Application.OpenForms.OfType<Form>().Where(form => form is not ScraperForm).ToList())
            {
                warnings++;
                dialog.Close();
            }
        };
        var session = Scrape("noresult.html", "10");
        Assert.Equal(1, warnings);
        // The no-result text must be the final log entry.
        Assert.Equal(BaseConfig<ResourceText>.Current.NoResultStop, session.Logs!.Last().Message);
        Assert.Empty(session.Targets!);
    }
}
