/*
 * Pairs a name with a numeric value and turns that value into glyph and font-family choices for
 * three stars.
 */
namespace DorreRio.Models
{


    public class FeedbackObjectDto
    {
        public string Name { get; set; }
        public double Value { get; set; }

        /// <summary>
        /// Each star shows the second glyph only when Value lies in its half step, for example
        /// Star2 when 1 &lt; Value &lt;= 1.5; otherwise it shows the first glyph. With Value 1.2,
        /// Star1 gets the first glyph, Star2 the second and Star3 the first.
        /// </summary>
        public string Star1 => Value > 0.5 ? "\uf005" : Value > 0 ? "\uf5c0" : "\uf005";
        public string Star2 => Value > 1.5 ? "\uf005" : Value > 1 ? "\uf5c0" : "\uf005";
        public string Star3 => Value > 2.5 ? "\uf005" : Value > 2 ? "\uf5c0" : "\uf005";
        /// <summary>
        /// A star uses FAS once Value passes its lower bound and FAR otherwise, so with Value 1.2
        /// Star1 and Star2 use FAS and Star3 uses FAR.
        /// </summary>
        public string Star1FontFamily => Value > 0.5 ? "FAS" : Value > 0 ? "FAS" : "FAR";
        public string Star2FontFamily => Value > 1.5 ? "FAS" : Value > 1 ? "FAS" : "FAR";
        public string Star3FontFamily => Value > 2.5 ? "FAS" : Value > 2 ? "FAS" : "FAR";
    }
}
