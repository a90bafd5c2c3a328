using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;

namespace EntityCache.Business.Products
{
    /// <summary>
    /// A price relation travels to the server with its product and takes no part in delivery
    /// tracking of its own, so, as its other sync members, these refuse to run (the same members of
    /// the whole second copy ProductPriceRelationBusiness.OtherVersion.cs, left out of the build, do likewise).
    /// </summary>
    public partial class ProductPriceRelationBusiness
    {
        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName)
            => throw new NotSupportedException();

        public Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority)
            => throw new NotSupportedException();
    }
}
