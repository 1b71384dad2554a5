/*
 * Fades the page's main container out on "QuizUpdating" and back in on "QuizUpdated" from the quiz
 * view model, unsubscribing when the page disappears.
 */
using DorreRio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorreRio.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuizPage : ContentPage
    {
        public QuizPage()
        {
            InitializeComponent();

            // Subscriptions are made only here, so each page instance listens from construction
            // until OnDisappearing.
            MessagingCenter.Subscribe<QuizViewModel>(this, "QuizUpdating", (sender) =>
            {
                MainContainer.FadeTo(0, 200, Easing.SinIn);
            });
            MessagingCenter.Subscribe<QuizViewModel>(this, "QuizUpdated", (sender) =>
            {
                MainContainer.FadeTo(1, 200, Easing.SinIn);
            });
        }

        protected override void OnDisappearing()
        {
            // Message names and sender type must match the Subscribe calls exactly.
            MessagingCenter.Unsubscribe<QuizViewModel>(this, "QuizUpdating");
            MessagingCenter.Unsubscribe<QuizViewModel>(this, "QuizUpdated");
            base.OnDisappearing();
        }
    }
}
