/*
 * Declares image resizing to a maximum size, either by file record or by path, plus loading a
 * bitmap from a path.
 */
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace EntityCache.Entities
{
    public interface IImageResizer
    {
        Task<ReturnedSaveFuncInfo> ReSizeAsync(FileInfoBusiness file, int maxSize);
        
        Task<ReturnedSaveFuncInfo> ReSizeAsync(FileInfoBusiness file, string localPath, int maxSize);

        /// <summary>
        /// The path-only overload reports its outcome as a bool instead of a ReturnedSaveFuncInfo.
        /// </summary>
        Task<bool> ReSizeAsync(string path, int MaxSize);

        

        void LoadBitmapImage(string path);

    }
}
