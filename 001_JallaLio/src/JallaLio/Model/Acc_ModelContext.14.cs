using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PacketParser.Entities;
using PacketParser.Extensions;
using SharedAccEntityFramworkPersistence.Entities.Customer;
using JallaLio.Entities;

namespace JallaLio.Model
{
    public partial class Acc_ModelContext : BaseModelContext
    {
        #region constructor

        #endregion

    }

}
