/*
 * Provides a fixed menu of three presentation entries, PDF, Video and Sampling Form, each pairing
 * a title and icon file with the page type to open. It implements property change notification by
 * hand rather than through BaseViewModel.
 */
using DorreRio.Models;
using DorreRio.Views;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DorreRio.ViewModels
{
    class PresentationListViewModel : INotifyPropertyChanged
    {
        public ObservableCollection<PresentationType> PresentationList { get; set; }

        public PresentationListViewModel()
        {
            // Entries keep this order, and each TargetType holds the page class stored with that
            // entry.
            PresentationList = new ObservableCollection<PresentationType>
            {
                new PresentationType()
                {
                    Title = "PDF",
                    ImageSource = "pdfFile.png",
                    TargetType = typeof(PdfList)
                },
                new PresentationType()
                {
                    Title = "Video",
                    ImageSource = "play.png",
                    TargetType = typeof(VideoList)
                },
                new PresentationType()
                {
                    Title = "Sampling Form",
                    ImageSource = "form.png",
                    TargetType = typeof(ReportAdditionPage)
                },
            };
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; CallerMemberName fills in the
        /// calling member's name when no name is passed.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (PropertyChanged == null)
                return;

            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
