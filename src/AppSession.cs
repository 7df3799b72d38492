/*
 * Holds the mutable state of one app instance: its identity, search settings, page and scroll
 * position, processing flags, collected targets and leads, logs, id lists, and insert, update and
 * ignore counters. The constructor gives every property a starting value, so the lists begin empty
 * rather than null, although their setters can later replace them with null. SetData swaps in new
 * result and log lists and restamps LastUpdate.
 */
using System;
using System.Collections.Generic;

namespace Obsalin;

/// <summary>
///     AppSession
///     Sesi per instansi/app
/// </summary>
public class AppSession
{
    public AppSession(string code, string name, AppSettings cfg)
    {
        Code = code;
        Name = name;
        LastProcess = "";
        SearchKeyword = "";
        Category = "";
        TargetLimit = 10;
        IsDebug = false;
        IsLoadImage = false;
        Page = 1;
        ScrollKe = 1;
        IsProcessing = false;
        IsStopScroll = false;
        Config = cfg;
        Targets = new List<LeadTarget>();
        Results = new List<Lead>();
        Logs = new List<Log>();
        ListIds = new List<string>();
        ListIdsStr = new List<string>();
        JmlInsert = 0;
        JmlUpdate = 0;
        JmlIgnored = 0;
        // UTC here and in SetData keeps both stamps on the same clock, so they compare directly.
        LastUpdate = DateTime.UtcNow;
    }

    public string Code { get; set; }
    public string Name { get; set; }
    public string LastProcess { get; set; }
    public string SearchKeyword { get; set; }
    public string Category { get; set; }

    public int TargetLimit { get; set; }
    public bool IsDebug { get; set; }

    public bool IsLoadImage { get; set; }

    public int Page { get; set; }
    public int ScrollKe { get; set; }
    public bool IsProcessing { get; set; }
    public bool IsStopScroll { get; set; }
    public AppSettings Config { get; set; }

    public List<LeadTarget>? Targets { get; set; }
    public List<Lead>? Results { get; set; }

    public List<Log>? Logs { get; set; }
    public List<string>? ListIds { get; set; }
    public List<string>? ListIdsStr { get; set; }
    public int JmlInsert { get; set; }
    public int JmlUpdate { get; set; }
    public int JmlIgnored { get; set; }
    public DateTime LastUpdate { get; set; }

    /// <summary>
    /// The lists are stored by reference, so the caller's later changes show in the session.
    /// Targets and the counters are left unchanged.
    /// </summary>
    public void SetData(List<Lead> results, List<Log> logs)
    {
        Results = results;
        Logs = logs;
        LastUpdate = DateTime.UtcNow;
    }
}
