using System;
using System.Linq;
using System.Threading.Tasks;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using PacketParser.Filters;

namespace AccountingUi.Khazane.Pardakht
{
    /// <summary>
    /// Own (issued) cheques that already carry the number being entered (other than the cheque
    /// itself). The caller shows it only when Count is above zero; OK goes on with the save,
    /// Cancel stops it. Written from its caller (frmCheque); the window is ChequeRepeatsFormBase.
    /// </summary>
    public class FrmCheckTekrari : ChequeRepeatsFormBase
    {
        public FrmCheckTekrari(string contextGuid, string number, Guid guid, IMenuAccess access)
            : base(contextGuid, "چک با این شماره قبلا صادر شده است",
                Task.Run(() => PardakhtCheckShBusiness.GetAllAsync(contextGuid, new PardakhtChequeFilter { Number = number ?? "" }))
                    .GetAwaiter().GetResult()?
                    .Where(q => q.Guid != guid && q.Number == number)
                    .Select(c => new object[] { c.Number, c.BankName, c.PardakhtDateSh, c.Price.ToString("N0") }).ToList())
        {
        }
    }
}
