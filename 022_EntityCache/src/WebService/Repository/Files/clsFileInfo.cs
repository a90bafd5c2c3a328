/*
 * Resolves local storage folders and file paths for picture categories, and builds web addresses
 * for stored pictures. A folder request runs from GetDirectoryAsync to MakeDirectory, which picks
 * a folder under the cache's image root by category and source. It then goes to CheckDirectory,
 * which creates that folder and an optional subfolder on disk. GetFilePathAsync appends a file
 * name and turns every failure into an empty string. GetUrlAsync builds an https address from the
 * user's department, the category and the encoded picture name.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using EntityCache.Business;

namespace EntityCache.WebService.Repository.Files
{
    public class clsFileInfo
    {
        static List<Task> sendList = new List<Task>();
        /// <summary>
        /// Maps a picture category to a folder path under the cache's image root without touching
        /// the disk. Pooshineh and ERP sources nest folders under Pictures, while other sources use
        /// one flat folder per category. SiteSetting and ServerFileFolder keep the root itself. For
        /// example, for Slider with a root of C:\img, an ERP source gives C:\img\Pictures\Slider
        /// and another source gives C:\img\Slider.
        /// </summary>
        private static ReturnedSaveFuncInfoWithValue<string> MakeDirectory(FileManagement_Parts part, ClsCache cache)
        {
            // err records the last step reached and is written to the log when an exception is
            // caught.
            int err = 0;
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                err = 1;
                // A null ImagePath makes each Path.Combine below throw, and that exception is
                // logged and recorded as an error. Categories that skip Combine pass the null root
                // through as the value.
                string path = cache?.ImagePath;

                // Reading Source dereferences cache directly, so a null cache throws
                // NullReferenceException here. The first catch swallows that exception without
                // logging, so the value is never assigned and no error is recorded.
                // GetDirectoryAsync then stops on the empty value.
                err = 20;
                if (cache.Source == ENSource.Pooshineh || cache.Source == ENSource.ERP)
                {
                    switch (part)
                    {
                        case FileManagement_Parts.Slider:
                            err = 21;
                            path = Path.Combine(path, "Pictures\\Slider");
                            err = 3;
                            break;
                        case FileManagement_Parts.Banner:
                            err = 22;
                            path = Path.Combine(path, "Pictures\\LogoIconBanner");
                            err = 4;
                            break;
                        case FileManagement_Parts.PricePublicPrds:
                            err = 23;
                            path = Path.Combine(path, "Pictures");
                            err = 5;
                            err = 6;
                            break;
                        case FileManagement_Parts.PicCustomer:
                            err = 24;
                            path = Path.Combine(path, "Pictures\\Persons");
                            err = 7;
                            break;
                        case FileManagement_Parts.PicSign:
                            path = Path.Combine(path, "Pictures\\Signs");
                            err = 8;
                            break;
                        case FileManagement_Parts.PicPrdGroup:
                            err = 25;
                            path = Path.Combine(path, "Pictures\\PRDGroup");
                            err = 9;
                            break;
                        case FileManagement_Parts.OtherPrdPics:
                            err = 26;
                            path = Path.Combine(path, "Pictures\\PicPrdOthers");
                            err = 10;
                            break;
                        case FileManagement_Parts.SiteSetting:
                            break;
                        case FileManagement_Parts.ServerFileFolder:
                            break;
                    }
                }
                else
                {
                    err = 30;
                    switch (part)
                    {
                        case FileManagement_Parts.Slider:
                            path = Path.Combine(path, "Slider");
                            err = 11;
                            break;
                        case FileManagement_Parts.Banner:
                            path = Path.Combine(path, "LogoIconBanner");
                            err = 12;
                            break;
                        case FileManagement_Parts.PricePublicPrds:
                            path = Path.Combine(path, "PicPrd");
                            err = 13;
                            break;
                        case FileManagement_Parts.PicCustomer:
                            path = Path.Combine(path, "PicCustomer");
                            err = 14;
                            break;
                        case FileManagement_Parts.PicSign:
                            path = Path.Combine(path, "PicSign");
                            err = 15;
                            break;
                        case FileManagement_Parts.PicPrdGroup:
                            path = Path.Combine(path, "PicPrdGroup");
                            err = 16;
                            break;
                        case FileManagement_Parts.OtherPrdPics:
                            path = Path.Combine(path, "PicPrdOthers");
                            err = 17;
                            break;
                        case FileManagement_Parts.SiteSetting:
                            break;
                        case FileManagement_Parts.ServerFileFolder:
                            break;
                    }
                }
                err = 40;
                res.value = path;
            }
            catch (NullReferenceException) { }
            catch (Exception ex)
            {
                Log.Error(ex, string.Format("Line:{0}", err));
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Creates fullPath and subDirectory in it.
        /// </summary>
        private static ReturnedSaveFuncInfoWithValue<string> CheckDirectory(string fullPath, string subDirectory)
        {
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            int err = 0;
            try
            {
                err = 1;
                if (!Directory.Exists(fullPath))
                    Directory.CreateDirectory(fullPath);
                err = 2;
                // An empty or null subDirectory leaves fullPath as the result, so the second
                // existence check re-tests the same folder.
                if (!string.IsNullOrEmpty(subDirectory))
                    fullPath = Path.Combine(fullPath, subDirectory);
                err = 3;
                if (!Directory.Exists(fullPath))
                    Directory.CreateDirectory(fullPath);
                err = 4;
                res.value = fullPath;
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Format("Line:{0}//fullPath:{1}//subDirectory:{2}", err, fullPath, subDirectory));
                res.AddReturnedValue(ex);
            }
            return res;
        }


        /// <summary>
        /// Any error or empty path from MakeDirectory is merged into the result and returned before
        /// anything is created on disk. If folder creation fails, the result carries that error but
        /// keeps MakeDirectory's base path as its value, so callers must check HasError and not the
        /// value alone. Example: an ERP cache with root C:\img, part Banner and subDirectory shop
        /// yields C:\img\Pictures\LogoIconBanner\shop once both folders exist.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<string>> GetDirectoryAsync(FileManagement_Parts part, ClsCache cache, string subDirectory = "")
        {
            ReturnedSaveFuncInfoWithValue<string> res = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var mkdirctory = MakeDirectory(part, cache);
                res.AddReturnedValue(mkdirctory);
                res.value = mkdirctory.value;
                if (res.HasError || string.IsNullOrEmpty(res.value)) return res;

                var check = CheckDirectory(res.value, subDirectory);
                if (check.HasError)
                {
                    res.AddReturnedValue(check);
                    return res;
                }
                else
                    res.value = check.value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Returns a full file path or an empty string. It returns empty when the folder could not
        /// be resolved or created, when the file name is empty, or on any exception. The folders
        /// are created even when the file name is empty, because the directory lookup runs first.
        /// The file itself is never checked for existence.
        /// </summary>
        public static async Task<string> GetFilePathAsync(FileManagement_Parts part, string fileName, ClsCache cahce, string subDirectory = "")
        {
            using (var monitor = new PacketParser.Entities.JaegerMonitor("GetFilePathAsync"))
                try
                {
                    var directory = await GetDirectoryAsync(part, cahce, subDirectory);
                    if (directory?.value == null) return "";
                    if (directory.HasError)
                        return "";
                    return string.IsNullOrEmpty(fileName) ? "" : Path.Combine(directory.value, fileName);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, string.Format("FileName:{0}//Part:{1}//SubDir:{2}", fileName, part, subDirectory));
                    return "";
                }
        }

        /// <summary>
        /// Return Normal picture address as url.
        /// </summary>
        public static async Task<string> GetUrlAsync(string contextGuid, FileManagement_Parts Directory, string pic, ClsCache staticCache,
            string subDirectory = "", bool secure = false)
        {
            try
            {
                // The address has three parts: the department id of the context's user (0 when no
                // user is found), the remote attribute name for the category, and the picture
                // name. The picture name is URL-encoded, with null treated as empty. For example,
                // department 7 and a picture named a b.jpg end in /7/<attribute>/a%20b.jpg. Any
                // failure, including in the user lookup, is logged and yields an empty string.
                string h = "https";
                
                var user = await UserInformationBusiness.GetAsync(contextGuid);

                return
                    string.Concat(h,
                    string.Format("://files.example/webservice/files/{0}/{1}/{2}", user?.DepId ?? 0
                            , PacketParser.Utilities.GetRemoteFileAttribute(Directory), 
                                System.Text.Encodings.Web.UrlEncoder.Default.Encode(pic ?? "")));
                        
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return "";
            }
        }
    }
}
