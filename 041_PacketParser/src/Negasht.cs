/*
 * Translates between disk paths under a fixed local root and URLs under a fixed site base, and
 * builds the upload folder for each department and part under that root. WindowsPathAsync(part,
 * department) creates the Files\<department>\<folder> chain and caches it in a static dictionary.
 * The part-based GetUrlAsync overloads turn that path into a URL by swapping the root for the
 * base. A second root and base pair is used only to turn its URLs back into disk paths. The
 * methods work synchronously and hand back completed tasks. Most failures are logged and answered
 * with an empty string instead of being thrown.
 */
using System;
using IO = System.IO;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using PacketParser.Entities;


namespace PacketParser
{
    public class Negasht
    {
        /// <summary>
        /// The local root and site base are swapped for each other in both directions, so each must
        /// stay the exact counterpart of the other.
        /// </summary>
        private const string _LocalPath = @"C:\Websites\webservice.example\wwwroot\webservice";
        private const string _LocalPathGaltemex = @"C:\Websites\sms.example\";
        private const string _Url = @"https://webservice.example/webservice";
        private const string _UrlGaltemex = @"http://sms.example/";


        /// <summary>
        /// Caches folder paths keyed "department/part number"; entries are never removed, so a
        /// cached path is returned without checking that the directory still exists.
        /// </summary>
        private static ConcurrentDictionary<string, string> dic_WindowsPath = new ConcurrentDictionary<string, string>();
        private readonly FileManagement_Parts _Part;

        public Negasht(FileManagement_Parts Part)
        {
            _Part = Part;
        }

        /// <summary>
        /// Recurses to the parent first so ancestors are handled before the directory itself; a
        /// null or empty path ends the recursion, and failures other than cancellation are logged
        /// and swallowed.
        /// </summary>
        static async Task CreateDirectoryAsync(string path)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    return;
                }

                var dirINF = new IO.DirectoryInfo(path);
                if (IO.Directory.Exists(await GetUrlAsync(dirINF.FullName)))
                {
                    return;
                }

                await CreateDirectoryAsync(await GetUrlAsync(dirINF.Parent.FullName));

                IO.Directory.CreateDirectory(await GetUrlAsync(dirINF.FullName));
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
        }

        /// <summary>
        /// convert server local path to site url path
        /// input string "localPath\fileName.cs"
        /// out string "https:\\localhost\webservice\fileName.cs"
        /// </summary>
        /// <param name="WindowsPath">input "localPath\fileName.cs"</param>
        public static async Task<string> GetUrlAsync(string WindowsPath)
        {
            try
            {
                // Runs before the null check; a null input does not parse as a URI, so it falls
                // through and the method returns null. The ArgumentException thrown for a URL is
                // rethrown to the caller below.
                CheckAndThrowIfUrl(WindowsPath);

                if (string.IsNullOrEmpty(WindowsPath))
                {
                    return null;
                }

                // The whole input is lowercased before the root is removed so that the root match
                // ignores case; the remainder therefore comes out lowercase, so a file named A.png
                // ends in a.png in the URL.
                var str = WindowsPath.ToLower().Replace(_LocalPath.ToLower(), "").Replace(@"\", "/");
                return _Url + "/" + str;
            }
            catch (OperationCanceledException) { throw; }
            catch (ArgumentException) { throw; }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return ""; }
        }

        /// <summary>
        /// Rejects only absolute http or https URIs; relative paths and other schemes such as file
        /// pass through.
        /// </summary>
        private static void CheckAndThrowIfUrl(string path)
        {
            var isAbsoluteUrl = Uri.TryCreate(path, UriKind.Absolute, out Uri uresult)
                && (uresult.Scheme == Uri.UriSchemeHttp || uresult.Scheme == Uri.UriSchemeHttps);
            if (isAbsoluteUrl)
            {
                throw new ArgumentException($"fileName({path}) is url!");
            }
        }

        /// <summary>
        /// convert server local path of file to site url path
        /// </summary>
        /// <summary>The site url of a part's folder of a department (its files' url without a file name).</summary>
        public static async Task<string> GetUrlAsync(FileManagement_Parts PartID, short DPTID) =>
            (await WindowsPathAsync(PartID, DPTID))?.Replace(_LocalPath, _Url).Replace("\\", "/");

        public static async Task<string> GetUrlAsync(FileManagement_Parts PartID, short DPTID, string FileName)
        {
            try
            {
                CheckAndThrowIfUrl(FileName);

                if (string.IsNullOrEmpty(FileName))
                {
                    return null;
                }

                // For a department of zero or less the folder comes back empty, so the result is
                // just "/" plus the file name.
                var str = await WindowsPathAsync(PartID, DPTID);
                // Unlike the one-argument overload, this root swap is case-sensitive and keeps
                // casing: department 12, part Slider and file A.png give
                // base/Files/12/Slider/A.png.
                return (str + "/" + FileName).Replace(_LocalPath, _Url).Replace("\\", "/");
            }
            catch (ArgumentException) { throw; }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return ""; }
        }

        public static Task<string> WindowsPathGaltemexAsync(string url)
        {
            try
            {
                if (string.IsNullOrEmpty(url))
                {
                    return Task.FromResult<string>(null);
                }

                // Lowercasing the URL first lets a mixed-case URL still match the lowercase base;
                // the resulting disk path is lowercase.
                var str = url.ToLower().Replace(_UrlGaltemex, "").Replace("/", @"\");
                return Task.FromResult(_LocalPathGaltemex + str);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return Task.FromResult(""); }
        }

        /// <summary>
        /// Convert from site file url path to Server path
        /// "https:\\localhost\webservice\fileName.cs"
        /// to 
        /// "localPath\fileName.cs"
        /// </summary>
        public static Task<string> WindowsPathAsync(string url)
        {
            try
            {
                if (string.IsNullOrEmpty(url))
                {
                    return Task.FromResult<string>(null);
                }

                // The remainder after the base keeps its leading slash, which becomes the
                // backslash separating it from the local root.
                var str = url.ToLower().Replace(_Url, "").Replace("/", @"\");
                return Task.FromResult(_LocalPath + str);
            }
            catch (OperationCanceledException) { return Task.FromResult(""); }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); return Task.FromResult(""); }
        }

        /// <summary>
        /// Get folder path of file by DptId, PartID
        /// return "C:\Projects\webservice\wwwroot\webservice\Files\1029\21"
        /// </summary>
        public static Task<string> WindowsPathAsync(FileManagement_Parts PartID, short DPTID)
        {
            try
            {
                // The cache is consulted before the department check, but only positive
                // departments are ever stored.
                var filePathKey = $"{DPTID}/{(short)PartID}";
                if (dic_WindowsPath.TryGetValue(filePathKey, out string dicResult))
                {
                    return Task.FromResult(dicResult);
                }
                // Zero or negative departments get an empty string, which is not cached.
                if (DPTID <= 0)
                {
                    return Task.FromResult("");
                }
                if (!IO.Directory.Exists(_LocalPath))
                {
                    IO.Directory.CreateDirectory(_LocalPath);
                }

                var filesFolder = IO.Path.Combine(_LocalPath, "Files");
                if (!IO.Directory.Exists(filesFolder))
                {
                    IO.Directory.CreateDirectory(filesFolder);
                }

                var departmentFolder = IO.Path.Combine(filesFolder, DPTID.ToString());
                var partFolder = "";
                if (!IO.Directory.Exists(departmentFolder))
                {
                    IO.Directory.CreateDirectory(departmentFolder);
                }

                // The folder name comes from DirName on a temporary instance; a part with no
                // mapping lands in a folder named "unknown".
                partFolder = IO.Path.Combine(departmentFolder, new Negasht(PartID).DirName);
                if (!IO.Directory.Exists(partFolder))
                {
                    IO.Directory.CreateDirectory(partFolder);
                }

                // If two calls race, both create the same folders and the first stored value wins;
                // both return an identical path.
                dic_WindowsPath.TryAdd(filePathKey, partFolder);
                return Task.FromResult(partFolder);
            }
            catch (OperationCanceledException) { Task.FromResult(""); }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            // Reached only after an exception was caught above, so the caller gets an empty
            // string.
            return Task.FromResult("");
        }

        /// <summary>
        /// Get Directory Info Dic
        /// </summary>
        public string DirName => _Part switch
        {
            FileManagement_Parts.Slider => "Slider",
            FileManagement_Parts.LogoIconBanner => "Logo_Icon",
            FileManagement_Parts.PicPrd => "Products",
            FileManagement_Parts.PicCustomer => "Customers",
            FileManagement_Parts.PicSign => "Customers_Sign",
            FileManagement_Parts.Ticket => "Ticket",
            FileManagement_Parts.Other => "Other",
            FileManagement_Parts.PicPrdGroup => "ProductsGroup",
            FileManagement_Parts.NPBackupService => "NPAccBackup",
            FileManagement_Parts.Temp => "Temp",
            FileManagement_Parts.Accounting => "Accounting",
            FileManagement_Parts.Baje => "Baje",
            FileManagement_Parts.Global => "Global",
            FileManagement_Parts.TimeAttendance => "Hozor",
            FileManagement_Parts.ScaleDal => "Sacale",
            FileManagement_Parts.Stimulsoft2013 => "Stimulsoft2013",
            FileManagement_Parts.Stimulsoft2018 => "Stimulsoft2018",
            _ => "unknown",
        };
    }
}
