/*
 * Runs a quiz for one date. It loads the user's unattempted questions for the "newquiz" route, or
 * attempted ones otherwise, and steps through them one at a time. Each answer is stored on its
 * question and saved through the repository. Button colours mark right and wrong choices only when
 * the configuration allows answers to be shown; otherwise answering moves straight on to the next
 * question. The index runs from 0 up to the question count, and the count itself stands for the
 * result screen with the score. Each move sends "QuizUpdating" and "QuizUpdated" around a short
 * delay, and taps are ignored during that delay.
 */
using AutoMapper;
using DorreRio.Contracts.General;
using DorreRio.Contracts.Repositories;
using DorreRio.Entities;
using DorreRio.Models;
using DorreRio.Models.Dtos;
using DorreRio.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorreRio.ViewModels
{
    public class QuizViewModel : BaseViewModel
    {
        private readonly PageNavigationDetails _pageNavDetail;
        private readonly IQuizRepository _quizRepository;
        private readonly ISessionService _sessionService;
        private readonly IMapper _mapper;
        private readonly AppTimeManagementService _timeManagementService;

        private QuizDto currentQuestion;
        private bool isQuizAnswerShow;
        private bool showNextButton;
        private bool showPreviousButton;
        private string messageString;

        private ICommand answerButtonClickedCommand;
        private ICommand nextButtonClickedCommand;
        private ICommand previousButtonClickedCommand;

        /// <summary>
        /// Running count of correct answers. It is recomputed from every question's stored answer
        /// when the result screen is reached, so answers already saved from an earlier attempt
        /// count too.
        /// </summary>
        private int correctAns;
        private int totalQuestions;
        /// <summary>
        /// Ranges from 0 to totalQuestions. A value equal to totalQuestions means the result screen
        /// is showing, and CurrentQuestion then stays on the last question.
        /// </summary>
        private int currentQuestionIndex;

        /// <summary>
        /// Gate checked by every button handler. It stays false until questions load, during each
        /// 300 ms move, and permanently when no questions exist.
        /// </summary>
        private bool isButtonClickEnabled;

        /// <summary>
        /// Colours bound to the four answer buttons. Every button is reset to the default before
        /// the right and wrong ones are marked.
        /// </summary>
        private const string correctAnsBackground = "#8bc34a";
        private const string wrongAnsBackground = "#f44336";
        private const string defaultBackground = "#e9ebee";

        private bool showResult = true;
        private bool showQuiz = true;
        private string btn1Background = defaultBackground;
        private string btn2Background = defaultBackground;
        private string btn3Background = defaultBackground;
        private string btn4Background = defaultBackground;

        public QuizDto CurrentQuestion { get => currentQuestion; set => SetProperty(ref currentQuestion, value); }
        public bool IsQuizAnswerShow { get => isQuizAnswerShow; set => SetProperty(ref isQuizAnswerShow, value); }
        public bool ShowResult { get => showResult; set => SetProperty(ref showResult, value); }
        public bool ShowQuiz { get => showQuiz; set => SetProperty(ref showQuiz, value); }
        public bool ShowNextButton { get => showNextButton; set => SetProperty(ref showNextButton, value); }
        public bool ShowPreviousButton { get => showPreviousButton; set => SetProperty(ref showPreviousButton, value); }
        /// <summary>
        /// Shown one-based, so index 0 of 5 questions reads "1 of 5". It has no backing field, so
        /// code that changes the index raises the change itself.
        /// </summary>
        public string QuestionStats => string.Format("{0} of {1}", currentQuestionIndex + 1, totalQuestions);
        public string MessageString { get => messageString; set => SetProperty(ref messageString, value); }
        public string Btn1Background { get => btn1Background; set => SetProperty(ref btn1Background, value); }
        public string Btn2Background { get => btn2Background; set => SetProperty(ref btn2Background, value); }
        public string Btn3Background { get => btn3Background; set => SetProperty(ref btn3Background, value); }
        public string Btn4Background { get => btn4Background; set => SetProperty(ref btn4Background, value); }

        public ICommand AnswerButtonClickedCommand => answerButtonClickedCommand ?? (answerButtonClickedCommand = new Command<string>(AnswerButtonClickedAction));
        public ICommand NextButtonClickedCommand => nextButtonClickedCommand ?? (nextButtonClickedCommand = new Command(NextButtonClickedAction));
        public ICommand PreviousButtonClickedCommand => previousButtonClickedCommand ?? (previousButtonClickedCommand = new Command(PreviousButtonClickedAction));

        private readonly List<QuizDto> questionsList = new List<QuizDto>();
        public QuizViewModel(PageNavigationDetails pageNavDetail
                            , IQuizRepository quizRepository
                            , ISessionService sessionService
                            , IMapper mapper
                            , AppTimeManagementService applicationTimeManagementService
                            , INavigationService navigationService) : base(navigationService)
        {
            Title = "Quiz";

            _pageNavDetail = pageNavDetail;
            _quizRepository = quizRepository;
            _sessionService = sessionService;
            _mapper = mapper;

            this._timeManagementService = applicationTimeManagementService;
            // A new quiz hides Next until a question is answered. Reviewing past attempts can move
            // forward at once.
            ShowNextButton = _pageNavDetail.Route != "newquiz";
            IsQuizAnswerShow = _sessionService.Configuration.IsQuizAnswerShow;
        }

        public async override Task InitializeAsync()
        {
            IEnumerable<QuizEntity> entities;
            // Any route other than "newquiz" loads already attempted questions. SelectedDateTime
            // must have a value here.
            if (_pageNavDetail.Route == "newquiz")
            {
                entities = await _quizRepository.GetNotAttemptedAsync(_sessionService.CurrentUser.EmailAddress, _pageNavDetail.SelectedDateTime.Value);
            }
            else
            {
                entities = await _quizRepository.GetAttemptedAsync(_sessionService.CurrentUser.EmailAddress, _pageNavDetail.SelectedDateTime.Value);
            }
            var quizzes = _mapper.Map<IEnumerable<QuizDto>>(entities);

            questionsList.Clear();
            questionsList.AddRange(quizzes);

            totalQuestions = questionsList.Count;
            // With no questions, the result panel shows a message. isButtonClickEnabled stays
            // false, so every button handler returns at once.
            if (totalQuestions == 0)
            {
                ShowResult = true;
                ShowQuiz = false;
                ShowNextButton = false;
                MessageString = "No quiz available";
                return;
            }
            CurrentQuestion = questionsList[currentQuestionIndex];

            OnPropertyChanged(nameof(QuestionStats));
            isButtonClickEnabled = true;
            UpdateAnswerButtonBackgroundColor();
        }

        private void AnswerButtonClickedAction(string option)
        {
            if (!isButtonClickEnabled)
            {
                return;
            }
            // Each question can be answered only once. Later taps on it, including after coming
            // back to it, are ignored.
            if (!string.IsNullOrEmpty(CurrentQuestion.AttemptedOption))
            {
                return;
            }
            // Options are compared without regard to case, so an option of "A" matches a stored
            // correct value of "a".
            if (string.Equals(option, currentQuestion.Correct, StringComparison.OrdinalIgnoreCase))
            {
                correctAns++;
            }

            CurrentQuestion.AttemptedOption = option;

            // The question, now holding the chosen option, is mapped back to an entity and saved
            // with both the device time and the calculated time. The save is started without being
            // awaited.
            var entity = _mapper.Map<QuizEntity>(CurrentQuestion);
            entity.UpdatedAt = DateTime.Now;
            entity.CalculatedUpdatedAt = _timeManagementService.GetCalculatedDateTime();
            _quizRepository.UpdateAsync(entity);
            // When answers are shown, Next and Previous appear so the user can see the colours
            // before moving on. Otherwise both stay hidden and the next question loads right away.
            ShowNextButton = isQuizAnswerShow;
            ShowPreviousButton = isQuizAnswerShow;
            UpdateAnswerButtonBackgroundColor();
            if (!IsQuizAnswerShow)
            {
                NextButtonClickedAction();
            }
        }

        private async void NextButtonClickedAction()
        {
            if (!isButtonClickEnabled)
            {
                return;
            }

            await UpdateNextQuestionAsync();
            // On reaching an unanswered question, Next is hidden so it must be answered first. On
            // the result screen CurrentQuestion is still the last question, so this check looks at
            // that one.
            if (string.IsNullOrEmpty(CurrentQuestion.AttemptedOption))
            {
                ShowNextButton = false;
            }
            UpdateAnswerButtonBackgroundColor();
        }

        private async void PreviousButtonClickedAction()
        {
            if (!isButtonClickEnabled)
            {
                return;
            }

            await UpdatePreviousQuestionAsync();
            // Stepping back always leaves a question ahead, so Next is shown.
            ShowNextButton = true;
            UpdateAnswerButtonBackgroundColor();
        }

        private async Task UpdatePreviousQuestionAsync()
        {
            // At the first question there is nothing earlier, so the call returns without sending
            // the update messages.
            if (currentQuestionIndex == 0)
            {
                return;
            }

            isButtonClickEnabled = false;

            MessagingCenter.Send(this, "QuizUpdating");

            await Task.Delay(300);

            // Leaving the result screen brings the quiz panel back, and the index steps down to
            // the last question. For example, with 5 questions, index 5 becomes 4.
            if (currentQuestionIndex == totalQuestions)
            {
                ShowResult = false;
                ShowQuiz = true;
                ShowNextButton = true;
            }

            currentQuestionIndex--;
            CurrentQuestion = questionsList.ElementAtOrDefault(currentQuestionIndex) ?? questionsList.First();
            OnPropertyChanged(nameof(QuestionStats));

            MessagingCenter.Send(this, "QuizUpdated");

            isButtonClickEnabled = true;

            if (currentQuestionIndex == 0)
            {
                ShowPreviousButton = false;
            }
        }

        private async Task UpdateNextQuestionAsync(Action OnCompleted = null)
        {
            isButtonClickEnabled = false;

            MessagingCenter.Send(this, "QuizUpdating");

            await Task.Delay(300);

            // The index is raised before the check, so moving on from the last of 5 questions
            // takes it from 4 to 5 and opens the results.
            currentQuestionIndex++;

            if (currentQuestionIndex == totalQuestions)
            {
                correctAns = questionsList.Where(q => string.Equals(q.AttemptedOption, q.Correct, StringComparison.OrdinalIgnoreCase)).ToList().Count;
                ShowResult = true;
                ShowQuiz = false;
                ShowNextButton = false;

                isButtonClickEnabled = true;
                // The score is the share of correct answers, rounded to a whole percent: 2 of 3
                // gives 66.67, shown as 67%. Math.Round rounds halves to even, so 1 of 8 (12.5)
                // shows as 12%.
                var rating = Math.Round((((correctAns * 1.0) / totalQuestions) * 100), 0);
                MessageString = string.Format("Quiz has been submited, There are {0} Correct Answers out of {1}, Rating {2}%", correctAns, totalQuestions, rating);
                
                MessagingCenter.Send(this, "QuizUpdated");

                // The optional callback runs only when the result screen is reached.
                OnCompleted?.Invoke();
                return;
            }
            CurrentQuestion = questionsList.ElementAtOrDefault(currentQuestionIndex) ?? questionsList.Last();
            OnPropertyChanged(nameof(QuestionStats));
            // After a move, Previous appears only when answers are shown.
            ShowPreviousButton = isQuizAnswerShow;
            isButtonClickEnabled = true;

            MessagingCenter.Send(this, "QuizUpdated");
        }

        private void UpdateAnswerButtonBackgroundColor()
        {
            ResetAnswerButtonsColor();

            var attemptedAnswer = CurrentQuestion.AttemptedOption;
            var correctOption = CurrentQuestion.Correct;

            // An unanswered question keeps every button in the default colour.
            if (string.IsNullOrEmpty(attemptedAnswer))
            {
                return;
            }

            // The correct button is marked first, and a wrong choice then marks its own button as
            // well. A wrong pick therefore shows two colours and a right pick shows one.
            UpdateCorrectAnswerButtonColor(correctOption);

            if (string.Equals(attemptedAnswer, correctOption, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            UpdateWrongAnswerButtonColor(attemptedAnswer);
        }

        private void UpdateCorrectAnswerButtonColor(string correctOption)
        {
            InternalUpdateAnswerButtonBackgroundColor(correctOption, correctAnsBackground);
        }

        private void UpdateWrongAnswerButtonColor(string attemptedAnswer)
        {
            InternalUpdateAnswerButtonBackgroundColor(attemptedAnswer, wrongAnsBackground);
        }

        private void InternalUpdateAnswerButtonBackgroundColor(string attemptedAnswer, string backgroundColor)
        {
            // When answers are hidden, colouring is skipped and the buttons keep the reset default
            // colour.
            if (!isQuizAnswerShow)
            {
                return;
            }

            // Option letters a to d map to buttons 1 to 4; any other value changes no button.
            if (string.Equals(attemptedAnswer, "a", StringComparison.OrdinalIgnoreCase))
            {
                Btn1Background = backgroundColor;
            }
            else
            if (string.Equals(attemptedAnswer, "b", StringComparison.OrdinalIgnoreCase))
            {
                Btn2Background = backgroundColor;
            }
            else
            if (string.Equals(attemptedAnswer, "c", StringComparison.OrdinalIgnoreCase))
            {
                Btn3Background = backgroundColor;
            }
            else
            if (string.Equals(attemptedAnswer, "d", StringComparison.OrdinalIgnoreCase))
            {
                Btn4Background = backgroundColor;
            }
        }

        private void ResetAnswerButtonsColor()
        {
            Btn1Background = defaultBackground;
            Btn2Background = defaultBackground;
            Btn3Background = defaultBackground;
            Btn4Background = defaultBackground;
        }
    }
}
