/*
 * Lists BarcodeModel rows in the shared result grid with no fix action, so the rows can only be
 * viewed.
 */
using AccountingDal.Access.Interfaces;
using PacketParser.BusinessLayer.Models.Product;
using System.Collections.Generic;

namespace AccountingUi.Hesab.ErrorForms
{
    /// <summary>
    /// مغایرت ترتیب توالی بارکدهای کالا
    /// </summary>
    public class frmMoghayerat52 : frmMoghayeratListBase
    {
        /// <summary>
        /// The full two-line title fills the label, and its first line becomes the caption.
        /// </summary>
        public frmMoghayerat52(string contextGuid, List<BarcodeModel> list)
            : base(contextGuid, "[مغایرت کد 52]\r\n[مغایرت ترتیب توالی بارکدهای کالا]", list, null)
        {
        }
    }
}
