/*
 * Offers the quiz entry choices. A fixed list of navigation items is built, filtered to the active
 * ones and shown. Picking one records its route and target view models in the page navigation
 * details before moving on. The previous-attempt entry appears only when the session configuration
 * allows quiz answers to be shown, while the new-quiz entry is always present.
 */
using DorreRio.Contracts.General;
using DorreRio.Helpers;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.ViewModels.Analytics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    public class QuizSelectionViewModel : BaseViewModel
    {
        private ICommand selectionChangedCommand;
        private readonly PageNavigationDetails _pageNavDetails;
        private readonly ISessionService _sessionService;

        public ICommand SelectionChangedCommand => selectionChangedCommand ?? (selectionChangedCommand = new Command<QuizNavigationItemDto>(SelectionChangedAction));

        public ObservableCollectionFast<QuizNavigationItemDto> QuizNavigationItemCollection { get; } = new ObservableCollectionFast<QuizNavigationItemDto>();
        public QuizSelectionViewModel(PageNavigationDetails pageNavDetails
                                            , ISessionService sessionService
                                            , INavigationService navigationService)
            : base(navigationService)
        {
            _pageNavDetails = pageNavDetails;
            _sessionService = sessionService;
            Title = "Select...";
        }

        public override Task InitializeAsync()
        {
            InitializeQuizSelectionCollection();
            return Task.CompletedTask;
        }

        private async void SelectionChangedAction(QuizNavigationItemDto quizItem)
        {
            // A null item is ignored.
            if (quizItem == null)
                return;

            MessagingCenter.Send(this, "CollectionViewClearSelection");
            // The route and target list are written into the navigation details that are passed
            // on, so later screens can read which flow was chosen. Both entries target
            // DateSelectionViewModel and then QuizViewModel, and they differ only by route.
            _pageNavDetails.Route = quizItem.Route;
            _pageNavDetails.ViewModelNavigateTo = quizItem.ViewModelNavigateTo;

            await _navigationService.NavigateToNextViewModelAsync<QuizSelectionViewModel>(this, quizItem.ViewModelNavigateTo, _pageNavDetails).ConfigureAwait(false);
        }

        private void InitializeQuizSelectionCollection()
        {
            // Route values matter downstream. QuizViewModel loads unattempted questions for
            // "newquiz" and attempted ones for any other route.
            List<QuizNavigationItemDto> quiz = new List<QuizNavigationItemDto>
            {
                new QuizNavigationItemDto
                {
                    Title= "Previous Attempt",
                    FontFamily = "FAS",
                    Icon = "\uf080",
                    Route ="previousattempt",
                    ViewModelNavigateTo = new Collection<Type>() { typeof(DateSelectionViewModel), typeof(QuizViewModel) },
                    IsActive= _sessionService.Configuration.IsQuizAnswerShow
                },
                new QuizNavigationItemDto
                {
                    Title = "Quiz",
                    FontFamily = "FAS",
                    Icon = "\uf095" ,
                    Route ="newquiz",
                    IsActive = true ,
                    ViewModelNavigateTo = new Collection<Type>() { typeof(DateSelectionViewModel), typeof(QuizViewModel) }
                }
            };

            // Only items whose IsActive is true are shown. With the configuration switch off, the
            // list holds just the Quiz entry.
            QuizNavigationItemCollection.Reset(quiz.Where(i => i.IsActive));
        }
    }
}
