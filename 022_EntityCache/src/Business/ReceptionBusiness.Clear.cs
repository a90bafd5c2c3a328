using EntityCache.Business.Accounting;

using System.Collections.Generic;
using System.Linq;

namespace EntityCache.Business
{
    /// <summary>
    /// Empties one kind of the receipt's rows (cash, bank, cheque, transfer), as the invoice window's cash
    /// settlement (033 FRM_Factor.Operations.cs/.OtherSaveCash.cs SaveCashAsync) does before it adds its single row.
    /// </summary>
    public partial class ReceptionBusiness
    {
        public void ListNaghdClear() => RemoveAll(ListNaghd);
        public void ListBankClear() => RemoveAll(ListBank);
        public void ListCheckClear() => RemoveAll(ListCheck);
        public void ListEnteghalClear() => RemoveAll(ListEnteghal);

        private void RemoveAll<T>(IEnumerable<T> rows) where T : BaseKhazaneDetail
        {
            foreach (var row in rows?.ToList() ?? new List<T>())
                RemoveFromDetList(row);
        }
    }
}
