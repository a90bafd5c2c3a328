using AccountingDal.Access.Interfaces;
using PacketParser.BusinessLayer.Models.Customer;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// مغایرت بین نقش اشخاص و سطوح قیمت انتخاب شده
    /// </summary>
    public class frmMoghayerat18 : frmMoghayeratListBase
    {
        public frmMoghayerat18(string contextGuid, List<CustomerRoleConflictModel> list, IMenuAccess access)
            : base(contextGuid, "[مغایرت کد 18]\r\n[مغایرت بین نقش اشخاص و سطوح قیمت انتخاب شده]", list, access)
        {
        }
    }
}
