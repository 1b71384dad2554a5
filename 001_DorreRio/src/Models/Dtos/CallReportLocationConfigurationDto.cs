namespace DorreRio.Models.Dtos
{
    /// <summary>
    /// Associates an integer Range with a color string, a title and an icon string.
    /// </summary>
    public class CallReportLocationConfigurationDto
    {
        public int Range { get; set; }
        public string Color { get; set; }
        public string Title { get; set; }
        public string Icon { get; set; }
    }
}
