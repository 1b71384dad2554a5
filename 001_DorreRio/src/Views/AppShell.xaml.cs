using DorreRio.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();

            InitializeMessagingCenter();
        }

        private void InitializeMessagingCenter()
        {
            // Subscribed before any message can arrive so menu entries announced by
            // AppShellViewModel are appended after the home page entry; there is no unsubscribe.
            MessagingCenter.Subscribe<AppShellViewModel, IEnumerable<MenuItem>>(this, "MenuInitialized", (model, menuItems) =>
            {
                // Null or empty lists are ignored.
                if (menuItems == null || !menuItems.Any()) return;

                menuItems.ForEach(i => Items.Add(i));
            });
        }
    }
}
