using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms;
using PacketParser.Entities;

namespace AccountingUi.Hazine
{
    /// <summary>
    /// The expense (hazine) accounts: the detail accounts of type Hazine, with their balance. In select mode the
    /// chosen account is SelectedGuid; otherwise the form lists them.
    /// </summary>
    public class FRMHazineMain : HesabTypePickerForm
    {
        public FRMHazineMain(string contextGuid, IMenuAccess access, bool selectMode = false)
            : base(contextGuid, HesabType.Hazine, "حساب های هزینه", selectMode, access)
        {
        }
    }
}
