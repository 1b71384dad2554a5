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
        private readonly int _fixedItemCount;

        public AppShell()
        {
            InitializeComponent();
            // The entries declared in the XAML; the announced menu comes after them.
            _fixedItemCount = Items.Count;

            InitializeMessagingCenter();
        }

        private void InitializeMessagingCenter()
        {
            // Subscribed before any message can arrive so menu entries announced by
            // AppShellViewModel come after the home page entry, replacing any announced before;
            // there is no unsubscribe.
            MessagingCenter.Subscribe<AppShellViewModel, IEnumerable<MenuItem>>(this, "MenuInitialized", (model, menuItems) =>
            {
                // Null or empty lists are ignored.
                if (menuItems == null || !menuItems.Any()) return;

                while (Items.Count > _fixedItemCount) Items.RemoveAt(Items.Count - 1);
                menuItems.ForEach(i => Items.Add(i));
            });
        }
    }
}
