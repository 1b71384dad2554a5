// Stand-in for the phone's screen and the Android head's page and dialog handling: tells the
// pages that come into view and leave it (Appearing/Disappearing), prints one line for each
// page shown and each alert or action sheet, and answers those with their accept/first button.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    internal sealed class Screen
    {
        private readonly MainLoop _loop;
        private readonly Action<string> _print;
        private readonly WebViews _webViews;
        private Application _app;
        private Page _root;
        private Page _leaf;

        public Screen(MainLoop loop, Action<string> print)
        {
            _loop = loop;
            _print = print;
            _webViews = new WebViews(loop, print);
        }

        /// <summary>
        /// The page on top, the one a person would see.
        /// </summary>
        public Page VisiblePage => _leaf;

        public void Attach(Application app)
        {
            _app = app;
            app.PropertyChanged += OnAppPropertyChanged;
            app.ModalPushed += (s, e) => Refresh();
            app.ModalPopped += (s, e) => Refresh();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, OnAlert);
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, OnActionSheet);
            Refresh();
        }

        public void Detach()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            if (_app != null) _app.PropertyChanged -= OnAppPropertyChanged;
            Watch(_root, false);
            _app = null;
        }

        private void OnAppPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage)) Refresh();
        }

        private void OnNavigated(object sender, EventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// Finds the page now on top and sends the lifecycle events a platform sends. The app may
        /// navigate again from those events; the nested call then takes over.
        /// </summary>
        private void Refresh()
        {
            if (_app == null) return;
            if (!_loop.IsMainThread)
            {
                // A phone would throw here; this one notes it and catches up on its main thread.
                _print("note: navigation off the main thread");
                _loop.Post(Refresh);
                return;
            }
            var modals = _app.MainPage?.Navigation.ModalStack;
            var root = modals != null && modals.Count > 0 ? modals[modals.Count - 1] : _app.MainPage;
            var leaf = Leaf(root);
            if (root == _root && leaf == _leaf) return;
            var oldRoot = _root;
            var oldLeaf = _leaf;
            _root = root;
            _leaf = leaf;
            if (root != oldRoot)
            {
                Watch(oldRoot, false);
                Watch(root, true);
                oldRoot?.SendDisappearing();
            }
            if (leaf != oldLeaf) oldLeaf?.SendDisappearing();
            if (leaf == null || _leaf != leaf) return;
            if (leaf != oldLeaf) _print($"page: {leaf.GetType().Name} \"{leaf.Title}\"");
            root.IsPlatformEnabled = true;
            leaf.IsPlatformEnabled = true;
            if (root != oldRoot) root.SendAppearing();
            if (_leaf == leaf) leaf.SendAppearing();
            if (_leaf == leaf) _webViews.Show(leaf);
        }

        private static Page Leaf(Page page)
        {
            if (page is Shell shell)
            {
                // A platform builds the current content's page from its template.
                var content = shell.CurrentItem?.CurrentItem?.CurrentItem as IShellContentController;
                content?.GetOrCreateContent();
                return shell.CurrentPage == null ? shell : Leaf(shell.CurrentPage);
            }
            if (page is IPageContainer<Page> container && container.CurrentPage != null)
            {
                container.CurrentPage.IsPlatformEnabled = true;
                return Leaf(container.CurrentPage);
            }
            return page;
        }

        private void Watch(Page page, bool on)
        {
            if (page is NavigationPage navigationPage)
            {
                navigationPage.Pushed -= OnNavigated;
                navigationPage.Popped -= OnNavigated;
                navigationPage.PoppedToRoot -= OnNavigated;
                if (!on) return;
                navigationPage.Pushed += OnNavigated;
                navigationPage.Popped += OnNavigated;
                navigationPage.PoppedToRoot += OnNavigated;
            }
            else if (page is Shell shell)
            {
                shell.Navigated -= OnNavigated;
                if (on) shell.Navigated += OnNavigated;
            }
        }

        private void OnAlert(Page page, AlertArguments args)
        {
            var answer = args.Accept ?? args.Cancel;
            _print($"alert: \"{args.Title}\" \"{args.Message}\" accept \"{args.Accept}\" cancel \"{args.Cancel}\" -> {answer}");
            _loop.Post(() => args.SetResult(args.Accept != null));
        }

        private void OnActionSheet(Page page, ActionSheetArguments args)
        {
            var buttons = args.Buttons?.Where(b => b != null).ToList() ?? new List<string>();
            var answer = buttons.FirstOrDefault() ?? args.Destruction ?? args.Cancel;
            var list = string.Join(", ", buttons.Select(b => $"\"{b}\""));
            _print($"action sheet: \"{args.Title}\" buttons {list} destruction \"{args.Destruction}\" cancel \"{args.Cancel}\" -> {answer}");
            _loop.Post(() => args.SetResult(answer));
        }
    }
}
