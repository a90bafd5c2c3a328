using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// The link a department's users open (the attendance admin panel), kept per department.
    /// </summary>
    public class WebLinkGenerator
    {
        public WebLinkGenerator() { }

        public WebLinkGenerator(Guid guid, short depId, ENSource source)
        {
            Guid = guid == Guid.Empty ? Guid.NewGuid() : guid;
            DepId = depId;
            Source = source;
        }

        public Guid Guid { get; set; }
        public short DepId { get; set; }
        public ENSource Source { get; set; }
        public string Url { get; set; }
        public string ShortUrl { get; set; }

        /// <summary>Builds the link of this department on the given page.</summary>
        public void GenerateUrl(string baseUrl)
        {
            Url = $"{baseUrl}?id={Guid:N}";
            ShortUrl = Url;
        }
    }
}
