/*
 * Lets the user set a KPI score on a slider. The constructor scales the incoming fraction up by
 * 100, ScoreRemark maps the slider value to a rating label, and saving rounds the value and scales
 * it back before dismissing the popup with it.
 */
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Enums;
using DorreRio.Exceptions;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Services;
using DorreRio.ViewModels.Base;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    public class KeyPerformanceIndicatorValuePopupViewModel : PopupBaseViewModel
    {
        private double sliderValue;
        public double SliderValue
        {
            get => sliderValue;
            // Raising ScoreRemark's change here keeps a bound label in step with the slider.
            set { SetProperty(ref sliderValue, value); OnPropertyChanged(nameof(ScoreRemark)); }
        }

        private ICommand saveCommand;

        /// <summary>
        /// For example, 0.95 becomes 95, which reads as "Satisfactory".
        /// </summary>
        public KeyPerformanceIndicatorValuePopupViewModel(double value)
        {
            SliderValue = value * 100;
        }

        /// <summary>
        /// A NaN value fails every comparison and falls through to the default arm.
        /// </summary>
        public string ScoreRemark => SliderValue switch
        {
            var n when n < 60 => "Unacceptable",
            var n when n >= 60 && n < 80 => "Needs Improvements",
            var n when n >= 80 && n < 90 => "Average",
            var n when n >= 90 && n < 99 => "Satisfactory",
            var n when n >= 99 && n < 100 => "Meets All Expectations",
            var n when n >= 100 && n < 104 => "Exceed Expectations",
            var n when n >= 104 => "Exceptional",
            _ => "Unacceptable"
        };

        public ICommand SaveCommand => saveCommand ??
            (saveCommand = new Command(SaveAction));

        private void SaveAction()
        {
            // Math.Round rounds halves to even by default, so 94.5 gives 94 and returns 0.94, and
            // 95.4 returns 0.95.
            var krasCalculatedScore = System.Math.Round(SliderValue, 0) / 100;
            this.DismissPopup(krasCalculatedScore);
        }
    }
}
