using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// One detail account (HGuid) in a named list of detail accounts (TafsilSelectedBusiness).
    /// </summary>
    public class TafsilSelectedDetListBusiness : Serializable<TafsilSelectedDetListBusiness>, IHasGuid, IHasContext
    {
        public TafsilSelectedDetListBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Properties
        public string ContextGuid { get; set; }
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public Guid HGuid { get; set; }
        public short HType { get; set; }
        public Guid MasterGuid { get; set; }
        public string Description { get; set; }
        public bool Status { get; set; } = true;
        /// <summary>
        /// Marked in the list view of the selection.
        /// </summary>
        public bool IsChecked { get; set; }
        /// <summary>
        /// The account of HGuid, loaded by SetHGuidAsync; null until then or when it is unknown.
        /// </summary>
        public TafsilBusiness Tafsil { get; private set; }
        public string TafsilName => Tafsil?.Name;
        #endregion

        /// <summary>
        /// Stores the account first, then loads it in this row's context, so Tafsil follows the
        /// last account set. A failed lookup is logged and leaves Tafsil null.
        /// </summary>
        public async Task SetHGuidAsync(Guid value, EnSystem system, CancellationToken token = default, string tranName = "")
        {
            HGuid = value;
            try
            {
                Tafsil = value == Guid.Empty ? null : await TafsilBusiness.GetAsync(ContextGuid, system, value, tranName, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                Tafsil = null;
            }
        }
    }
}
