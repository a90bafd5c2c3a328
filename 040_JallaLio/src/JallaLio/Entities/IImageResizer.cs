/*
 * Declares an async resize operation taking a file record and integer size limit, returning bool.
 */
using EntityCache.Business;

namespace JallaLio.Entities;

public interface IImageResizer
{
    Task<bool> ReSizeAsync(FileInfoBusiness file, int maxSize);
}
