/*
 * Implements IImageResizer without touching any image. LoadBitmapImage does nothing, the two
 * file-based resizes return a new ReturnedSaveFuncInfo, and the path-based resize returns false.
 */
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Entities;
using PacketParser.BusinessLayer;

namespace JallaLio.AssistanceClasses
{
    public class ImageResizeManager : IImageResizer
    {
        public void LoadBitmapImage(string path)
        {
        }

        /// <summary>
        /// Nothing is awaited, so each async method completes synchronously with its fixed result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ReSizeAsync(FileInfoBusiness file, int MaxSize)
        {
            return new ReturnedSaveFuncInfo();
        }
        public async Task<ReturnedSaveFuncInfo> ReSizeAsync(FileInfoBusiness file, string localPath, int MaxSize)
        {
            return new ReturnedSaveFuncInfo();
        }

        public async Task<bool> ReSizeAsync(string path, int MaxSize)
        {
            return false;
        }
    }
}
