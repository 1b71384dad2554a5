/*
 * Flattens one dashboard row into a single JSON object: several levels of staff, each with ids,
 * names, email addresses and numbers, then call, coverage, sales, target and achievement figures.
 * Those figures are grouped by product slot, brick, customer and month, and the row ends with a
 * last-updated time. Most keys are upper-case abbreviations bound by JsonProperty, and the rest
 * use the property name itself. Apart from the guid, the joining date and the update time, every
 * value is a string, so figures arrive exactly as sent and any arithmetic or sorting must parse
 * them first.
 */
using Newtonsoft.Json;
using System;

namespace DorreRio.Models.Response
{
    public class DashboardAnalyticResponse
    {
        /// <summary>
        /// The only identifier typed as a Guid; if the guid key is absent, the property holds
        /// Guid.Empty.
        /// </summary>
        [JsonProperty(PropertyName = "guid")]
        public Guid DashboardAnalyticGuid { get; set; }

        /// <summary>
        /// Each staff level repeats a block of id, name and email keys, and from
        /// NationalSaleManager down each block adds a number key. TerritorySaleOfficer also adds a
        /// joining date and a base. Keys are matched by their exact strings, so a new level needs
        /// its own attributed block.
        /// </summary>
        [JsonProperty(PropertyName = "CMPID")]
        public string CampId { get; set; }

        [JsonProperty(PropertyName = "CMP")]
        public string Camp { get; set; }

        [JsonProperty(PropertyName = "CMPEMAIL")]
        public string CampEmailAddress { get; set; }

        [JsonProperty(PropertyName = "BUID")]
        public string BusinessUnitId { get; set; }

        [JsonProperty(PropertyName = "BU")]
        public string BusinessUnit { get; set; }

        [JsonProperty(PropertyName = "BUEMAIL")]
        public string BusinessUnitEmailAddress { get; set; }

        /// <summary>
        /// TeamId and TeamName carry no attribute, so their JSON keys are the property names;
        /// renaming either property changes the wire format, unlike the attributed properties
        /// around them.
        /// </summary>
        public string TeamId { get; set; }

        public string TeamName { get; set; }

        [JsonProperty(PropertyName = "TEAMEMAIL")]
        public string TeamEmailAddress { get; set; }

        [JsonProperty(PropertyName = "NSMID")]
        public string NationalSaleManagerId { get; set; }

        [JsonProperty(PropertyName = "NSM")]
        public string NationalSaleManager { get; set; }

        [JsonProperty(PropertyName = "NSMEMAIL")]
        public string NationalSaleManagerEmailAddress { get; set; }

        [JsonProperty(PropertyName = "NSMENO")]
        public string NationalSaleManagerNo { get; set; }

        [JsonProperty(PropertyName = "RSMID")]
        public string RegionalSaleManagerId { get; set; }

        [JsonProperty(PropertyName = "RSM")]
        public string RegionalSaleManager { get; set; }

        [JsonProperty(PropertyName = "RSMEMAIL")]
        public string RegionalSaleManagerEmailAddress { get; set; }

        [JsonProperty(PropertyName = "RSMENO")]
        public string RegionalSaleManagerNo { get; set; }

        [JsonProperty(PropertyName = "DSMID")]
        public string DistrictSaleManagerId { get; set; }

        [JsonProperty(PropertyName = "DSM")]
        public string DistrictSaleManager { get; set; }

        [JsonProperty(PropertyName = "DSMEmail")]
        public string DistrictSaleManagerEmailAddress { get; set; }

        [JsonProperty(PropertyName = "DSMNO")]
        public string DistrictSaleManagerNo { get; set; }

        [JsonProperty(PropertyName = "TSOID")]
        public string TerritorySaleOfficerId { get; set; }

        [JsonProperty(PropertyName = "TSO")]
        public string TerritorySaleOfficer { get; set; }

        [JsonProperty(PropertyName = "TSOEMAIl")]
        public string TerritorySaleOfficerEmailAddress { get; set; }

        /// <summary>
        /// Nullable, so a missing or null joining date stays null instead of DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "TSODOJ")]
        public DateTime? TerritorySaleOfficerDateOfJoin { get; set; }

        [JsonProperty(PropertyName = "TSOENO")]
        public string TerritorySaleOfficerENo { get; set; }

        [JsonProperty(PropertyName = "TSOBASE")]
        public string TerritorySaleOfficerBase { get; set; }

        [JsonProperty(PropertyName = "FFEMAIL")]
        public string FieldForceEmailAddress { get; set; }

        /// <summary>
        /// Flag, Doctors, Covered, Calls, Plan, Reach, Sales, Target and Growth all bind by
        /// property name; on reading, Newtonsoft matches such keys ignoring case. All of them are
        /// strings, so "12" and "12.0" pass through unchanged.
        /// </summary>
        public string Flag { get; set; }

        public string Doctors { get; set; }

        public string Covered { get; set; }

        public string Calls { get; set; }

        public string Plan { get; set; }

        public string Reach { get; set; }

        /// <summary>
        /// The achievement values arrive beside the raw counts rather than being derived from them
        /// here, so changing Covered, Calls or Reach does not update these properties.
        /// </summary>
        [JsonProperty(PropertyName = "COVEREDACH")]
        public string CoveredAchievement { get; set; }

        [JsonProperty(PropertyName = "CALLACH")]
        public string CallAchievement { get; set; }

        [JsonProperty(PropertyName = "REACHCALLSACH")]
        public string ReachCallAchievement { get; set; }

        /// <summary>
        /// When tracing a value back to its source, go by the JsonProperty string rather than the
        /// property name: WDAYS fills WeekDay, and JCALLS fills JoinCall.
        /// </summary>
        [JsonProperty(PropertyName = "WDAYS")]
        public string WeekDay { get; set; }

        [JsonProperty(PropertyName = "Pdcallsavg")]
        public string ProductDailyCallAverage { get; set; }

        [JsonProperty(PropertyName = "JDAYS")]
        public string JointDay { get; set; }

        [JsonProperty(PropertyName = "JCALLS")]
        public string JoinCall { get; set; }

        public string Sales { get; set; }

        public string Target { get; set; }

        [JsonProperty(PropertyName = "LYSALES")]
        public string LastYearSale { get; set; }

        [JsonProperty(PropertyName = "ACH")]
        public string Achievement { get; set; }

        public string Growth { get; set; }

        /// <summary>
        /// Three parallel slots, numbered 1 to 3, each have a sales, target, last-year sales and
        /// achievement key. Adding a slot means adding all four keys together so the sets stay
        /// aligned.
        /// </summary>
        [JsonProperty(PropertyName = "MYKP1SALES")]
        public string MyKp1Sale { get; set; }

        [JsonProperty(PropertyName = "MYKP2SALES")]
        public string MyKp2Sale { get; set; }

        [JsonProperty(PropertyName = "MYKP3SALES")]
        public string MyKp3Sale { get; set; }

        [JsonProperty(PropertyName = "MYKP1TARGET")]
        public string MyKp1Target { get; set; }

        [JsonProperty(PropertyName = "MYKP2TARGET")]
        public string MyKp2Target { get; set; }

        [JsonProperty(PropertyName = "MYKP3TARGET")]
        public string MyKp3Target { get; set; }

        [JsonProperty(PropertyName = "MYKP1LYSALES")]
        public string MyKp1LastYearSale { get; set; }

        [JsonProperty(PropertyName = "MYKP2LYSALES")]
        public string MyKp2LastYearsale { get; set; }

        [JsonProperty(PropertyName = "MYKP3LYSALES")]
        public string MyKp3LastYearSale { get; set; }

        [JsonProperty(PropertyName = "KP1ACH")]
        public string Kp1Achievement { get; set; }

        [JsonProperty(PropertyName = "KP2ACH")]
        public string Kp2Achievement { get; set; }

        [JsonProperty(PropertyName = "KP3ACH")]
        public string Kp3Achivement { get; set; }

        /// <summary>
        /// Brand and momentum sales each have a matching achievement key; the retail, trade,
        /// institution and wholesale sales below have none.
        /// </summary>
        [JsonProperty(PropertyName = "MYBRANDSALES")]
        public string MyBrandSale { get; set; }

        [JsonProperty(PropertyName = "MOMENTUMSALES")]
        public string MomentumSale { get; set; }

        [JsonProperty(PropertyName = "MYBRANDSALESACH")]
        public string MyBrandSaleAchievement { get; set; }

        [JsonProperty(PropertyName = "MOMENTUMSALESACH")]
        public string MomentumSaleAchievement { get; set; }

        [JsonProperty(PropertyName = "RETAILSALES")]
        public string RetailSale { get; set; }

        [JsonProperty(PropertyName = "TRADESALES")]
        public string TradeSale { get; set; }

        [JsonProperty(PropertyName = "INSTITUTIONSALES")]
        public string InstitutionSales { get; set; }

        [JsonProperty(PropertyName = "WHOLESALESALES")]
        public string WholeSaleSale { get; set; }

        /// <summary>
        /// Totals and MY counts for bricks and customers are separate strings. A share such as
        /// MyBrick over TotalBrick has to be computed by the caller after parsing; for example,
        /// "15" of "60" gives 25%.
        /// </summary>
        [JsonProperty(PropertyName = "TOTALBRICKS")]
        public string TotalBrick { get; set; }

        [JsonProperty(PropertyName = "TOTALCUSTOMERS")]
        public string TotalCustomer { get; set; }

        [JsonProperty(PropertyName = "MYBRICKS")]
        public string MyBrick { get; set; }

        [JsonProperty(PropertyName = "MYCUSTOMERS")]
        public string MyCustomer { get; set; }

        /// <summary>
        /// Brick sales come in TOP and MY pairs for 3, 5, 10 and 20, followed by an achievement key
        /// for each MY figure only. The customer block below repeats this layout with CUSTOMER in
        /// place of BRICK.
        /// </summary>
        [JsonProperty(PropertyName = "TOP3BRICKSALES")]
        public string TopThreeBricksale { get; set; }

        [JsonProperty(PropertyName = "MY3BRICKSALES")]
        public string MyThreeBrickSale { get; set; }

        [JsonProperty(PropertyName = "TOP5BRICKSALES")]
        public string TopFiveBrickSale { get; set; }

        [JsonProperty(PropertyName = "MY5BRICKSALES")]
        public string MyFiveBrickSale { get; set; }

        [JsonProperty(PropertyName = "TOP10BRICKSALES")]
        public string TopTenBrickSale { get; set; }

        [JsonProperty(PropertyName = "MY10BRICKSALES")]
        public string MyTenBrickSale { get; set; }

        [JsonProperty(PropertyName = "TOP20BRICKSALES")]
        public string TopTwentyBrickSale { get; set; }

        [JsonProperty(PropertyName = "MY20BRICKSALES")]
        public string MyTwentyBrickSale { get; set; }

        [JsonProperty(PropertyName = "MY3BRICKSALESACH")]
        public string MyThreeBrickSaleAchievement { get; set; }

        [JsonProperty(PropertyName = "MY5BRICKSALESACH")]
        public string MyFiveBrickSaleAchievement { get; set; }

        [JsonProperty(PropertyName = "MY10BRICKSALESACH")]
        public string MyTenBrickSaleAchievement { get; set; }

        [JsonProperty(PropertyName = "MY20BRICKSALESACH")]
        public string MyTwentyBrickSaleAchievement { get; set; }

        [JsonProperty(PropertyName = "TOP3CUSTOMERSALES")]
        public string TopThreeCustomerSale { get; set; }

        [JsonProperty(PropertyName = "MY3CUSTOMERSALES")]
        public string MyThreeCustomerSale { get; set; }

        [JsonProperty(PropertyName = "TOP5CUSTOMERSALES")]
        public string TopFiveCustomerSale { get; set; }

        [JsonProperty(PropertyName = "MY5CUSTOMERSALES")]
        public string MyFiveCustomerSale { get; set; }

        [JsonProperty(PropertyName = "TOP10CUSTOMERSALES")]
        public string TopTenCustomerSale { get; set; }

        [JsonProperty(PropertyName = "MY10CUSTOMERSALES")]
        public string MyTenCustomerSale { get; set; }

        [JsonProperty(PropertyName = "TOP20CUSTOMERSALES")]
        public string TopTwentyCustomerSale { get; set; }

        [JsonProperty(PropertyName = "MY20CUSTOMERSALES")]
        public string MyTwentyCustomerSale { get; set; }

        [JsonProperty(PropertyName = "MY3CUSTOMERSALESACH")]
        public string MyThreeCustomerSaleAchievement { get; set; }

        [JsonProperty(PropertyName = "MY5CUSTOMERSALESACH")]
        public string MyFiveCustomerSaleAchievement { get; set; }

        [JsonProperty(PropertyName = "MY10CUSTOMERSALESACH")]
        public string MyTenCustomerSaleAchievement { get; set; }

        [JsonProperty(PropertyName = "MY20CUSTOMERSALESACH")]
        public string MyTwentyCustomerSaleAchievement { get; set; }

        [JsonProperty(PropertyName = "PCALL")]
        public string PCall { get; set; }

        [JsonProperty(PropertyName = "CALLPACH")]
        public string CallPAchievement { get; set; }

        /// <summary>
        /// The M and E groups each hold a call value plus start and end values. All of them are
        /// strings rather than time types, so averaging or comparing them requires parsing first.
        /// </summary>
        [JsonProperty(PropertyName = "MAVGCALL")]
        public string MAverageCall { get; set; }

        [JsonProperty(PropertyName = "MAVGSTART")]
        public string MAverageStart { get; set; }

        [JsonProperty(PropertyName = "MAVGEND")]
        public string MAverageEnd { get; set; }

        [JsonProperty(PropertyName = "EAVGCALL")]
        public string EAverageCall { get; set; }

        [JsonProperty(PropertyName = "EAVGSTART")]
        public string EAverageStart { get; set; }

        [JsonProperty(PropertyName = "EAVGEND")]
        public string EAverageEnd { get; set; }

        [JsonProperty(PropertyName = "DOCTORSALES")]
        public string DoctorSales { get; set; }

        [JsonProperty(PropertyName = "TRADEBUSINESS")]
        public string TradeBusiness { get; set; }

        [JsonProperty(PropertyName = "INSTITUTIONBUSINESS")]
        public string InstitutionBusiness { get; set; }

        /// <summary>
        /// Time-gone, per-day and Con values arrive as finished figures; no formula here links them
        /// to the sales or target properties, so each is only as current as the sender made it.
        /// </summary>
        [JsonProperty(PropertyName = "CALLTIMEGONE")]
        public string CallTimeGone { get; set; }

        [JsonProperty(PropertyName = "DOCTORSALESCON")]
        public string DoctorSalesCon { get; set; }

        [JsonProperty(PropertyName = "EXPECTEDACH")]
        public string ExpectedAchievement { get; set; }

        [JsonProperty(PropertyName = "INSTITUTIONBUSINESSCON")]
        public string InstitutionBusinessCon { get; set; }

        [JsonProperty(PropertyName = "INSTITUTIONSALESCON")]
        public string InstitutionSalesCon { get; set; }

        [JsonProperty(PropertyName = "PERDAYSALES")]
        public string PerDaySales { get; set; }

        [JsonProperty(PropertyName = "RETAILCON")]
        public string RetailCon { get; set; }

        [JsonProperty(PropertyName = "SALESTIMEGONE")]
        public string SalesTimeGone { get; set; }

        [JsonProperty(PropertyName = "TRADESALESCON")]
        public string TradeSalesCon { get; set; }

        [JsonProperty(PropertyName = "WHOLESALESALESCON")]
        public string WholeSaleSalesCon { get; set; }

        /// <summary>
        /// SalesMDays and SalesTDays are strings like every count here. A ratio such as "10" over
        /// "25" must be parsed before dividing, which gives 0.4.
        /// </summary>
        [JsonProperty(PropertyName = "SALES_MDAYS")]
        public string SalesMDays { get; set; }

        [JsonProperty(PropertyName = "SALES_TDAYS")]
        public string SalesTDays { get; set; }

        /// <summary>
        /// The Mtd figures use keys with an underscore (MTD_TARGET), while the Mtd achievement and
        /// growth values further down use keys without one (MTDACH, MTDGOLM). Both spellings must
        /// be kept exactly as they are.
        /// </summary>
        [JsonProperty(PropertyName = "MTD_TARGET")]
        public string MtdTarget { get; set; }

        [JsonProperty(PropertyName = "MTD_LMSALES")]
        public string MtdLMSales { get; set; }

        [JsonProperty(PropertyName = "MTD_LYSALES")]
        public string MtdLySales { get; set; }

        [JsonProperty(PropertyName = "MTD_BONUS")]
        public string MtdBonus { get; set; }

        [JsonProperty(PropertyName = "MTD_DISCOUNT")]
        public string MtdDiscount { get; set; }

        [JsonProperty(PropertyName = "MTD_INCREASE")]
        public string MtdIncrease { get; set; }

        [JsonProperty(PropertyName = "MTD_LANIDING")]
        public string MtdLanding { get; set; }

        /// <summary>
        /// Monthly columns run from M01 to M06, but the keys are declared in groups: sales for
        /// months 1–3, targets for 1–3, then sales and targets for 4–6, then all six achievements.
        /// Key order in the incoming JSON does not affect reading.
        /// </summary>
        [JsonProperty(PropertyName = "M01_SALES")]
        public string M01Sales { get; set; }

        [JsonProperty(PropertyName = "M02_SALES")]
        public string M02Sales { get; set; }

        [JsonProperty(PropertyName = "M03_SALES")]
        public string M03Sales { get; set; }

        [JsonProperty(PropertyName = "M01_TARGET")]
        public string M01Target { get; set; }

        [JsonProperty(PropertyName = "M02_TARGET")]
        public string M02Target { get; set; }

        [JsonProperty(PropertyName = "M03_TARGET")]
        public string M03Target { get; set; }

        [JsonProperty(PropertyName = "M04_SALES")]
        public string M04Sales { get; set; }

        [JsonProperty(PropertyName = "M05_SALES")]
        public string M05Sales { get; set; }

        [JsonProperty(PropertyName = "M06_SALES")]
        public string M06Sales { get; set; }

        [JsonProperty(PropertyName = "M04_TARGET")]
        public string M04Target { get; set; }

        [JsonProperty(PropertyName = "M05_TARGET")]
        public string M05Target { get; set; }

        [JsonProperty(PropertyName = "M06_TARGET")]
        public string M06Target { get; set; }

        [JsonProperty(PropertyName = "M01_ACH")]
        public string M01Achievement { get; set; }

        [JsonProperty(PropertyName = "M02_ACH")]
        public string M02Achievement { get; set; }

        [JsonProperty(PropertyName = "M03_ACH")]
        public string M03Achievement { get; set; }

        [JsonProperty(PropertyName = "M04_ACH")]
        public string M04Achievement { get; set; }

        [JsonProperty(PropertyName = "M05_ACH")]
        public string M05Achievement { get; set; }

        [JsonProperty(PropertyName = "M06_ACH")]
        public string M06Achievement { get; set; }

        [JsonProperty(PropertyName = "MTDACH")]
        public string MtdAcievement { get; set; }

        [JsonProperty(PropertyName = "MTDGOLM")]
        public string MtdGOLM { get; set; }

        [JsonProperty(PropertyName = "MTDGOLY")]
        public string MtdGOLY { get; set; }

        [JsonProperty(PropertyName = "MTDEXPACH")]
        public string MtdExpAchievement { get; set; }

        /// <summary>
        /// Non-nullable, unlike the joining date. When ANYUPD is absent the value is
        /// DateTime.MinValue, so a check for a real update time must compare against that value,
        /// not null.
        /// </summary>
        [JsonProperty(PropertyName = "ANYUPD")]
        public DateTime UpdatedAt { get; set; }

        [JsonProperty(PropertyName = "UNVISITED")]
        public string UnVisited { get; set; }

        /// <summary>
        /// CALLS1 to CALLS4 and CALLSMORE are five separate string counts. A total must parse each
        /// one first; for example, "3", "2", "0", "1" and "4" add up to 10.
        /// </summary>
        [JsonProperty(PropertyName = "CALLS1")]
        public string Calls1 { get; set; }

        [JsonProperty(PropertyName = "CALLS2")]
        public string Calls2 { get; set; }

        [JsonProperty(PropertyName = "CALLS3")]
        public string Calls3 { get; set; }

        [JsonProperty(PropertyName = "CALLS4")]
        public string Calls4 { get; set; }

        [JsonProperty(PropertyName = "CALLSMORE")]
        public string CallsMore { get; set; }
    }
}
