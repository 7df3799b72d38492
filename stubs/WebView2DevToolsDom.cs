// Stand-in for WebView2.DevTools.Dom (not served; WebView2 needs a browser runtime): a plain browser
// over AngleSharp that opens pages from files. It has no layout and no JavaScript engine.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AngleSharp.Dom;
using AngleSharp.Html.Parser;

namespace WebView2.DevTools.Dom;

public class WebView2DevToolsContext
{
    private IDocument? _document;

    public Uri? Url { get; private set; }

    /// <summary>A relative address is taken from the current page, or from the current directory.</summary>
    public Task GoToAsync(string address)
    {
        Url = new Uri(Url ?? new Uri(Environment.CurrentDirectory + "/"), address);
        _document = new HtmlParser().ParseDocument(File.ReadAllText(Url.LocalPath));
        return Task.CompletedTask;
    }

    public async Task<HtmlElement?> QuerySelectorAsync(string selector) =>
        (await QuerySelectorAllAsync(selector)).FirstOrDefault();

    public async Task<HtmlElement[]> QuerySelectorAllAsync(string selector)
    {
        // A browser answers later, as a real one does, so the rounds of a scrape don't nest.
        await Task.Yield();
        return _document!.QuerySelectorAll(selector).Select(e => new HtmlElement(this, e)).ToArray();
    }
}

public class HtmlElement
{
    private readonly WebView2DevToolsContext _context;
    private readonly IElement _element;

    public HtmlElement(WebView2DevToolsContext context, IElement element)
    {
        _context = context;
        _element = element;
    }

    public Task ScrollIntoViewIfNeededAsync() => Task.CompletedTask;

    /// <summary>Activates the element: a link is followed.</summary>
    public Task EvaluateFunctionAsync(string script)
    {
        var href = _element.GetAttribute("href");
        return href is null ? Task.CompletedTask : _context.GoToAsync(href);
    }

    public Task<string?> GetAttributeAsync(string name) => Task.FromResult(_element.GetAttribute(name));

    public Task<string> GetTextContentAsync() => Task.FromResult(_element.TextContent.Trim());
}
