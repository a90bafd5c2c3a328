using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>What the invoice window (033 FRM_Factor.Save.cs, .ButtonHandlers.cs) calls on the order: the SMS after a save, its short description, the instalment reset, its notes.</summary>
    public partial class OrderBusiness
    {
        /// <summary>The customer's SMS for the saved invoice (the rules of the private SendMessageAsync), sent through the window.</summary>
        public Task SendMessageAsync(EnSystem system, EntityChangeSt changeSt, IMessageSender messageSender, CancellationToken token = default)
            => SendMessageAsync(system, changeSt, messageSender, null, token);

        /// <summary>The invoice in short, "type(number)", e.g. for the instalment group the window makes for its rest.</summary>
        public async Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token = default, string tranName = "")
            => string.Format("{0}({1})", PacketParser.Utilities.GetDisplay(FactorType), await GetId2Async(system, tranName, token));

        /// <summary>Forgets the instalment group read by GetInstallmentAsync, so the next read follows AghsatGuid again.</summary>
        public void ClearInstallment() => _installment = null;

        /// <summary>The notes written for this invoice (their voucher guid and type are the invoice's), of any status.</summary>
        public Task<IEnumerable<Accounting.Note.NoteBusiness>> GetAllNotesAsync(EnSystem system, CancellationToken token = default, string tranName = "")
            => Accounting.Note.NoteBusiness.GetAllAsync(ContextGuid, system, new PacketParser.Filters.NoteFilter { AsGuid = Guid, AsType = FactorType }, token, tranName);
    }
}
