using Force.Crc32;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Internet_UpdateOrgin.Classes
{
    /// <summary>
    /// Downloads a file into the program's TempDownload folder, checks it by its CRC-32 (as the file service
    /// computes it) and puts it in place of the program's own copy.
    /// </summary>
    public static class DownloadUtilities
    {
        static string TempFolder => Path.Combine(Application.StartupPath, "TempDownload");

        public static long GetFileCrc(string path)
        {
            return File.Exists(path) ? Crc32Algorithm.Compute(File.ReadAllBytes(path)) : 0;
        }

        /// <summary>The CRC of the program's copy of the file (0 when there is none).</summary>
        public static long GetLocalFileCrc(string fileName)
        {
            return GetFileCrc(Path.Combine(Application.StartupPath, fileName));
        }

        /// <summary>The length of the program's copy of the file (0 when there is none).</summary>
        public static int GetLocalFileSize(WebFileInfo fileInfo)
        {
            var file = new FileInfo(Path.Combine(Application.StartupPath, fileInfo.FileName));
            return file.Exists ? (int)file.Length : 0;
        }

        /// <summary>
        /// Downloads the address into the temp folder and gives the file's path; throws when the download's CRC
        /// is not the expected one.
        /// </summary>
        public static async Task<string> DownloadFile(string url, long crc)
        {
            Directory.CreateDirectory(TempFolder);
            var path = Path.Combine(TempFolder, Guid.NewGuid().ToString("N") + ".tmp");
            using (var client = new WebClient())
                await client.DownloadFileTaskAsync(url, path);
            var downloaded = GetFileCrc(path);
            if (crc != 0 && downloaded != crc)
            {
                File.Delete(path);
                throw new InvalidDataException($"Crc not matched: {url} ({downloaded} != {crc})");
            }
            return path;
        }

        /// <summary>Moves the downloaded file over the program's copy of fileName (its folders are made).</summary>
        public static async Task<ReturnedSaveFuncInfo> ReplaceFileAsync(string tempFileName, string fileName, short tryCount = 10)
        {
            var ret = new ReturnedSaveFuncInfo();
            var target = Path.Combine(Application.StartupPath, fileName);
            for (var i = 1; ; i++)
            {
                try
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    if (File.Exists(target)) File.Delete(target);
                    File.Move(tempFileName, target);
                    return ret;
                }
                catch (Exception ex) when (i < tryCount && (ex is IOException || ex is UnauthorizedAccessException))
                {
                    await Task.Delay(500);
                }
                catch (Exception ex)
                {
                    ret.AddReturnedValue(ex);
                    return ret;
                }
            }
        }
    }
}
