// Stand-in for the Android head's IStatusBarService: keeps the bar colours and whether the
// status bar shows; nothing is drawn.
using System.Drawing;
using DorreRio.Dependencies;

namespace PhoneHost.Dependencies
{
    internal sealed class StatusBarService : IStatusBarService
    {
        private Color _statusBarColor = Color.Black;
        private Color _actionBarColor = Color.Black;

        public bool IsStatusBarVisible { get; private set; } = true;

        public void HideStatusBar()
        {
            IsStatusBarVisible = false;
        }

        public void ShowStatusBar()
        {
            IsStatusBarVisible = true;
        }

        public void SetStatusBarColor(Color color)
        {
            _statusBarColor = color;
        }

        public Color? GetStatusBarColor()
        {
            return _statusBarColor;
        }

        public void SetActionBarColor(Color color)
        {
            _actionBarColor = color;
        }

        public Color? GetActionBarColor()
        {
            return _actionBarColor;
        }
    }
}
