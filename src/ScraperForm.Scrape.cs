/*
 * Drives the scrape inside the form: once shown, it opens the first page, marks the session as
 * processing and starts the process run without awaiting it. GetList turns new cards into targets
 * up to TargetLimit; GetDetail visits each target, reads name and phone into a Lead, logs it, and
 * then StopScrape marks the run finished.
 */
#nullable disable

using Obsalin.Shared;
using System;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    public partial class ScraperForm
    {
        public ScraperForm(AppSession session, string firstPage) : base(session)
        {
            // Navigation waits for Shown, so the form exists before any log line is added.
            Shown += async (_, _) =>
            {
                await Driver.GoToAsync(firstPage);
                Session.IsProcessing = true;
                ScrollAndNextPage();
            };
        }

        public WebView2DevToolsContext Driver { get; } = new();

        private void ScrollAndNextPage() => _ = ExecuteProcessAsync();

        /// <summary>Each card of the page not listed yet becomes a target while the targets are below the limit.</summary>
        private async Task<HtmlElement[]> GetList()
        {
            var cards = await Driver.QuerySelectorAllAsync(App.ProsesCode(ToolId, "ListCard"));
            foreach (var card in cards)
            {
                // Relative hrefs resolve against the current page, so detail1.html on
                // .../site/list1.html becomes .../site/detail1.html.
                var link = new Uri(Driver.Url, await card.GetAttributeAsync("href")).AbsoluteUri;
                // Past the limit the loop keeps running but adds nothing; the returned array holds
                // every card, listed or not.
                if (Session.Targets.Count >= Session.TargetLimit || Session.ListIds.Contains(link))
                    continue;
                Session.ListIds.Add(link);
                Session.Targets.Add(new LeadTarget { Link = link, Name = await card.GetTextContentAsync() });
            }
            return cards;
        }

        private async void GetDetail()
        {
            async Task<string> Read(string key) =>
                await WebView2Helper.FindElementSafe(Driver, App.ProsesCode(ToolId, key), true) is { } element
                    ? await element.GetTextContentAsync()
                    : "";

            // An exception on any target ends the loop and skips the rest, but StopScrape below
            // still runs.
            try
            {
                foreach (var target in Session.Targets)
                {
                    await Driver.GoToAsync(target.Link);
                    var lead = new Lead { Name = await Read("DetailName"), Phone = await Read("DetailPhone") };
                    Session.Results.Add(lead);
                    AddLog(lead.Name + "\t" + lead.Phone, "Info", true);
                }
            }
            catch (Exception ex)
            {
                AddLog(ex.Message, "Error", true);
            }
            StopScrape();
        }

        private void StopScrape()
        {
            Session.IsProcessing = false;
            Session.IsStopScroll = true;
            AddLog(BaseConfig<ResourceText>.Current.Stopped, "Info", true);
        }
    }
}
