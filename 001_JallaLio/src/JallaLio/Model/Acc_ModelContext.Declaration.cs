using JallaLio.Entities.Details;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PacketParser.Entities;
using PacketParser;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using JallaLio.Entities.Accounting;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        #region constructor        
        #endregion
    }

}
