/*
 * Chooses how much of a date DateList.Title shows: day, month or year.
 */
namespace DorreRio.Models
{
    public enum DateListType
    {
        Date,
        Month,
        Year
    }
}
