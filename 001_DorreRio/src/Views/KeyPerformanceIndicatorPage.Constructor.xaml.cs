/*
 * Builds the key performance indicator page from its compiled XAML and defines a title-and-value
 * pair for filter choices.
 */
using DorreRio.Models;
using DorreRio.Models.Dtos.KeyPerformance;
using DorreRio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KeyPerformanceIndicatorPage : ContentPage
    {
		public KeyPerformanceIndicatorViewModel ViewModel { get; set; }
		public KeyPerformanceIndicatorPage()
        {
            // Loads the XAML-defined controls, and named elements stay null until this runs.
            InitializeComponent();
			
        }
	}
	public class KeyPerformanceFilterValue
	{
		public string Title { get; set; }
		public object Value { get; set; }
	}
}
