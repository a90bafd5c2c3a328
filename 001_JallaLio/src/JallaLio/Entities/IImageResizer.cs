using System.Threading.Tasks;
using EntityCache.Business;
namespace JallaLio.Entities
{
	/// <summary>
	/// Implementations may overwrite the stored file, so callers should not assume the original
	/// bytes stay unchanged.
	/// </summary>
	public interface IImageResizer
	{
		/// <summary>Resize the image to the specified width and height.
		///  If it is determined that the image is smaller than the requested size, then no action is taken and false is returned.
		/// </summary>
		/// <param name="maxSize">max(width,height)</param>
		/// <returns>True is file is modified, False if no action taken</returns>
		Task<bool>  ReSizeAsync(FileInfoBusiness file, int maxSize);
	}
}
