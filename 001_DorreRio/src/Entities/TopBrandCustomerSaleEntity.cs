/*
 * Top brand sale rows stored in one wide table keyed by LogId. Each row holds the manager chain, a
 * brick sale line and a customer sale line, each in a period form and a year-to-date form. Two
 * narrower classes map the same table name and expose only the brick columns or only the customer
 * columns, each with the territory manager email. Every column is a string, including the sale
 * values.
 */
namespace DorreRio.Entities
{
    using DorreRio.Attributes;
    using SQLite;

    /// <summary>
    /// This is the only class here that declares a primary key; the two classes below have none.
    /// </summary>
    [Table("top_brand_customer_sale_tbl")]
    public class TopBrandCustomerSaleEntity
    {
        /// <summary>
        /// The blank line does not detach the attribute, so LogId is the primary key. It is text
        /// and not auto-incremented, so each row needs its own LogId set before insert.
        /// </summary>
        [PrimaryKey]

        public string LogId { get; set; }
        public string SerialNo { get; set; }
        public string Year { get; set; }
        public string Month { get; set; }
        public string CompanyEmailAddress { get; set; }
        public string BusinessUnitEmailAddress { get; set; }
        public string TeamEmailAddress { get; set; }

        // Sale Manager

        public string NationalSaleManagerId { get; set; }
        public string NationalSaleManagerEmailAddress { get; set; }



        public string RegionalSaleManagerId { get; set; }
        public string RegionalSaleManagerEmailAddress { get; set; }

        public string DistrictSaleManagerId { get; set; }
        public string DistrictSaleManagerEmailAddress { get; set; }

        public string TerritorySaleManagerId { get; set; }
        public string TerritorySaleManagerEmailAddress { get; set; }

        //Brick

        public string DistributorId { get; set; }
        public string BrickId { get; set; }
        public string BrickName { get; set; }
        public string ActualValue { get; set; }
        public string Comments { get; set; }


        /// <summary>
        /// The YearToDate brick group mirrors the five brick columns above and has its own comments
        /// field.
        /// </summary>
        public string YearToDateDistributorId { get; set; }
        public string YearToDateBrickId { get; set; }
        public string YearToDateBrickName { get; set; }
        public string YearToDateActualValue { get; set; }
        public string YearToDateBrickComments { get; set; }

        // Customer
        public string CustomerDistributorId { get; set; }
        public string CustomerBrickId { get; set; }
        public string CustomerBrickName { get; set; }
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerActualValue { get; set; }

        /// <summary>
        /// The customer year-to-date group repeats every customer column with its own YearToDate
        /// values.
        /// </summary>
        public string CustomerYearToDateDistributorId { get; set; }
        public string CustomerYearToDateBrickId { get; set; }
        public string CustomerYearToDateBrickName { get; set; }
        public string CustomerYearToDateCustomerId { get; set; }
        public string CustomerYearToDateCustomerName { get; set; }
        public string CustomerYearToDateActualValue { get; set; }
    }

    /// <summary>
    /// Maps the same table name as TopBrandCustomerSaleEntity and is marked IgnoreTableCreation.
    /// Its property names match columns there, so a query through this type reads only the brick
    /// part of those rows.
    /// </summary>
    [Table("top_brand_customer_sale_tbl")]
    [IgnoreTableCreation]
    public class TopBrickSaleEntity
    {
        public string SerialNo { get; set; }
        public string DistributorId { get; set; }
        public string BrickId { get; set; }
        public string BrickName { get; set; }
        public string ActualValue { get; set; }
        public string Comments { get; set; }
        public string YearToDateDistributorId { get; set; }
        public string YearToDateBrickId { get; set; }
        public string YearToDateBrickName { get; set; }
        public string YearToDateActualValue { get; set; }
        public string TerritorySaleManagerEmailAddress { get; set; }
        public string YearToDateBrickComments { get; set; }
    }

    /// <summary>
    /// Same pattern for the customer part: its columns are named as in TopBrandCustomerSaleEntity
    /// and are read from the shared table.
    /// </summary>
    [Table("top_brand_customer_sale_tbl")]
    [IgnoreTableCreation]
    public class TopCustomerSaleEntity
    {

        public string SerialNo { get; set; }
        public string CustomerDistributorId { get; set; }
        public string CustomerBrickId { get; set; }
        public string CustomerBrickName { get; set; }
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string CustomerActualValue { get; set; }

        public string CustomerYearToDateDistributorId { get; set; }
        public string CustomerYearToDateBrickId { get; set; }
        public string CustomerYearToDateBrickName { get; set; }
        public string CustomerYearToDateCustomerId { get; set; }
        public string CustomerYearToDateCustomerName { get; set; }
        public string CustomerYearToDateActualValue { get; set; }
        public string TerritorySaleManagerEmailAddress { get; set; }
    }
}
