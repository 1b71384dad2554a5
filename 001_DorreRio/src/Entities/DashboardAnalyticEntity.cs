/*
 * Maps one row of the SQLite table TsoAnalysis for sqlite-net. The row is a flat record: identity
 * and reporting-chain columns (ids, names, email addresses and numbers at several levels) come
 * first, followed by a long run of metric columns. Apart from the integer key, the Guid, the join
 * date and UpdatedAt, every column is a string, so values are stored as text and any arithmetic is
 * left to the code that reads them. The class holds no logic; sqlite-net builds the table's
 * columns from its public properties.
 */
using System;
using SQLite;

namespace DorreRio.Entities
{
    /// <summary>
    /// The Table attribute sets the stored name, so raw SQL must use TsoAnalysis; renaming the
    /// class does not rename the table.
    /// </summary>
    [Table("TsoAnalysis")]
    public class DashboardAnalyticEntity
    {
        /// <summary>
        /// Nullable auto-increment key. sqlite-net leaves it out of the insert and writes the id
        /// SQLite assigns back into this property, so a new object starts with null and gets 1, 2,
        /// 3 on successive inserts.
        /// </summary>
        [AutoIncrement, PrimaryKey]
        public int? DashboardAnalyticId { get; set; }

        /// <summary>
        /// Backed by a unique index, so each row needs its own Guid; inserting a Guid already in
        /// the table raises a constraint error instead of adding a row.
        /// </summary>
        [Unique]
        public Guid DashboardAnalyticGuid { get; set; }
        /// <summary>
        /// No index or uniqueness is declared on this or any other id column, so several rows may
        /// share one officer id; only the key and the Guid keep rows apart.
        /// </summary>
        public string TerritorySaleOfficerId { get; set; }
        public string Flag { get; set; }
        public string CampId { get; set; }
        public string Camp { get; set; }
        public string CampEmailAddress { get; set; }
        public string BusinessUnitId { get; set; }
        public string BusinessUnit { get; set; }
        public string BusinessUnitEmailAddress { get; set; }
        public string TeamId { get; set; }
        public string TeamName { get; set; }
        public string TeamEmailAddress { get; set; }
        public string NationalSaleManagerId { get; set; }
        public string NationalSaleManager { get; set; }
        public string NationalSaleManagerEmailAddress { get; set; }
        public string NationalSaleManagerNo { get; set; }
        public string RegionalSaleManagerId { get; set; }
        public string RegionalSaleManager { get; set; }
        public string RegionalSaleManagerEmailAddress { get; set; }
        public string RegionalSaleManagerNo { get; set; }
        public string DistrictSaleManagerId { get; set; }
        public string DistrictSaleManager { get; set; }
        public string DistrictSaleManagerEmailAddress { get; set; }
        public string DistrictSaleManagerNo { get; set; }
        public string TerritorySaleOfficer { get; set; }
        public string TerritorySaleOfficerEmailAddress { get; set; }
        /// <summary>
        /// A null here is stored as SQL NULL, whereas UpdatedAt is a plain DateTime and always
        /// holds a value (DateTime.MinValue if never set).
        /// </summary>
        public DateTime? TerritorySaleOfficerDateOfJoin { get; set; }
        public string TerritorySaleOfficerENo { get; set; }
        public string TerritorySaleOfficerBase { get; set; }
        public string FieldForceEmailAddress { get; set; }
        /// <summary>
        /// From here on the metrics are text, not numbers. A value such as "12.5" must be parsed by
        /// the reader, and ordering by these columns in SQL compares strings, so "100" sorts before
        /// "99".
        /// </summary>
        public string Doctors { get; set; }
        public string Covered { get; set; }
        public string Calls { get; set; }
        public string Plan { get; set; }
        public string Reach { get; set; }
        public string CoveredAchievement { get; set; }
        public string CallAchievement { get; set; }
        public string ReachCallAchievement { get; set; }
        public string WeekDay { get; set; }
        public string ProductDailyCallAverage { get; set; }
        public string JointDay { get; set; }
        public string JoinCall { get; set; }
        public string Sales { get; set; }
        public string Target { get; set; }
        public string LastYearSale { get; set; }
        public string Achievement { get; set; }
        public string Growth { get; set; }
        /// <summary>
        /// Column names come from the property names exactly as written, including
        /// MyKp2LastYearsale and Kp3Achivement, so raw SQL must match them character for character.
        /// </summary>
        public string MyKp1Sale { get; set; }
        public string MyKp2Sale { get; set; }
        public string MyKp3Sale { get; set; }
        public string MyKp1Target { get; set; }
        public string MyKp2Target { get; set; }
        public string MyKp3Target { get; set; }
        public string MyKp1LastYearSale { get; set; }
        public string MyKp2LastYearsale { get; set; }
        public string MyKp3LastYearSale { get; set; }
        public string Kp1Achievement { get; set; }
        public string Kp2Achievement { get; set; }
        public string Kp3Achivement { get; set; }
        public string MyBrandSale { get; set; }
        public string MomentumSale { get; set; }
        public string MyBrandSaleAchievement { get; set; }
        public string MomentumSaleAchievement { get; set; }
        public string RetailSale { get; set; }
        public string TradeSale { get; set; }
        public string InstitutionSales { get; set; }
        public string WholeSaleSale { get; set; }
        public string TotalBrick { get; set; }
        public string TotalCustomer { get; set; }
        public string MyBrick { get; set; }
        public string MyCustomer { get; set; }
        /// <summary>
        /// Brick and customer figures come in Top/My pairs for 3, 5, 10 and 20, each with a later
        /// My…Achievement column of the same size; the table enforces no link between them.
        /// </summary>
        public string TopThreeBricksale { get; set; }
        public string MyThreeBrickSale { get; set; }
        public string TopFiveBrickSale { get; set; }
        public string MyFiveBrickSale { get; set; }
        public string TopTenBrickSale { get; set; }
        public string MyTenBrickSale { get; set; }
        public string TopTwentyBrickSale { get; set; }
        public string MyTwentyBrickSale { get; set; }
        public string MyThreeBrickSaleAchievement { get; set; }
        public string MyFiveBrickSaleAchievement { get; set; }
        public string MyTenBrickSaleAchievement { get; set; }
        public string MyTwentyBrickSaleAchievement { get; set; }
        public string TopThreeCustomerSale { get; set; }
        public string MyThreeCustomerSale { get; set; }
        public string TopFiveCustomerSale { get; set; }
        public string MyFiveCustomerSale { get; set; }
        public string TopTenCustomerSale { get; set; }
        public string MyTenCustomerSale { get; set; }
        public string TopTwentyCustomerSale { get; set; }
        public string MyTwentyCustomerSale { get; set; }
        public string MyThreeCustomerSaleAchievement { get; set; }
        public string MyFiveCustomerSaleAchievement { get; set; }
        public string MyTenCustomerSaleAchievement { get; set; }
        public string MyTwentyCustomerSaleAchievement { get; set; }
        public string PCall { get; set; }
        public string CallPAchievement { get; set; }
        public string MAverageCall { get; set; }
        public string MAverageStart { get; set; }
        public string MAverageEnd { get; set; }
        public string EAverageCall { get; set; }
        public string EAverageStart { get; set; }
        public string EAverageEnd { get; set; }
        public string DoctorSales { get; set; }
        public string TradeBusiness { get; set; }
        public string InstitutionBusiness { get; set; }
        public string CallTimeGone { get; set; }
        public string DoctorSalesCon { get; set; }
        public string ExpectedAchievement { get; set; }
        public string InstitutionBusinessCon { get; set; }
        public string InstitutionSalesCon { get; set; }
        public string PerDaySales { get; set; }
        public string RetailCon { get; set; }
        public string SalesTimeGone { get; set; }
        public string TradeSalesCon { get; set; }
        public string WholeSaleSalesCon { get; set; }
        public string SalesMDays { get; set; }
        public string SalesTDays { get; set; }
        public string MtdTarget { get; set; }
        public string MtdLMSales { get; set; }
        public string MtdLySales { get; set; }
        public string MtdBonus { get; set; }
        public string MtdDiscount { get; set; }
        public string MtdIncrease { get; set; }
        public string MtdLanding { get; set; }
        /// <summary>
        /// There are six fixed monthly slots, M01 to M06, each with sales, target and achievement
        /// columns. No date is stored per slot, so the code that fills the row decides which month
        /// each slot holds.
        /// </summary>
        public string M01Sales { get; set; }
        public string M02Sales { get; set; }
        public string M03Sales { get; set; }
        public string M01Target { get; set; }
        public string M02Target { get; set; }
        public string M03Target { get; set; }
        public string M04Sales { get; set; }
        public string M05Sales { get; set; }
        public string M06Sales { get; set; }
        public string M04Target { get; set; }
        public string M05Target { get; set; }
        public string M06Target { get; set; }
        public string M01Achievement { get; set; }
        public string M02Achievement { get; set; }
        public string M03Achievement { get; set; }
        public string M04Achievement { get; set; }
        public string M05Achievement { get; set; }
        public string M06Achievement { get; set; }
        public string MtdAcievement { get; set; }
        public string MtdGOLM { get; set; }
        public string MtdGOLY { get; set; }
        public string MtdExpAchievement { get; set; }
        public string UnVisited { get; set; }
        public string Calls1 { get; set; }
        public string Calls2 { get; set; }
        public string Calls3 { get; set; }
        public string Calls4 { get; set; }
        public string CallsMore { get; set; }
        /// <summary>
        /// Plain DateTime with no default: a row saved without setting it stores DateTime.MinValue,
        /// so set it on every write.
        /// </summary>
        public DateTime UpdatedAt { get; set; }
    }
}
