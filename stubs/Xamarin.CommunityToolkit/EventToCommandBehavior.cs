// Stand-in for the Xamarin.CommunityToolkit package: runs a command when a view raises an event,
// passing the event arguments.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Behaviors
{
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), propertyChanged: OnEventNameChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        private static readonly MethodInfo OnEventMethod =
            typeof(EventToCommandBehavior).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);

        private View _view;
        private EventInfo _event;
        private Delegate _handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            _view = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnViewBindingContextChanged;
            Subscribe();
        }

        protected override void OnDetachingFrom(View bindable)
        {
            Unsubscribe();
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            _view = null;
            base.OnDetachingFrom(bindable);
        }

        private static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            behavior.Unsubscribe();
            behavior.Subscribe();
        }

        private void Subscribe()
        {
            if (_view == null || string.IsNullOrEmpty(EventName))
            {
                return;
            }
            _event = _view.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{_view.GetType().Name} has no event {EventName}");
            _handler = OnEventMethod.CreateDelegate(_event.EventHandlerType, this);
            _event.AddEventHandler(_view, _handler);
        }

        private void Unsubscribe()
        {
            if (_event != null && _view != null)
            {
                _event.RemoveEventHandler(_view, _handler);
            }
            _event = null;
            _handler = null;
        }

        private void OnViewBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = _view.BindingContext;
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            if (Command?.CanExecute(eventArgs) == true)
            {
                Command.Execute(eventArgs);
            }
        }
    }
}
