/*
 * Imports image files from a "Pictures" folder under the application's startup directory into
 * file-info records for products, product groups, customer faces and customer signatures. The
 * public entry point runs four private importers in a fixed order and merges each one's result
 * into a single ReturnedSaveFuncInfo, stopping at the first that reports an error. Each importer
 * lists the image files in its folder by extension. If no record exists for that part under
 * Guid.Empty, it first creates one from a default "no image" file. Then, for every entity whose
 * picture name is set and is not the default, it creates and saves a record from the matching
 * file, unless that entity already has one. Exceptions are logged and added to the returned result
 * rather than rethrown.
 */
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Assistance;

public static class clsImageManager
{
    /// <summary>
    /// Returns an empty result, not an error, when the Pictures folder is missing. Otherwise the
    /// returned result gathers the results of every importer that ran.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> SaveImagesFromFileAsync(string contextGuid)
    {
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        using JaegerMonitor jag = new JaegerMonitor();
        try
        {
            Console.WriteLine($"{DateTime.Now}) SaveImagesFromFileAsync started....");

            // Product images are read from the Pictures folder itself, and the other three kinds
            // from its subfolders. Directory.GetFiles does not recurse, so subfolder files never
            // appear in the product list.
            var imgRootPath = System.IO.Path.Combine(Application.StartupPath, "Pictures");
            var prdGroupPath = System.IO.Path.Combine(imgRootPath, "PRDGroup");
            var customerFacePath = System.IO.Path.Combine(imgRootPath, "Persons");
            var customerSignPath = System.IO.Path.Combine(imgRootPath, "Signs");

            if (!Directory.Exists(imgRootPath)) return res;

            // sendAfterSave only affects saving the default product image. The per-product saves
            // below always pass sendToServer: true.
            res.AddReturnedValue(await SaveProductImagesAsync(contextGuid, imgRootPath, sendAfterSave: false));
            // Order matters: an error from one importer skips every importer after it, so a
            // product failure means no group, face or sign images are imported.
            if (res.HasError) return res;

            res.AddReturnedValue(await SaveProductGroupImagesAsync(contextGuid, prdGroupPath));
            if (res.HasError) return res;

            res.AddReturnedValue(await SaveCustomerFaceImagesAsync(contextGuid, customerFacePath));
            if (res.HasError) return res;

            res.AddReturnedValue(await SaveCustomerSignImagesAsync(contextGuid, customerSignPath));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            Console.WriteLine($"{DateTime.Now}) SaveImagesFromFileAsync finished.");
        }

        return res;
    }

    /// <summary>
    /// Imports the default product image and each product's picture from rootPath, reporting any
    /// create or save results through the returned value.
    /// </summary>
    private static async Task<ReturnedSaveFuncInfo> SaveProductImagesAsync(string contextGuid, string rootPath,
        bool sendAfterSave)
    {
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        try
        {
            if (!Directory.Exists(rootPath)) return res;

            // GetFiles returns full paths, and the later lookups compare against those full paths.
            // Lower-casing makes the extension check case-insensitive, so "A.JPG" is kept and
            // "a.txt" is dropped.
            var productPics = Directory.GetFiles(rootPath)?
                .Where(p => p.ToLower().EndsWith(".jpg") ||
                            p.ToLower().EndsWith(".jpeg") ||
                            p.ToLower().EndsWith(".gif") ||
                            p.ToLower().EndsWith(".png") ||
                            p.ToLower().EndsWith(".bmp")).ToList();

            if (productPics == null || !productPics.Any()) return res;

            // Querying with Guid.Empty finds the record not tied to any product, which is where
            // the default image lives. The default is created only when no such record exists yet.
            var fileInfoList = await FileInfoBusiness.GetAsync(contextGuid, Guid.Empty, FileManagement_Parts.Product);
            if (fileInfoList == null || !fileInfoList.Any())
            {
                // Contains is tested against the full path, so the first listed file whose path
                // includes this name is taken, in whatever order GetFiles returned them.
                var noImg = productPics.FirstOrDefault(q => q.Contains("NoImagePrd.png"));
                if (!string.IsNullOrEmpty(noImg))
                {
                    var newFileInfo = new FileInfoBusiness(contextGuid) { Guid = Guid.NewGuid() };
                    res.AddReturnedValue(await FileInfoCreator.CreateFileInfo(contextGuid, newFileInfo, noImg, ENCompressedMode.Compress, Guid.Empty, FileManagement_Parts.Product));
                    // The save runs only when creating the record reported no error, so a failed
                    // create never leaves a saved, empty record.
                    if (!res.HasError)
                        res.AddReturnedValue(await newFileInfo.SaveAsync(EnSystem.Accounting, 0, sendAfterSave));
                }
            }

            IEnumerable<ProductCompactBusiness> prdList = await ProductCompactBusiness.GetAllAsync(contextGuid, EnSystem.Accounting);
            // Products with no picture, or with the default picture, are skipped because the
            // default was handled above.
            prdList = prdList?.Where(q => !string.IsNullOrEmpty(q.Pic) && q.Pic != "NoImagePrd.png");

            foreach (var prd in prdList)
            {
                // Checking for an existing record per product lets the import be run again without
                // creating duplicates. Only products without any record get a new one.
                var fileInfoOfPrdList = await FileInfoBusiness.GetAsync(contextGuid, prd.Guid, FileManagement_Parts.Product);
                if (fileInfoOfPrdList == null || !fileInfoOfPrdList.Any())
                {
                    // Matching is by exact, case-sensitive string equality. For example, rootPath
                    // "C:\App\Pictures" and Pic "p1.jpg" give "C:\App\Pictures\p1.jpg", and that
                    // exact string must appear in the listed files. A product whose file is absent
                    // is silently skipped.
                    var imgPath = Path.Combine(rootPath, prd.Pic);
                    var img = productPics.FirstOrDefault(q => q == imgPath);
                    if (!string.IsNullOrEmpty(img))
                    {
                        var newFileInfo = new FileInfoBusiness(contextGuid) { Guid = Guid.NewGuid() };
                        res.AddReturnedValue(await FileInfoCreator.CreateFileInfo(contextGuid, newFileInfo, img, ENCompressedMode.Compress, prd.Guid, FileManagement_Parts.Product));
                        if (!res.HasError)
                            res.AddReturnedValue(await newFileInfo.SaveAsync(EnSystem.Accounting, 0, sendToServer: true));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }

        return res;
    }

    /// <summary>
    /// Same import as for products, applied to product groups. It additionally records a step
    /// marker so a logged failure shows which step threw.
    /// </summary>
    private static async Task<ReturnedSaveFuncInfo> SaveProductGroupImagesAsync(string contextGuid, string rootPath)
    {
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        // lineNum is updated before each step and written to the log in the catch block. Its value
        // is the last step that started, not necessarily the exact statement that failed.
        int lineNum = 0;
        try
        {
            if (!Directory.Exists(rootPath)) return res;

            lineNum = 1;
            var productPics = Directory.GetFiles(rootPath)?
                .Where(p => p.ToLower().EndsWith(".jpg") ||
                            p.ToLower().EndsWith(".jpeg") ||
                            p.ToLower().EndsWith(".gif") ||
                            p.ToLower().EndsWith(".png") ||
                            p.ToLower().EndsWith(".bmp")).ToList();

            if (productPics == null || !productPics.Any()) return res;

            lineNum = 2;
            var fileInfoList = await FileInfoBusiness.GetAsync(contextGuid, Guid.Empty, FileManagement_Parts.ProductGroup);
            lineNum = 3;
            if (fileInfoList == null || !fileInfoList.Any())
            {
                lineNum = 4;
                // No extension is given here, so a default group image in any of the accepted
                // formats matches.
                var noImg = productPics.FirstOrDefault(q => q.Contains("NoImagePrdGrp"));
                lineNum = 5;
                if (!string.IsNullOrEmpty(noImg))
                {
                    lineNum = 6;
                    var newFileInfo = new FileInfoBusiness(contextGuid) { Guid = Guid.NewGuid() };
                    lineNum = 7;
                    res.AddReturnedValue(await FileInfoCreator.CreateFileInfo(contextGuid, newFileInfo, noImg, ENCompressedMode.Compress, Guid.Empty, FileManagement_Parts.ProductGroup));
                    lineNum = 8;
                    if (!res.HasError)
                    {
                        lineNum = 9;
                        res.AddReturnedValue(await newFileInfo.SaveAsync(EnSystem.Accounting, 0, sendToServer: true));
                    }
                }
            }

            lineNum = 10;
            // The loaded groups are not restricted to parents, and Status is left null. Every
            // group returned by this query is considered for import.
            var prdGrpFilter = new ProductGroupFilter
            {
                System = EnSystem.Accounting,
                Status = null,
                LoadJustParents = false,
                LoadParentWithGuidEmpty = false
            };
            // The ?. chain yields a null list when GetAllAsync returns null.
            IEnumerable<PrdGroupBusiness> prdGroupList = (await PrdGroupBusiness.GetAllAsync(contextGuid, prdGrpFilter))?.List;
            lineNum = 11;
            // The default name excluded here is "noImage.jpg", which differs from the
            // "NoImagePrdGrp" file searched for above. A group whose Pic names that searched file
            // is still processed as an ordinary picture.
            prdGroupList = prdGroupList?.Where(q => !string.IsNullOrEmpty(q.Pic) && q.Pic != "noImage.jpg");
            lineNum = 12;
            foreach (var prd in prdGroupList)
            {
                lineNum = 13;
                var fileInfoOfPrdList = await FileInfoBusiness.GetAsync(contextGuid, prd.Guid, FileManagement_Parts.ProductGroup);
                lineNum = 14;
                if (fileInfoOfPrdList == null || !fileInfoOfPrdList.Any())
                {
                    lineNum = 15;
                    var imgPath = Path.Combine(rootPath, prd.Pic);
                    lineNum = 16;
                    var img = productPics.FirstOrDefault(q => q == imgPath);
                    lineNum = 17;
                    if (!string.IsNullOrEmpty(img))
                    {
                        lineNum = 18;
                        var newFileInfo = new FileInfoBusiness(contextGuid) { Guid = Guid.NewGuid() };
                        lineNum = 19;
                        res.AddReturnedValue(await FileInfoCreator.CreateFileInfo(contextGuid, newFileInfo, img, ENCompressedMode.Compress, prd.Guid, FileManagement_Parts.ProductGroup));
                        lineNum = 20;
                        if (!res.HasError)
                        {
                            lineNum = 20;
                            res.AddReturnedValue(await newFileInfo.SaveAsync(EnSystem.Accounting, 0, sendToServer: true));
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The log message carries the step marker and the folder path, so a failure can be
            // traced to both the step and the folder being read.
            Log.Error(ex, $"#Line_{lineNum}\r\nrootPath:{rootPath}");
            res.AddReturnedValue(ex);
        }

        return res;
    }

    /// <summary>
    /// Imports customer face pictures from the Persons folder, keyed by customer Guid under the
    /// CustomerFace part.
    /// </summary>
    private static async Task<ReturnedSaveFuncInfo> SaveCustomerFaceImagesAsync(string contextGuid, string rootPath)
    {
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        try
        {
            if (!Directory.Exists(rootPath)) return res;

            var facePics = Directory.GetFiles(rootPath)?
                .Where(p => p.ToLower().EndsWith(".jpg") ||
                            p.ToLower().EndsWith(".jpeg") ||
                            p.ToLower().EndsWith(".gif") ||
                            p.ToLower().EndsWith(".png") ||
                            p.ToLower().EndsWith(".bmp")).ToList();

            if (facePics == null || !facePics.Any()) return res;

            var fileInfoList = await FileInfoBusiness.GetAsync(contextGuid, Guid.Empty, FileManagement_Parts.CustomerFace);
            if (fileInfoList == null || !fileInfoList.Any())
            {
                // As with groups, the default is found by name without an extension, while the
                // exclusion below uses the ".png" name.
                var noImg = facePics.FirstOrDefault(q => q.Contains("NoImageCusFace"));
                if (!string.IsNullOrEmpty(noImg))
                {
                    var newFileInfo = new FileInfoBusiness(contextGuid) { Guid = Guid.NewGuid() };
                    res.AddReturnedValue(await FileInfoCreator.CreateFileInfo(contextGuid, newFileInfo, noImg, ENCompressedMode.Compress, Guid.Empty, FileManagement_Parts.CustomerFace));
                    if (!res.HasError)
                        res.AddReturnedValue(await newFileInfo.SaveAsync(EnSystem.Accounting, 0, sendToServer: true));
                }
            }

            IEnumerable<CusCompactBusiness> cusList = await CusCompactBusiness.GetAllAsync(contextGuid, EnSystem.Accounting);
            // Customers without a face picture, or with the default one, are skipped.
            cusList = cusList?.Where(q => !string.IsNullOrEmpty(q.PicFace) && q.PicFace != "NoImageCusFace.png");

            foreach (var cus in cusList)
            {
                var fileInfoOfPrdList = await FileInfoBusiness.GetAsync(contextGuid, cus.Guid, FileManagement_Parts.CustomerFace);
                if (fileInfoOfPrdList == null || !fileInfoOfPrdList.Any())
                {
                    // Like the product case, the stored PicFace name is joined to rootPath and
                    // must equal a listed file's full path exactly.
                    var imgPath = Path.Combine(rootPath, cus.PicFace);
                    var img = facePics.FirstOrDefault(q => q == imgPath);
                    if (!string.IsNullOrEmpty(img))
                    {
                        var newFileInfo = new FileInfoBusiness(contextGuid) { Guid = Guid.NewGuid() };
                        res.AddReturnedValue(await FileInfoCreator.CreateFileInfo(contextGuid, newFileInfo, img, ENCompressedMode.Compress, cus.Guid, FileManagement_Parts.CustomerFace));
                        if (!res.HasError)
                            res.AddReturnedValue(await newFileInfo.SaveAsync(EnSystem.Accounting, 0, sendToServer: true));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }

        return res;
    }

    /// <summary>
    /// Imports customer signature pictures from the Signs folder. It follows the same steps as the
    /// face import, but uses the PicSign field and the CustomerSign part.
    /// </summary>
    private static async Task<ReturnedSaveFuncInfo> SaveCustomerSignImagesAsync(string contextGuid, string rootPath)
    {
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        try
        {
            if (!Directory.Exists(rootPath)) return res;

            var signPics = Directory.GetFiles(rootPath)?
                .Where(p => p.ToLower().EndsWith(".jpg") ||
                            p.ToLower().EndsWith(".jpeg") ||
                            p.ToLower().EndsWith(".gif") ||
                            p.ToLower().EndsWith(".png") ||
                            p.ToLower().EndsWith(".bmp")).ToList();

            if (signPics == null || !signPics.Any()) return res;

            var fileInfoList = await FileInfoBusiness.GetAsync(contextGuid, Guid.Empty, FileManagement_Parts.CustomerSign);
            if (fileInfoList == null || !fileInfoList.Any())
            {
                // Here the default is matched with its ".png" extension, so only a file whose path
                // contains that exact name is used.
                var noImg = signPics.FirstOrDefault(q => q.Contains("NoImageCusSign.png"));
                if (!string.IsNullOrEmpty(noImg))
                {
                    var newFileInfo = new FileInfoBusiness(contextGuid) { Guid = Guid.NewGuid() };
                    res.AddReturnedValue(await FileInfoCreator.CreateFileInfo(contextGuid, newFileInfo, noImg, ENCompressedMode.Compress, Guid.Empty, FileManagement_Parts.CustomerSign));
                    if (!res.HasError)
                        res.AddReturnedValue(await newFileInfo.SaveAsync(EnSystem.Accounting, 0, sendToServer: true));
                }
            }

            IEnumerable<CusCompactBusiness> cusList = await CusCompactBusiness.GetAllAsync(contextGuid, EnSystem.Accounting);
            cusList = cusList?.Where(q => !string.IsNullOrEmpty(q.PicSign) && q.PicSign != "NoImageCusSign.png");

            foreach (var cus in cusList)
            {
                // An existing CustomerSign record for the customer means the signature was already
                // imported, so it is left as is.
                var fileInfoOfPrdList = await FileInfoBusiness.GetAsync(contextGuid, cus.Guid, FileManagement_Parts.CustomerSign);
                if (fileInfoOfPrdList == null || !fileInfoOfPrdList.Any())
                {
                    var imgPath = Path.Combine(rootPath, cus.PicSign);
                    var img = signPics.FirstOrDefault(q => q == imgPath);
                    if (!string.IsNullOrEmpty(img))
                    {
                        var newFileInfo = new FileInfoBusiness(contextGuid) { Guid = Guid.NewGuid() };
                        res.AddReturnedValue(await FileInfoCreator.CreateFileInfo(contextGuid, newFileInfo, img, ENCompressedMode.Compress, cus.Guid, FileManagement_Parts.CustomerSign));
                        if (!res.HasError)
                            res.AddReturnedValue(await newFileInfo.SaveAsync(EnSystem.Accounting, 0, sendToServer: true));
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The exception is logged with an empty message and added to the result, which becomes
            // the last value the public entry point returns.
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }

        return res;
    }
}
