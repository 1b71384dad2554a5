/*
 * Base content page that exposes its XAML grid's child list so derived pages can add views, and
 * offers an empty overridable hook.
 */
using DorreRio.Extensions;
using DorreRio.ViewModels.Base;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BasePage : ContentPage
    {
        /// <summary>
        /// Returns the grid's live child list, so views added here appear in the grid; it is usable
        /// only after InitializeComponent has created the grid.
        /// </summary>
        public IList<View> BasePageContent => BaseContentGrid.Children;
        public BasePage()
        {
            InitializeComponent();
        }

        public virtual void OnViewModelInitializedAsync() { }
    }
}
