/*
 * Hosts the phone-book editing control in a dialog. Each constructor builds the control and loads
 * it with either no key, a mobile number or an ID. Saved closes the form with OK and Exit with
 * Cancel, so callers read DialogResult.
 */
using FormCustom.Cache;
using System;
using System.Windows.Forms;

namespace PayamakUi.Forms.FRMPhoneBook
{
    public partial class FRMPhoneBook : CacheBaseForm
    {
        public FRMPhoneBook(string contextGuid) : base(contextGuid)
        {
            // InitializeComponent creates ucPhoneBook1 and wires its events, so it must run before
            // the control is touched.
            InitializeComponent();
            ucPhoneBook1.ContextGuid = contextGuid;
            ucPhoneBook1.Load(ContextGuid);
        }

        public FRMPhoneBook(string contextGuid, string Mob) : base(contextGuid)
        {
            InitializeComponent();
            ucPhoneBook1.LoadAsync(ContextGuid, Mob);
        }

        public FRMPhoneBook(string contextGuid, int ID) : base(contextGuid)
        {
            InitializeComponent();
            ucPhoneBook1.LoadAsync(ContextGuid, ID);
        }


        private void FRMPhoneBook_Load(object sender, EventArgs e)
        {

        }

        private void ucPhoneBook1_Saved()
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ucPhoneBook1_Exit_Click()
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
