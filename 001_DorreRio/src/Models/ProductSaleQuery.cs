/*
 * Describes a product sale query for a user and level, grouped by ProductName unless changed.
 */
namespace DorreRio.Models
{
    public class ProductSaleQuery
    {
        public string AppUserEmailAddress { get; set; }
        public string EmailColumnName { get; set; }
        public string EmailAddress { get; set; }
        public string LevelCode { get; set; }
        public string GroupBy { get; set; } = "ProductName";

        public ProductSaleQuery() { }

        /// <summary>
        /// The parameters share names with the properties, so this. is needed to assign the
        /// properties rather than the parameters themselves.
        /// </summary>
        public ProductSaleQuery(string EmailAddress, string LevelCode)
        {
            this.EmailAddress = EmailAddress;
            this.LevelCode = LevelCode;
        }
    }
}
