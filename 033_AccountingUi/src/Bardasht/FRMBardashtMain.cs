using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms;
using PacketParser.Entities;

namespace AccountingUi.Bardasht
{
    /// <summary>
    /// The withdrawal (bardasht) accounts: the detail accounts of type Bardasht, with their balance. In select mode
    /// the chosen account is SelectedGuid; otherwise the form lists them.
    /// </summary>
    public class FRMBardashtMain : HesabTypePickerForm
    {
        public FRMBardashtMain(string contextGuid, bool selectMode, IMenuAccess access)
            : base(contextGuid, HesabType.Bardasht, "حساب های برداشت", selectMode, access)
        {
        }
    }
}
