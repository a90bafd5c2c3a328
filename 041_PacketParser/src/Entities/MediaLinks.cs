namespace PacketParser.Entities
{
    /// <summary>
    /// A media link (video, gallery or file) of the department shown on its site.
    /// </summary>
    public class MediaLinks
    {
        public string Title { get; set; } = "";
        public string Url { get; set; } = "";
    }
}
