/*
 * Holds twenty-two double values, each under a two-letter property name with no serialization
 * attributes, so any name-based mapping must use these names as they are. Every value starts at 0,
 * so an unset entry cannot be told apart from a real zero.
 */
namespace DorreRio.Models
{
    public class FeedbackAverageDto
    {
        public double DK { get; set; }
        public double PK { get; set; }
        public double CK { get; set; }
        public double ST { get; set; }
        public double CS { get; set; }
        public double CP { get; set; }
        public double PM { get; set; }
        public double AL { get; set; }
        public double OP { get; set; }
        public double QP { get; set; }
        public double EM { get; set; }
        public double IL { get; set; }
        public double FB { get; set; }
        public double CA { get; set; }
        public double OH { get; set; }
        public double NV { get; set; }
        public double AB { get; set; }
        public double AI { get; set; }
        public double MO { get; set; }
        public double AP { get; set; }
        public double ET { get; set; }
        public double TK { get; set; }
    }
}
