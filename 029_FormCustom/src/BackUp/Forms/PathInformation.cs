using System.IO;

namespace FormCustom.BackUp.Forms
{
    /// <summary>
    /// One target of the exit backup: the backup folder on a drive and that drive.
    /// </summary>
    public class PathInformation
    {
        public string Path { get; set; }
        public DriveInfo DriveInfo { get; set; }
    }
}
