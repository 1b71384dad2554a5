using System.Drawing;

namespace DorreRio.Dependencies
{
    /// <summary>
    /// Platform bar control; on platforms without support the color calls do nothing.
    /// </summary>
    public interface IStatusBarService
    {
        /// <summary>
        /// Hides the operating system status bar
        /// </summary>
        void HideStatusBar();

        /// <summary>
        /// Shows the operating system status bar
        /// </summary>
        void ShowStatusBar();

        /// <summary>
        /// Sets a status bar color (if supported)
        /// </summary>
        /// <param name="color">Color to set</param>
        void SetStatusBarColor(Color color);

        /// <summary>
        /// Gets the current status bar color
        /// </summary>
        /// <returns>The current color if supported, <see langword="null"/> otherwise</returns>
        Color? GetStatusBarColor();

        /// <summary>
        /// Sets an action bar color (if supported)
        /// </summary>
        /// <param name="color">Color to set</param>
        void SetActionBarColor(Color color);

        /// <summary>
        /// Gets the current action bar color
        /// </summary>
        /// <returns>The current color if supported, <see langword="null"/> otherwise</returns>
        Color? GetActionBarColor();
    }
}
