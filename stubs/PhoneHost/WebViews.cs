// Stand-in for the Android head's WebView renderer: loads a shown WebView's source, tells the view
// it has navigated, and takes the scripts the app runs in it. It has no script engine: it prints
// each script and, like a browser console, an error when the page does not define the called function.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace PhoneHost
{
    /// <summary>
    /// Renders each WebView once, keyed weakly by view, and posts its loads to the main loop.
    /// Unlike Android's WebView renderer, this stub reads a URL only from a local file; any other
    /// URL, http included, reports a failed navigation. It also never runs a script: Run only
    /// checks, by regex, whether the page's HTML declares a function with the called name.
    /// </summary>
    internal sealed class WebViews
    {
        private readonly MainLoop _loop;
        private readonly Action<string> _print;
        private readonly ConditionalWeakTable<WebView, Loaded> _views = new ConditionalWeakTable<WebView, Loaded>();

        public WebViews(MainLoop loop, Action<string> print)
        {
            _loop = loop;
            _print = print;
        }

        /// <summary>
        /// Renders the WebViews of a page that came into view (each once).
        /// </summary>
        public void Show(Element page)
        {
            foreach (var view in Descendants(page).OfType<WebView>())
            {
                if (_views.TryGetValue(view, out _)) continue;
                var loaded = new Loaded(view, _print);
                _views.Add(view, loaded);
                view.EvalRequested += (s, e) => loaded.Run(e.Script);
                view.PropertyChanged += (s, e) => { if (e.PropertyName == WebView.SourceProperty.PropertyName) _loop.Post(loaded.Load); };
                _loop.Post(loaded.Load);
            }
        }

        private static IEnumerable<Element> Descendants(Element element)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                yield return child;
                foreach (var descendant in Descendants(child)) yield return descendant;
            }
        }

        private sealed class Loaded : IWebViewDelegate
        {
            private readonly WebView _view;
            private readonly Action<string> _print;
            private string _url;
            private string _html = string.Empty;

            public Loaded(WebView view, Action<string> print)
            {
                _view = view;
                _print = print;
            }

            public void Load()
            {
                _view.Source?.Load(this);
            }

            public void LoadUrl(string url)
            {
                _url = url;
                var file = Uri.TryCreate(url, UriKind.Absolute, out var uri) && uri.IsFile ? uri.LocalPath : null;
                var found = file != null && File.Exists(file);
                _html = found ? File.ReadAllText(file) : string.Empty;
                _print($"web: load {url}" + (found ? string.Empty : " (not found)"));
                ((IWebViewController)_view).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, _view.Source, url,
                    found ? WebNavigationResult.Success : WebNavigationResult.Failure));
            }

            public void LoadHtml(string html, string baseUrl)
            {
                _url = baseUrl;
                _html = html ?? string.Empty;
                _print("web: load html");
                ((IWebViewController)_view).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, _view.Source, baseUrl, WebNavigationResult.Success));
            }

            public void Run(string script)
            {
                var called = Regex.Match(script ?? string.Empty, @"^\s*([A-Za-z_$][\w$]*)").Groups[1].Value;
                var defined = called.Length > 0 && Regex.IsMatch(_html, @"function\s+" + Regex.Escape(called) + @"\s*\(");
                _print(defined ? $"web: eval {script}" : $"web: error {called} is not defined ({script})");
            }
        }
    }
}
