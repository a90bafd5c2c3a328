/*
 * Lists ProductGroupConflictModel rows in the shared result grid, read-only, with the batch-fix
 * button hidden.
 */
using AccountingDal.Access.Interfaces;
using PacketParser.BusinessLayer.Models.Product;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// مغایرت کالا/خدمات با جنس گروه
    /// </summary>
    public class frmMoghayerat55 : frmMoghayeratListBase
    {
        /// <summary>
        /// Takes an access object and keeps it in the base Access property.
        /// </summary>
        public frmMoghayerat55(string contextGuid, List<ProductGroupConflictModel> list, IMenuAccess access)
            : base(contextGuid, "[مغایرت کد 55]\r\n[مغایرت کالا/خدمات با جنس گروه]", list, access)
        {
        }
    }
}
