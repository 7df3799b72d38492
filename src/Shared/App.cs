using System.Collections.Generic;

namespace Obsalin.Shared;

/// <summary>The codes (CSS selectors) handed to each tool, by tool id and key.</summary>
public static class App
{
    private static readonly Dictionary<(string, string), string> Codes = new();

    public static void IsiListKode(string toolId, int type, string key, string value) => Codes[(toolId, key)] = value;

    public static string ProsesCode(string toolId, string key) =>
        Codes.TryGetValue((toolId, key), out var value) ? value : "";
}
