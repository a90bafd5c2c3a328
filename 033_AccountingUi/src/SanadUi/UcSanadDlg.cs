using System;

namespace AccountingUi.SanadUi
{
    /// <summary>
    /// The voucher dialog the main window opens: the voucher editor over a new voucher (with the
    /// defaults of a new one) or, where a guid is given, over the voucher with that guid. It loads
    /// the voucher as it opens and saves, deletes and prints as frmSanadNew does.
    /// </summary>
    public class UcSanadDlg : frmSanadNew
    {
        public UcSanadDlg(string contextGuid) : this(contextGuid, Guid.Empty)
        {
        }

        public UcSanadDlg(string contextGuid, Guid uid) : base(contextGuid, uid, null)
        {
        }
    }
}
