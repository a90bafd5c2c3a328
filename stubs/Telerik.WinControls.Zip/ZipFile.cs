// Stand-in for the Telerik WinControls zip extensions: extracts an archive with the framework's zip support.
namespace Telerik.WinControls.Zip.Extensions
{
    public static class ZipFile
    {
        /// <summary>Extracts every entry of the archive into the folder (created when missing).</summary>
        public static void ExtractToDirectory(string sourceArchiveFileName, string destinationDirectoryName)
            => System.IO.Compression.ZipFile.ExtractToDirectory(sourceArchiveFileName, destinationDirectoryName);
    }
}
