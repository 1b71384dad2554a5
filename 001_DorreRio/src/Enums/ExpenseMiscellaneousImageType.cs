namespace DorreRio.Enums
{
    /// <summary>
    /// Captured is 1 and PickedFromGallery is 2, so 0 matches neither source.
    /// </summary>
    public enum ExpenseMiscellaneousImageType
    {
        Captured = 1,

        PickedFromGallery = 2
    }
}
