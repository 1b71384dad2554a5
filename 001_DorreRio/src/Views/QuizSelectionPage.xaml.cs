/*
 * Code-behind for the quiz selection page; it clears the collection view's selection whenever a
 * QuizSelectionViewModel sends the "CollectionViewClearSelection" message.
 */
using DorreRio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuizSelectionPage : ContentPage
    {
        public QuizSelectionPage()
        {
            InitializeComponent();
            MessagingCenter.Subscribe<QuizSelectionViewModel>(this, "CollectionViewClearSelection",
                (sender) =>
                {
                    // Without this reset, tapping the already selected item again would raise no
                    // selection change.
                    QuizNavigationItemCollectionView.SelectedItem = null;
                });
        }
    }
}
