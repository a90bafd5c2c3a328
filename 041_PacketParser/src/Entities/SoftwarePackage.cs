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

        /// <summary>Names of files in the program folder that the update removes.</summary>
        public System.Collections.Generic.List<string> FilesForRemove { get; set; }

        /// <summary>The program's file name (e.g. TaldeVel.exe) that the updater starts again.</summary>
        public string ExecutionFileName { get; set; }

        /// <summary>The article about this version (its description page) that the new-version pop-up links to.</summary>
        public string ArticleUrl => DescriptionUrl;

        /// <summary>The program the package is for, by its display name.</summary>
        public string SourceForDispaly => Utilities.GetTranslate(Source.GetDisplay());

        public string VersionForDisplay => Version;

        /// <summary>The release date in the user's calendar.</summary>
        public string CreationDateSh => Calendar.MiladiToCalture(CreationDate);
    }
}
