/*
 * Page code that, after loading its XAML, clears its collection view's selection whenever the view
 * model sends the CollectionViewClearSelection message.
 */
using System;
using DorreRio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views.Analytics
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AnalyticReportedDoctorPage : ContentPage
    {
        public AnalyticReportedDoctorPage()
        {
            this.InitializeComponent();

            // The subscription comes after InitializeComponent, so ReportedDoctorCollectionView
            // already exists when the handler runs.
            MessagingCenter.Subscribe<AnalyticReportedDoctorViewModel>(this, "CollectionViewClearSelection", (sender) =>
            {
                this.ReportedDoctorCollectionView.SelectedItem = null;
            });
        }
    }
}
