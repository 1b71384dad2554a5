/*
 * Two-value enum choosing the side an icon sits on. With default numbering, Left is 0 and Right is
 * 1.
 */
using Xamarin.Forms;

namespace DorreRio.Controls
{
    public enum IconAlignment
    {
        Left,
        Right
    }
}
