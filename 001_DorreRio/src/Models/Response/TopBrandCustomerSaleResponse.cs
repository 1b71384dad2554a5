/*
 * Holds one row of a top brand sales report, read by Newtonsoft.Json from upper-case keys such as
 * LOGID, SNO and CMPEMAIL. Every member is a nullable string, including year, month, ids and
 * actual values, so any arithmetic needs parsing first. Each row carries the sales hierarchy ids
 * and emails, followed by four groups of figures told apart by key prefix: plain brick keys, YTD
 * keys, C keys for the customer level, and CYTD keys for the customer year to date.
 */
using Newtonsoft.Json;

namespace DorreRio.Models.Response
{
    public class TopBrandCustomerSaleResponse
    {
        [JsonProperty("LOGID")]
        public string? LogId { get; set; }
        [JsonProperty("SNO")]
        public string? SerialNo { get; set; }
        [JsonProperty("YEAR")]
        public string? Year { get; set; }
        [JsonProperty("MONTH")]
        public string? Month { get; set; }
        [JsonProperty("CMPEMAIL")]
        public string? CompanyEmailAddress { get; set; }
        [JsonProperty("BUEMAIL")]
        public string? BusinessUnitEmailAddress { get; set; }
        [JsonProperty("TEAMEMAIL")]
        public string? TeamEmailAddress { get; set; }
        /// <summary>
        /// Each hierarchy level pairs an id with an email, in the order NSM, RSM, DSM and TSO keys.
        /// </summary>
        [JsonProperty("NSMID")]
        public string? NationalSaleManagerId { get; set; }
        [JsonProperty("NSMEMAIL")]
        public string? NationalSaleManagerEmailAddress { get; set; }
        [JsonProperty("RSMID")]
        public string? RegionalSaleManagerId { get; set; }
        [JsonProperty("RSMEMAIL")]
        public string? RegionalSaleManagerEmailAddress { get; set; }
        [JsonProperty("DSMID")]
        public string? DistrictSaleManagerId { get; set; }
        [JsonProperty("DSMEMAIL")]
        public string? DistrictSaleManagerEmailAddress { get; set; }
        [JsonProperty("TSOID")]
        public string? TerritorySaleManagerId { get; set; }
        [JsonProperty("TSOEMAIL")]
        public string? TerritorySaleManagerEmailAddress { get; set; }
        [JsonProperty("DSTBID")]
        public string? DistributorId { get; set; }
        [JsonProperty("BRICKID")]
        public string? BrickId { get; set; }
        [JsonProperty("BRICK")]
        public string? BrickName { get; set; }
        [JsonProperty("VACTUAL")]
        public string? ActualValue { get; set; }
        [JsonProperty("COMMENTS")]
        public string? Comments { get; set; }
        /// <summary>
        /// The year to date group repeats the brick fields under YTD-prefixed keys; its comments
        /// come from YTDBRICKCOMMENTS.
        /// </summary>
        [JsonProperty("YTDDSTBID")]
        public string? YearToDateDistributorId { get; set; }
        [JsonProperty("YTDBRICKID")]
        public string? YearToDateBrickId { get; set; }
        [JsonProperty("YTDBRICK")]
        public string? YearToDateBrickName { get; set; }
        [JsonProperty("YTDVACTUAL")]
        public string? YearToDateActualValue { get; set; }
        [JsonProperty("YTDBRICKCOMMENTS")]
        public string? YearToDateBrickComments { get; set; }
        /// <summary>
        /// The customer group adds CCUSTID and CCUST to the brick fields, naming the customer the
        /// figures belong to.
        /// </summary>
        [JsonProperty("CDSTBID")]
        public string? CustomerDistributorId { get; set; }
        [JsonProperty("CBRICKID")]
        public string? CustomerBrickId { get; set; }
        [JsonProperty("CBRICK")]
        public string? CustomerBrickName { get; set; }
        [JsonProperty("CCUSTID")]
        public string? CustomerId { get; set; }
        [JsonProperty("CCUST")]
        public string? CustomerName { get; set; }
        [JsonProperty("CVACTUAL")]
        public string? CustomerActualValue { get; set; }
        [JsonProperty("CCOMMENTS")]
        public string? CustomerComments { get; set; }
        /// <summary>
        /// The customer year to date group mirrors the customer group under CYTD-prefixed keys.
        /// </summary>
        [JsonProperty("CYTDDSTBID")]
        public string? CustomerYearToDateDistributorId { get; set; }
        [JsonProperty("CYTDBRICKID")]
        public string? CustomerYearToDateBrickId { get; set; }
        [JsonProperty("CYTDBRICK")]
        public string? CustomerYearToDateBrickName { get; set; }
        [JsonProperty("CYTDCUSTID")]
        public string? CustomerYearToDateCustomerId { get; set; }
        [JsonProperty("CYTDCUST")]
        public string? CustomerYearToDateCustomerName { get; set; }
        [JsonProperty("CYTDVACTUAL")]
        public string? CustomerYearToDateActualValue { get; set; }
        [JsonProperty("CYTDCOMMENTS")]
        public string? CustomerYearToDateComments { get; set; }
    }
}
