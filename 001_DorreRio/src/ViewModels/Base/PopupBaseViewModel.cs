/*
 * Base for popup view models, giving them a bindable Title, property-change notification, an
 * overridable start-up hook, and a way to close the popup. Closing works through MessagingCenter:
 * DismissPopup, its typed overload, and the close command each send a "PopupDismiss" message. The
 * sender type is PopupBaseViewModel and the argument is an object, which is either null or a
 * result. A listener must subscribe with those exact type arguments to receive it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorreRio.ViewModels.Base
{
    public class PopupBaseViewModel : INotifyPropertyChanged
    {
        #region Titles
        private string title = "";
        #endregion

        #region Commands
        private ICommand closePopupCommand;
        #endregion

        #region Properties
        public ICommand ClosePopupCommand => closePopupCommand ?? (closePopupCommand = new Command(ClosePopupAction));

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }
        #endregion

        #region INotifyBase
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName]string propertyName = "", Action onChanged = null)
        {
            // When the value is equal under the default comparer, nothing is stored, onChanged is
            // not called and no event is raised. The return value is false in that case and true
            // otherwise.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            // The callback runs after the field is stored but before PropertyChanged, so it
            // already sees the new value while listeners have not yet been told.
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName]string propertyName = "")
        {
            // Copying the handler to a local first means a listener that unsubscribes between the
            // null check and the call cannot cause a null invoke.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Init
        public virtual Task InitializeAsync()
        {
            // The default returns an already-completed Task<bool> holding false, which works as a
            // plain Task for callers that await it.
            return Task.FromResult(false);
        }

        public virtual void DismissPopup()
        {
            // A null argument here tells listeners the popup closed without a result.
            MessagingCenter.Send<PopupBaseViewModel, object>(this, "PopupDismiss", null);
        }

        public virtual void DismissPopup<TResult>(TResult result)
        {
            MessagingCenter.Send<PopupBaseViewModel, object>(this, "PopupDismiss", result);
        }
        #endregion

        #region Action
        private void ClosePopupAction()
        {
            // This sends the message directly instead of calling DismissPopup, so an override of
            // DismissPopup does not run when the close command is used.
            MessagingCenter.Send<PopupBaseViewModel, object>(this, "PopupDismiss", null);
        }
        #endregion
    }
}
