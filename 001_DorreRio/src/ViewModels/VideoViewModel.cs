/*
 * Holds the video list for one product code and loads it once at construction through
 * VideoServices. The result replaces Videos through its setter.
 */
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.ViewModels.Base;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using DorreRio.Services;

namespace DorreRio.ViewModels
{
    public class VideoViewModel : BaseViewModel
    {
        private readonly string _productCode;
        private readonly VideoServices _videoServices;
        public List<Video> Videos
        {
            get => videos;
            set => SetProperty(ref videos, value);
        }

        /// <summary>
        /// Starts as an empty list rather than null, so the binding has a list before loading
        /// finishes.
        /// </summary>
        List<Video> videos = new List<Video>();

        public VideoViewModel(string prdId, INavigationService navigationService, VideoServices videoServices): base(navigationService)
        {
            _productCode = prdId;
            _videoServices = videoServices;
            Title = "Video List";
            // Loading starts in the constructor without awaiting, so Videos is empty until the
            // call finishes; a failed load leaves the list empty.
            InitializeAsyncData();
        }

        /// <summary>
        /// The method is async void, so exceptions cannot reach the constructor. They are caught
        /// here and reported to App Center.
        /// </summary>
        private async void InitializeAsyncData()
        {
            try
            {
                // The result is assigned through the Videos setter rather than added to the
                // existing list, so SetProperty handles the change.
                Videos = (await _videoServices.GetAllVideosAsync(_productCode)).ToList();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
    }
}
