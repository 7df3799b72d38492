/*
 * Runs one round of a paged list scrape in a WebView2 page. After a random pause it checks for a
 * no-result element and a next-page element, scrolls, and reads cards with GetList. It then either
 * moves to the next page or ends list collection and starts GetDetail. State is shared through
 * Session: IsStopScroll ends the scroll phase, ScrollKe counts scrolls on the current page, Page
 * counts pages, Targets holds collected items, and IsProcessing lets a round exit early. A round
 * that has not stopped ends by calling ScrollAndNextPage.
 */
#nullable disable

using Obsalin.Shared;
using Sunny.UI;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using WebView2.DevTools.Dom;

namespace Obsalin
{
    public partial class ScraperForm : FrmWithCallBack
    {
        private async Task ExecuteProcessAsync()
        {
            // Updated before each stage and written to the error log by the catch block; some
            // values are assigned at more than one place, so a logged step can match several
            // stages.
            var step = 0;
            try
            {
                step = 1;
                Session.LastProcess = Module1.SERT("ଋ\u0B3Bପଷ\u0B34\u0B34ଙଶ଼ଖଽଠବଈହିଽ", 1216547672);
                if (IsDevelopment)
                {
                    App.IsiListKode(ToolId, 201, Module1.SERT("", 773547137), Module1.SERT("", 1138900541));
                    App.IsiListKode(ToolId, 201, Module1.SERT("ጆጶጧጺጹጹጊጛጰጭጡጅጴጲጰ", 1847399253), Module1.SERT("", 247358567));
                }

                // Both selectors are resolved once per round and reused by each FindElementSafe
                // lookup below.
                var noResultSelector = App.ProsesCode(ToolId, Module1.SERT("ᒈᒩᒃᒵᒮᒱᒢᒵᒘᒉᒨᒕᒢᒴᒲᒫᒳ", 2139886791));
                var nextPageSelector = App.ProsesCode(ToolId, Module1.SERT("", 854750950));
                step = 2;

                // Once IsStopScroll is set, the scroll phase is skipped and the round goes
                // straight to reading cards.
                if (Session.IsStopScroll == false)
                {
                    step = 3;
                    // The value is a count of seconds and Task.Delay needs milliseconds, so a
                    // result of 4 waits 4000 ms.
                    var delayScroll = new RandomGenerator().RandomNumber(Session.Config.IntervalListMin, Session.Config.IntervalListMax);
                    ShowWaiting(delayScroll);
                    await Task.Delay(delayScroll * 1000);

                    step = 6;
                    // A no-result element ends the whole scrape with a log entry and a warning
                    // dialog before any card is read.
                    var noResult = await WebView2Helper.FindElementSafe(Driver, noResultSelector, true);
                    if (noResult is not null)
                    {
                        step = 7;
                        StopScrape();
                        AddLog(BaseConfig<ResourceText>.Current.NoResultStop, Module1.SERT("险陎陆陏", 1778816544), true);
                        ShowWarningDialog(BaseConfig<ResourceText>.Current.NoResultStop, true);
                        return;
                    }

                    step = 11;
                    var nextPageButton = await WebView2Helper.FindElementSafe(Driver, nextPageSelector, true);
                    // Without a next-page element the list counts as finished: scrolling stops,
                    // cards are gathered once more and detail collection begins.
                    if (nextPageButton is null)
                    {
                        step = 12;
                        Session.IsStopScroll = true;
                        AddLog(BaseConfig<ResourceText>.Current.ReachedLimitList, Module1.SERT("", 1290999532), true);
                        await GetList();
                        GetDetail();
                        return;
                    }

                    step = 13;
                    // Caps scrolling on one page, so the 1001st scroll ends the list phase the
                    // same way a missing next-page element does; ScrollKe goes back to 1 when the
                    // page advances.
                    if (Session.ScrollKe > 1000)
                    {
                        step = 11;
                        Session.IsStopScroll = true;
                        AddLog(
                            string.Format(
                                Module1.SERT("", 1812511796), BaseConfig<ResourceText>.Current.ReachedLimitScroll,
                                Session.ScrollKe),
                            Module1.SERT("杜杻杳杺", 1104373525), true);
                        await GetList();
                        GetDetail();
                        return;
                    }

                    // Returning here skips ScrollAndNextPage, so clearing IsProcessing ends the
                    // loop.
                    if (Session.IsProcessing == false)
                        return;

                    step = 12;
                    if (nextPageButton is not null)
                    {
                        // Each scroll to the next-page element counts toward the 1000 limit above.
                        await nextPageButton.ScrollIntoViewIfNeededAsync();
                        Session.ScrollKe += 1;
                    }
                }

                step = 13;
                var cards = await GetList();
                var cardCount = cards.Count();
                if (Session.IsDebug)
                    AddLog(
                        string.Format(
                            Module1.SERT("", 189913711), Session.Page, cardCount,
                            Session.Targets.Count),
                        Module1.SERT("", 365052003), true);

                step = 14;
                if (cardCount > 0)
                {
                    step = 15;
                    await GetList();

                    if (Session.IsProcessing == false)
                        return;

                    step = 16;
                    // Scrolling to the last card moves the view to the end of what has loaded so
                    // far.
                    var card = cards.LastOrDefault();
                    if (card is not null)
                    {
                        await card.ScrollIntoViewIfNeededAsync();
                    }

                    step = 17;
                    // With a limit of 50, the round in which Targets reaches 50 ends list
                    // collection here and starts detail collection.
                    if (Session.Targets.Count >= Session.TargetLimit)
                    {
                        Session.IsStopScroll = true;
                        AddLog(
                            string.Format(
                                Module1.SERT("ᷗᶜ᷑ᶌᷗᶝ᷑ᶌᷗᶞ᷑", 2067340716), BaseConfig<ResourceText>.Current.ReachedLimitTarget,
                                Session.TargetLimit, BaseConfig<ResourceText>.Current.Data),
                            Module1.SERT("늮늉늁늈", 1364374247), true);
                        GetDetail();
                        return;
                    }

                    step = 18;
                    // The next-page element is looked up again after scrolling; if it is gone,
                    // detail collection starts.
                    var nextPageButton = await WebView2Helper.FindElementSafe(Driver, nextPageSelector, true);
                    if (nextPageButton is null)
                    {
                        Session.IsStopScroll = true;
                        GetDetail();
                        return;
                    }

                    step = 20;
                    // Only a page with at least three cards advances. With one or two cards, Page
                    // stays the same and the final check starts another round on that page.
                    if (cardCount >= 3)
                    {
                        Session.Page += 1;
                        Session.ScrollKe = 1;

                        step = 21;
                        if (nextPageButton is not null)
                        {
                            step = 22;
                            // The next-page interval bounds set a wait in seconds both before and
                            // after acting on the element.
                            var delayNextPage = new RandomGenerator().RandomNumber(Session.Config.IntervalNextPageMin, Session.Config.IntervalNextPageMax);
                            ShowWaiting(delayNextPage);
                            await Task.Delay(delayNextPage * 1000);

                            // Returning here leaves Page already incremented even though the
                            // browser has not moved.
                            if (Session.IsProcessing == false)
                                return;

                            step = 23;
                            AddLog(string.Format(Module1.SERT("", 543117296), BaseConfig<ResourceText>.Current.GoToPage, Session.Page),
                                Module1.SERT("씆씡씩씠", 877577551), true);
                            await nextPageButton.ScrollIntoViewIfNeededAsync();
                            // The element is acted on through a script function evaluated against
                            // it, not through a direct method call.
                            await nextPageButton.EvaluateFunctionAsync(Module1.SERT("", 1280303473));

                            step = 24;
                            var delayAfterNextPage = new RandomGenerator().RandomNumber(Session.Config.IntervalNextPageMin, Session.Config.IntervalNextPageMax);
                            ShowWaiting(delayAfterNextPage);
                            await Task.Delay(delayAfterNextPage * 1000);
                        }
                        else
                        {
                            AddLog(BaseConfig<ResourceText>.Current.LimitResults,
                                Module1.SERT("\uf79a\uf7bd\uf7b5\uf7bc", 1091303379), true);
                        }
                    }
                }
                else
                {
                    // A round with no cards at all ends the scrape as a no-result case.
                    Session.IsStopScroll = true;
                    AddLog(
                            BaseConfig<ResourceText>.Current
                                .NoResultStop,
                            Module1.SERT(
                                "ꤢ꤅ꤍ꤄",
                                839952747), true);
                    StopScrape();
                }

                step = 25;
                // Every stop path above either set IsStopScroll or returned, so only a continuing
                // round reaches ScrollAndNextPage.
                if (Session.IsStopScroll == false)
                    ScrollAndNextPage();
            }
            catch (Exception ex)
            {
                // The log entry carries the step reached and the exception message, and any
                // failure ends the scrape through StopScrape.
                AddLog(string.Format(Module1.SERT("ᑩᑙᑈᑕᑖᑖᑻᑔᑞᑴᑟᑂᑎᑪᑛᑝᑟᐚᑉᑎᑟᑊᐚᑁᐊᑇᐚ᐀ᐚᑁᐋᑇ", 1239422010), step, ex.Message),
                    Module1.SERT("튰튇튇튚튇", 1224856309), true);
                StopScrape();
            }
        }
    }
}
