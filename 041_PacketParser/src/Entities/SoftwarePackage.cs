using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// Describes one downloadable package; Url and DescriptionUrl are plain strings with no format
    /// checks.
    /// </summary>
    public class SoftwarePackage
    {
        public int Id { get; set; }

        public string Url { get; set; }

        public string DescriptionUrl { get; set; }

        public DateTime CreationDate { get; set; }

        public ENSource Source { get; set; }

        public string Version { get; set; }


        public PackageChannel Channel { get; set; }
    }
}
