using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Compression;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Assistance;

/// <summary>
/// Puts a file the user picked into a file record (FileInfoBusiness) that the owning entity saves
/// along with itself, and reads a record's picture back for display.
/// </summary>
public static partial class FileInfoCreator
{
    /// <summary>
    /// Reads fileName into fileInfo for the entity and part given. Smart compresses with GZip only
    /// where that saves at least a tenth of the size (pictures mostly stay as they are); GZip and
    /// Compress always compress; any other mode keeps the bytes as read. The record is not saved.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> CreateFileInfo(string contextGuid, FileInfoBusiness fileInfo, string fileName,
        ENCompressedMode compressMode, Guid entityGuid, FileManagement_Parts part)
    {
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            if (fileInfo == null)
                return ret.AddReturnedValue(ReturnedState.Error, "اطلاعات فایل مشخص نشده است", nameof(fileInfo));
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                return ret.AddReturnedValue(ReturnedState.Error, "فایل انتخاب شده یافت نشد", nameof(fileName));

            var content = File.ReadAllBytes(fileName);
            var mode = ENCompressedMode.None;
            if (compressMode == ENCompressedMode.GZip || compressMode == ENCompressedMode.Compress)
            {
                content = await content.Compress();
                mode = ENCompressedMode.GZip;
            }
            else if (compressMode == ENCompressedMode.Smart)
            {
                var zipped = await content.Compress();
                if (zipped != null && zipped.LongLength * 10 <= content.LongLength * 9)
                {
                    content = zipped;
                    mode = ENCompressedMode.GZip;
                }
            }

            fileInfo.ContextGuid ??= contextGuid;
            fileInfo.EntityGuid = entityGuid;
            fileInfo.Part = part;
            fileInfo.FileName = Path.GetFileName(fileName);
            fileInfo.FileContent = content;
            fileInfo.CompressMode = mode;
            fileInfo.FileLen = content.LongLength;
            fileInfo.Modified = DateTime.Now;
            fileInfo.Status = true;
            if (fileInfo.ChangeStatus == EntityChangeSt.None)
                fileInfo.ChangeStatus = EntityChangeSt.New;
            else if (fileInfo.ChangeStatus != EntityChangeSt.New)
                fileInfo.ChangeStatus = EntityChangeSt.Edited;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            ret.AddReturnedValue(ex, "", nameof(CreateFileInfo));
        }
        return ret;
    }

    /// <summary>
    /// The product's first active picture, as the default product address takes it; null when
    /// it has none.
    /// </summary>
    public static async Task<Image> LoadProductDefaultPictureAsync(ProductCompactBusiness product, CancellationToken token = default)
    {
        try
        {
            if (product == null || string.IsNullOrEmpty(product.ContextGuid) || product.Guid == Guid.Empty)
                return null;
            var files = await FileInfoBusiness.GetAsync(product.ContextGuid, product.Guid, FileManagement_Parts.Product, token);
            if (token.IsCancellationRequested)
                return null;
            return await GetImageFromFileInfo(files?.FirstOrDefault(q => q.Status));
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
        return null;
    }

    /// <summary>The product window's form of the call above, for a product being edited.</summary>
    public static Task<Image> LoadProductDefaultPictureAsync(ProductBusiness product, string contextGuid, CancellationToken token = default)
        => LoadProductDefaultPictureAsync(new ProductCompactBusiness(contextGuid) { Guid = product?.Guid ?? Guid.Empty }, token);

    /// <summary>
    /// The record's picture: its content, unpacked as its CompressMode says, or else the file at
    /// its local path. Null when there is neither or the bytes are no picture.
    /// </summary>
    public static async Task<Image> GetImageFromFileInfo(FileInfoBusiness fileInfo)
    {
        try
        {
            if (fileInfo == null)
                return null;
            var content = fileInfo.FileContent;
            if (content == null)
            {
                var path = fileInfo.GetLocalFilePath();
                if (string.IsNullOrEmpty(path) || !File.Exists(path))
                    return null;
                content = File.ReadAllBytes(path);
            }
            else if (fileInfo.CompressMode == ENCompressedMode.GZip)
            {
                content = await content.Decompress();
            }
            else if (fileInfo.CompressMode == ENCompressedMode.Brotli)
            {
                // .NET Framework has no Brotli stream.
                return null;
            }

            if (content == null || content.Length == 0)
                return null;
            using var ms = new MemoryStream(content);
            using var img = Image.FromStream(ms);
            // A copy, so the picture does not depend on the stream that is closed here.
            return new Bitmap(img);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            return null;
        }
    }
}
