/*
 * A Xamarin.Forms behavior that keeps its own BindingContext equal to that of the element it is
 * attached to, so bindings declared on the behavior resolve against the element's data. Attaching
 * records the element, copies a non-null context at once, and subscribes to later context changes.
 * Detaching removes that subscription.
 */
using System;
using Xamarin.Forms;

namespace DorreRio.Behaviours
{
    public class BindableBehavior<T> : Behavior<T>
        where T : BindableObject
    {
        public T AssociatedObject { get; private set; }

        protected override void OnAttachedTo(T visualElement)
        {
            base.OnAttachedTo(visualElement);

            AssociatedObject = visualElement;

            if (visualElement.BindingContext != null)
            {
                BindingContext = visualElement.BindingContext;
            }

            visualElement.BindingContextChanged += OnBindingContextChanged;
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }

        protected override void OnDetachingFrom(T view)
        {
            view.BindingContextChanged -= OnBindingContextChanged;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BindingContext = AssociatedObject.BindingContext;
        }
    }
}
