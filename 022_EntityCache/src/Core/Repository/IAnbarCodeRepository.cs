
namespace EntityCache.Core.Repository
{
}
