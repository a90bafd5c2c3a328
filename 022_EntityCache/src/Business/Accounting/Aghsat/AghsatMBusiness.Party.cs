using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;

namespace EntityCache.Business.Accounting.Aghsat
{
    /// <summary>
    /// The party and the cashier of an instalment as the instalment windows read them: the group
    /// keeps both (TafsilGuid, CashierGuid), so once the group is loaded they read through to it;
    /// before that the value set on the instalment stands.
    /// </summary>
    public partial class AghsatMBusiness
    {
        private Guid _tafsilGuid;
        private Guid _userGuid;

        public Guid TafsilGuid
        {
            get => _group != null && _group.TafsilGuid != Guid.Empty ? _group.TafsilGuid : _tafsilGuid;
            set
            {
                _tafsilGuid = value;
                if (_group != null) _group.TafsilGuid = value;
            }
        }

        public Guid UserGuid
        {
            get => _group != null && _group.CashierGuid != Guid.Empty ? _group.CashierGuid : _userGuid;
            set
            {
                _userGuid = value;
                if (_group != null) _group.CashierGuid = value;
            }
        }

        /// <summary>The kind of the party's account (customer, ...), as the window that picked it tells.</summary>
        public HesabType HType { get; set; }

        /// <summary>The first instalment of a group, with its group loaded (so its party reads through); null when the group has none.</summary>
        public static async Task<AghsatMBusiness> GetByGroupGuidAsync(string contextGuid, Guid groupGuid,
            CancellationToken token = default, string tranName = "")
        {
            var first = (await GetAllByGroupGuidAsync(contextGuid, groupGuid, token, tranName))?.FirstOrDefault();
            if (first != null)
                await first.GetGroupAsync(token, tranName);
            return first;
        }
    }
}
