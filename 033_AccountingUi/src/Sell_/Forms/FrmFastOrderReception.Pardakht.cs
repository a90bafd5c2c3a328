using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace AccountingUi.Sell_.Forms
{
    /// <summary>
    /// The same settlement for an order that is paid out (a purchase): the cash and bank rows as
    /// payment (pardakht) rows, for the caller to add to the order's payment.
    /// </summary>
    public partial class FrmFastOrderReception
    {
        public Task<List<PardakhtNaghdBusiness>> GetPardakhtNaghdItemsAsync()
        {
            var list = new List<PardakhtNaghdBusiness>();
            if (_cash > 0)
            {
                var row = new PardakhtNaghdBusiness(ContextGuid) { TafsilGuid = _sandoghGuid, DateM = DateManagment.DateM };
                row.SetPrice(EnSystem.WinApplication, _cash);
                list.Add(row);
            }
            return Task.FromResult(list);
        }

        public Task<List<PardakhtBankBusiness>> GetPardakhtHavaleItemsAsync()
        {
            var list = new List<PardakhtBankBusiness>();
            if (_bank > 0)
            {
                var row = new PardakhtBankBusiness(ContextGuid) { TafsilGuid = _bankGuid, Number = "0", DateM = DateManagment.DateM };
                row.SetPrice(EnSystem.WinApplication, _bank);
                list.Add(row);
            }
            return Task.FromResult(list);
        }

        /// <summary>This form takes no transfer (enteghal) rows: the result is empty and carries no error.</summary>
        public Task<ReturnedSaveFuncInfo> GetPardakhtEnteghalItemsAsync(CancellationToken token = default) => Task.FromResult(new ReturnedSaveFuncInfo());
    }
}
