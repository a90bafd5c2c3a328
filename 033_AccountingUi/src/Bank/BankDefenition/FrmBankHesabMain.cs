using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.Bank.BankDefenition
{
    /// <summary>
    /// The bank accounts (name, branch and account number) with their balance. With isSelectFormMode the chosen
    /// account is SelectedGuid; without it the form lists the accounts. The list has no log view, so viewLog changes
    /// nothing.
    /// </summary>
    public class FrmBankHesabMain : AccountPickerForm
    {
        public IMenuAccess Access { get; private set; }

        public FrmBankHesabMain(string contextGuid, IMenuAccess access, bool isSelectFormMode = false, bool viewLog = false)
            : base(contextGuid, "حساب های بانکی", "مانده", "")
        {
            SelectMode = isSelectFormMode;
            Access = access;
            Name = "FrmBankHesabMain";
        }

        protected override async Task<IEnumerable<(Guid Guid, long Code, string Name, string Detail)>> FetchAsync(string search, CancellationToken token)
            => (await BankBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, search, token, true))?
                .Select(q => (q.Guid, q.Code, q.FullName, q.Account.ToString("N0")));
    }
}
