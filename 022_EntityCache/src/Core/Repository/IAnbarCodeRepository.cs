using PacketParser.BusinessLayer.Models.Anbar;

namespace EntityCache.Core.Repository
{
}
