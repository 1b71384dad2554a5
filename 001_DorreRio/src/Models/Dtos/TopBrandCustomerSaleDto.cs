/*
 * Holds one row of top-sale data for a log, flattened into four groups of columns: brick current,
 * year-to-date brick, customer, and customer year-to-date. Every field is a string, including
 * Year, Month and all the ActualValue columns. Sorting or summing them as numbers therefore needs
 * parsing first.
 */
namespace DorreRio.Models.Dtos
{
    public class TopBrandCustomerSaleDto
    {
        public string LogId { get; set; }

        public string SerialNo { get; set; }

        public string Year { get; set; }

        public string Month { get; set; }

        /// <summary>
        /// Company, business unit and team emails, then an id and email pair for each sale manager
        /// level down to territory.
        /// </summary>
        public string CompanyEmailAddress { get; set; }

        public string BusinessUnitEmailAddress { get; set; }

        public string TeamEmailAddress { get; set; }

        public string NationalSaleManagerId { get; set; }

        public string NationalSaleManagerEmailAddress { get; set; }

        public string RegionalSaleManagerId { get; set; }

        public string RegionalSaleManagerEmailAddress { get; set; }

        public string DistrictSaleManagerId { get; set; }

        public string DistrictSaleManagerEmailAddress { get; set; }

        public string TerritorySaleManagerId { get; set; }

        public string TerritorySaleManagerEmailAddress { get; set; }

        /// <summary>
        /// Brick-level current figures: distributor, brick id and name, and actual value.
        /// </summary>
        public string DistributorId { get; set; }

        public string BrickId { get; set; }

        public string BrickName { get; set; }

        public string ActualValue { get; set; }

        /// <summary>
        /// The same brick columns with a YearToDate prefix. They are filled independently and may
        /// describe a different brick than the columns above.
        /// </summary>
        public string YearToDateDistributorId { get; set; }

        public string YearToDateBrickId { get; set; }

        public string YearToDateBrickName { get; set; }

        public string YearToDateActualValue { get; set; }

        /// <summary>
        /// Customer columns add CustomerId and CustomerName to the distributor and brick ids.
        /// </summary>
        public string CustomerDistributorId { get; set; }

        public string CustomerBrickId { get; set; }

        public string CustomerBrickName { get; set; }

        public string CustomerId { get; set; }

        public string CustomerName { get; set; }

        public string CustomerActualValue { get; set; }

        /// <summary>
        /// Year-to-date customer columns repeat the customer group under their own names.
        /// </summary>
        public string CustomerYearToDateDistributorId { get; set; }

        public string CustomerYearToDateBrickId { get; set; }

        public string CustomerYearToDateBrickName { get; set; }

        public string CustomerYearToDateCustomerId { get; set; }

        public string CustomerYearToDateCustomerName { get; set; }

        public string CustomerYearToDateActualValue { get; set; }
    }
}
