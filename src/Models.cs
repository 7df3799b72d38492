/*
 * Plain data holders for a scrape: the interval settings and user texts, both reached through
 * BaseConfig<T>.Current, plus the targets and leads collected and the log entries the form
 * records.
 */
using System;

namespace Obsalin;

/// <summary>The intervals, in seconds.</summary>
public class AppSettings
{
    public int IntervalListMin { get; set; } = 1;
    public int IntervalListMax { get; set; } = 2;
    public int IntervalNextPageMin { get; set; } = 1;
    public int IntervalNextPageMax { get; set; } = 2;
}

public class ResourceText
{
    public string NoResultStop { get; set; } = "No results: the scrape stops.";
    public string ReachedLimitList { get; set; } = "The end of the list is reached.";
    public string ReachedLimitScroll { get; set; } = "The scroll limit is reached.";
    public string ReachedLimitTarget { get; set; } = "The target limit is reached.";
    public string Data { get; set; } = "data";
    public string GoToPage { get; set; } = "Going to page";
    public string LimitResults { get; set; } = "No more results.";
    /// <summary>
    /// A format string: ShowWaiting fills {0} with the seconds, so 3 gives "Waiting 3 seconds...".
    /// </summary>
    public string Waiting { get; set; } = "Waiting {0} seconds...";
    public string Stopped { get; set; } = "The scrape has stopped.";
    public string Usage { get; set; } = "Usage: Scraper <first page of results> [target limit]";
}

public class LeadTarget
{
    /// <summary>
    /// An absolute URI resolved in GetList; the same string keys Session.ListIds, so a card seen
    /// twice is listed once.
    /// </summary>
    public string Link { get; set; } = "";
    public string Name { get; set; } = "";
}

public class Lead
{
    /// <summary>
    /// Name and Phone stay empty when the detail page has no matching element.
    /// </summary>
    public string Name { get; set; } = "";
    public string Phone { get; set; } = "";
}

public class Log
{
    public DateTime Time { get; set; }
    public string Message { get; set; } = "";
    public string Level { get; set; } = "";
}
