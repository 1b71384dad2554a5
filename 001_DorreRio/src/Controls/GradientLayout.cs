/*
 * Stack layout that holds a comma-separated colour list and a gradient stack mode.
 */
using DorreRio.Abstracts;
using Xamarin.Forms;

namespace DorreRio.Controls
{
    public class GradientLayout : StackLayout
    {
        public string ColorsList { get; set; }
        /// <summary>
        /// Parsed again on every read, and ColorsList must be set first because Split is called on
        /// it directly; "#FF0000, #0000FF" gives two colours, each entry trimmed before hex
        /// parsing.
        /// </summary>
        public Color[] Colors
        {
            get
            {
                var values = ColorsList.Split(',');

                Color[] colors = new Color[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    colors[i] = Color.FromHex(values[i].Trim());
                }

                return colors;
            }
        }

        public GradientColorStackMode Mode { get; set; } 
    }
}
