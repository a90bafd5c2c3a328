using AccountingUi.UC;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;

namespace AccountingUi.Bank.BankDefenition
{
    /// <summary>
    /// حساب بانکی: edits the given bank account's code, name and description and saves it.
    /// </summary>
    public class FRMBankHesab : CodeNameEditForm
    {
        public FRMBankHesab(string contextGuid, BankBusiness bank) : base(contextGuid, "حساب بانکی")
        {
            if (bank == null) throw new ArgumentNullException(nameof(bank));
            Bind(bank.Code, bank.Name, bank.Description, (code, name, description) =>
            {
                bank.Code = code;
                bank.Name = name;
                bank.Description = description;
                return bank.SaveAsync(EnSystem.Accounting);
            });
        }
    }
}
