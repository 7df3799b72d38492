using System;
using System.Threading.Tasks;
using WebView2.DevTools.Dom;

namespace Obsalin.Shared;

public static class WebView2Helper
{
    /// <summary>The first element that fits, or null; when safe, a bad or empty selector gives null too.</summary>
    public static async Task<HtmlElement?> FindElementSafe(WebView2DevToolsContext driver, string selector, bool safe)
    {
        try
        {
            return await driver.QuerySelectorAsync(selector);
        }
        catch (Exception) when (safe)
        {
            return null;
        }
    }
}
