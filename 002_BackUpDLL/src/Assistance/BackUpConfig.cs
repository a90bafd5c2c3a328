/*
 * Holds the settings for one backup run, such as the output path, the compression method and the
 * SQL Server version. The version text is parsed once, in the constructor.
 */
using PacketParser.Entities;
using System;

namespace BackUpDLL.Assistance
{
    public class BackUpConfig
    {
        public string StartUpPath { get; set; }
        public string ConnectionString { get; set; }
        public string Path { get; set; } = "";
        public ENSource Source { get; set; }
        public Guid? Guid { get; set; }
        public string RefrenceGuid { get; set; }
        public Guid? UserAccGuid { get; set; }
        public BackUpMethod CompressMethod { get; set; } = BackUpMethod.Zip;
        public SqlVersion Version { get; private set; }
        /// <summary>
        /// For "15.0.2000.5" this gives "Version_15_0_2000_5". It is null when the constructor
        /// received a null or empty string.
        /// </summary>
        public string VersionString => Version is null ? null : $"Version_" + Version.FullVersion.Replace(".", "_");
        public BackUpConfig(string version) 
        { 
            if(!string.IsNullOrEmpty(version))
                Version = new SqlVersion(version);
        }
    }
}
