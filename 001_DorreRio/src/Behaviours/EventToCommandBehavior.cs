/*
 * Connects an event of the attached view, looked up by name at run time through reflection, to a
 * command. Attaching, or changing EventName while attached, removes any earlier handler and adds a
 * delegate built from OnEvent for that event's handler type. Detaching removes it again. The event
 * info and the delegate stay in two fields so that the same delegate can be removed later. Each
 * time the event fires, OnEvent picks the parameter and runs the command only when CanExecute
 * allows it.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorreRio.Behaviours
{
    /// <summary>
    /// Runs Command when the attached view raises the event named by EventName. The command gets
    /// CommandParameter if set, else the event args passed through EventArgsConverter, else the
    /// event args themselves.
    /// </summary>
    public class EventToCommandBehavior : BindableBehavior<View>
    {
        /// <summary>
        /// The change callback resubscribes, so the event can be swapped while the behaviour is
        /// attached.
        /// </summary>
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), propertyChanged: OnEventNameChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

        public static readonly BindableProperty EventArgsConverterProperty =
            BindableProperty.Create(nameof(EventArgsConverter), typeof(IValueConverter), typeof(EventToCommandBehavior));

        /// <summary>
        /// The lookup is done once per type; the NonPublic and Instance flags are needed because
        /// OnEvent is a private instance method.
        /// </summary>
        private static readonly MethodInfo OnEventMethod =
            typeof(EventToCommandBehavior).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);

        private EventInfo _eventInfo;
        /// <summary>
        /// This must be the exact delegate that was added, because RemoveEventHandler removes only
        /// a matching delegate.
        /// </summary>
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

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public IValueConverter EventArgsConverter
        {
            get => (IValueConverter)GetValue(EventArgsConverterProperty);
            set => SetValue(EventArgsConverterProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            // Subscribe does nothing while AssociatedObject is null or EventName is null or empty.
            Subscribe();
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // Unsubscribe needs AssociatedObject to remove the handler, and it clears both fields
            // so that a later Subscribe starts afresh.
            Unsubscribe();
            base.OnDetachingFrom(bindable);
        }

        private static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            // The old event is removed before the new one is added; setting the same name again
            // simply resubscribes.
            behavior.Unsubscribe();
            behavior.Subscribe();
        }

        private void Subscribe()
        {
            if (AssociatedObject == null || string.IsNullOrEmpty(EventName))
            {
                return;
            }
            // A name the view's type does not expose throws here instead of failing silently.
            _eventInfo = AssociatedObject.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{AssociatedObject.GetType().Name} has no event {EventName}");
            // The delegate is bound to this behaviour instance, so each behaviour adds its own
            // handler.
            _handler = OnEventMethod.CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(AssociatedObject, _handler);
        }

        private void Unsubscribe()
        {
            // Both fields are null when nothing was subscribed, so a first call has no effect.
            if (_eventInfo != null && AssociatedObject != null)
            {
                _eventInfo.RemoveEventHandler(AssociatedObject, _handler);
            }
            _eventInfo = null;
            _handler = null;
        }

        // The args are typed object so the one method fits every event handler type.
        private void OnEvent(object sender, object eventArgs)
        {
            // The command is read once, so the same instance is both checked and executed.
            var command = Command;
            if (command == null)
            {
                return;
            }
            // A null CommandParameter falls through to the converter, which gets target type
            // object, no parameter and the current UI culture; a null result from the converter is
            // passed on as is.
            var parameter = CommandParameter
                ?? (EventArgsConverter != null
                    ? EventArgsConverter.Convert(eventArgs, typeof(object), null, System.Globalization.CultureInfo.CurrentUICulture)
                    : eventArgs);
            // When CanExecute is false, the event is dropped without notice.
            if (command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }
    }
}
