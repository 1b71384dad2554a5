using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using DorreRio.Services;

namespace DorreRio.ViewModels
{
    /// <summary>
    /// Lists videos for one product code.
    /// </summary>
    public class VideoViewModel : BaseViewModel
    {
        private readonly string _productCode;
        private readonly VideoServices _videoServices;
        public List<Video> Videos
        {
            get => videos;
            set => SetProperty(ref videos, value);
        }

        List<Video> videos = new List<Video>();

        public VideoViewModel(string prdId, INavigationService navigationService, VideoServices videoServices): base(navigationService)
        {
            _productCode = prdId;
            _videoServices = videoServices;
            Title = "Video List";
            // Loading starts in the constructor without awaiting, so Videos is empty until the
            // call finishes and errors are not caught here.
            InitializeAsyncData();
        }

        private async void InitializeAsyncData()
        {
            Videos = (await _videoServices.GetAllVideosAsync(_productCode)).ToList();
        }
    }
}
