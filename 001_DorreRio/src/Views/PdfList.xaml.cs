/*
 * A Xamarin.Forms page lists the PDFs for one product and opens the chosen one in a viewer page.
 * The constructor takes navigation data from a one-item tuple, resolves a view model keyed by its
 * product code and subscribes to item selection. When an item is selected and the media type is
 * not View, camera and then microphone permission must both be granted. It then fills in the file
 * details and a timestamp on the navigation data and passes it to a DisplayPDF page.
 */
using DorreRio.Bootstrap;
using DorreRio.Contracts.General;
using DorreRio.Models.Dtos;
using DorreRio.Models;
using DorreRio.Services;
using DorreRio.ViewModels;
using DorreRio.Views;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static DorreRio.Common.Enums.SD;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PdfList : ContentPage
    {
        private readonly AppTimeManagementService _timeManagementService;
        private readonly IPermissionService _permissionService;

        readonly NavigationData navigationData;
        public PdfList(Tuple<NavigationData> navigation, IPermissionService permissionService)
        {
            InitializeComponent();

            _timeManagementService = AppContainer.Resolve<AppTimeManagementService>();

            navigationData = navigation.Item1;
            BindingContext = AppContainer.Resolve<PdfViewModel>(navigationData.ProductCode);

            PdfsListView.ItemSelected += ListView_ItemSelectedAsync;
            _permissionService = permissionService;

        }

        async void ListView_ItemSelectedAsync(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection lets the same row be tapped again. It also raises this
            // handler with a null item, which the type check below ignores.
            PdfsListView.SelectedItem = null;
            if (e.SelectedItem is not PdfMediaDto item)
                return;
            if (navigationData.MediaType != MediaType.View)
            {
                // If either permission is denied, the handler returns without navigating.
                var cameraGranted = await _permissionService.RequirePermissionAsync<Permissions.Camera>("Camera permission is required");
                if (!cameraGranted)
                    return;

                var microphoneGranted = await _permissionService.RequirePermissionAsync<Permissions.Microphone>("Microphone permission is required");
                if (!microphoneGranted)
                    return;
            }

            // These values are written onto the same NavigationData object this page holds, so
            // each later selection overwrites them.
            navigationData.FileType = "pdf";
            navigationData.FileName = item.FileName;
            navigationData.FileDateTime = _timeManagementService.GetCalculatedDateTime();



            var pdfPage = new DisplayPDF(navigationData)
            {
                Title = "PDF Viewer"
            };

            await Navigation.PushAsync(pdfPage);
        }
    }
}
