/*
 * Code-behind for a Xamarin.Forms page whose layout is declared in XAML and compiled at build
 * time.
 */
using DorreRio.Util;
using DorreRio.ViewModels;

using Plugin.Media;
using Plugin.Media.Abstractions;


using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportAdditionPage : ContentPage
    {
        public ReportAdditionPage()
        {
            // Builds the XAML-declared controls; named XAML elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
