/*
 * Lists the videos for a product and opens a viewer page for the one tapped. The constructor keeps
 * the given NavigationData and resolves a view model keyed by its product code. The selection
 * handler writes the chosen file and a time stamp into that same object and hands it to the
 * viewer.
 */
using DorreRio.Bootstrap;
using DorreRio.Contracts.General;
using DorreRio.Models;
using DorreRio.Services;
using DorreRio.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VideoList : ContentPage
    {
        private readonly AppTimeManagementService _timeManagementService;
        private readonly IPermissionService _permissionService;
        private readonly NavigationData navigationData;

        public VideoList(Tuple<NavigationData> navigation, IPermissionService permissionService)
        {
            InitializeComponent();
            _timeManagementService = AppContainer.Resolve<AppTimeManagementService>();
            navigationData = navigation.Item1;
            BindingContext = AppContainer.Resolve<VideoViewModel>(navigationData.ProductCode);
            VideosListView.ItemSelected += ListView_ItemSelectedAsync;
            _permissionService = permissionService;
        }

        private async void ListView_ItemSelectedAsync(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection lets the same row be tapped again. The resulting null
            // selection is dropped by the type check below.
            VideosListView.SelectedItem = null;
            if (!(e.SelectedItem is Video item))
                return;
            // For any media type other than None, camera and then microphone permission must be
            // granted, and a refusal stops navigation.
            if (navigationData.MediaType != MediaType.None)
            {
                if (!await _permissionService.RequirePermissionAsync<Permissions.Camera>("Camera permission is required"))
                    return;
                if (!await _permissionService.RequirePermissionAsync<Permissions.Microphone>("Microphone permission is required"))
                    return;
            }
            navigationData.FileType = "video";
            navigationData.FileName = item.FileName;
            navigationData.FileDateTime = _timeManagementService.GetCalculatedDateTime();
            // navigationData is passed as the single constructor argument of VideoWebView.
            Page page = (Page)Activator.CreateInstance(typeof(VideoWebView), navigationData);
            page.Title = "Video Viewer";
            await Navigation.PushAsync(page).ConfigureAwait(false);
        }
    }
}
