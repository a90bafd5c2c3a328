/*
 * Shows the title of a chosen target (a shop menu, a product or another card type) and lets the
 * user choose a different one through a selection dialog. SetTypeAsync should be called first,
 * because it stores the access object, the type and the target id that the search click relies on.
 * After the dialog closes, the title is reloaded through CardBusiness.GetTargetAsync, and
 * OnTargetChanged passes the id and type on to subscribers.
 */
#region using

using AccountingDal;
using AccountingDal.Access.Interfaces;
using AccountingUi.Sell_.Forms;
using EntityCache.Business.Global;
using PacketParser.Entities;
using Serilog;
using System;
using AccountingUi.Products.Product;
using PacketParser.Entities.Interfaces; 
#endregion

namespace AccountingUi.Sell_.UC
{
    public partial class UcTarget : System.Windows.Forms.UserControl, IHasContext
    {
        #region Constructors

        public UcTarget()
        {
            InitializeComponent();
        }
        #endregion

        public string ContextGuid { get; set; }
        public EnCardType Type { get; private set; }
        public Guid Guid =>_guid;
        /// <summary>
        /// Raised after each search click that gets past the dialog step without an error. The Task
        /// returned by a handler is not awaited.
        /// </summary>
        public event Func<Guid, EnCardType, System.Threading.Tasks.Task> OnTargetChanged;
        /// <summary>
        /// Holds Guid.Empty until SetTypeAsync or a selection dialog assigns a value.
        /// </summary>
        private Guid _guid = Guid.Empty;
        public IMenuAccess Access { get; private set; }

        public void Clear()
        {
            // Only the displayed text is cleared; Type, Guid and Access keep their current values.
            txtTitle.Text = "";
        }
        /// <summary>
        /// The fields are assigned before the await, so they keep the new values even if loading
        /// the title throws. Errors are logged and are not passed to the caller.
        /// </summary>
        public async System.Threading.Tasks.Task SetTypeAsync(EnCardType _type, Guid target, IMenuAccess menu)
        {
            try
            {
                Access = menu;
                Type = _type;
                _guid = target;

                txtTitle.Text = await CardBusiness.GetTargetAsync(ContextGuid,Type, _guid);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        #region Event handlers
        /// <summary>
        /// An async void handler has no caller that could observe an exception, so the whole body
        /// sits inside the try.
        /// </summary>
        private async void picSearch_Click(object sender, EventArgs e)
        {
            try
            {

                switch (Type)
                {

                    case EnCardType.Shop:
                        {
                            FrmMenuMain frm = new FrmMenuMain(ContextGuid, Access, true);

                            if (frm.ShowDialog(this.FindForm()) == System.Windows.Forms.DialogResult.OK)
                            {
                                _guid = frm.SelectedGuid;
                            }
                        }
                        break;
                    case EnCardType.Kala:
                        {
                            FrmProductMain frm = new FrmProductMain(ContextGuid, default(EnProductType), Access, null, null, "", "", false, true);
                            if (frm.ShowDialog(this.FindForm()) == System.Windows.Forms.DialogResult.OK)
                            {
                                _guid = frm.SelectedGuid;
                            }
                        }
                        break;
                    // For any other type, the action list changes only Type, and _guid keeps its
                    // previous value.
                    default:
                        {
                            frmActionList frm = new frmActionList(ContextGuid);
                            if (frm.ShowDialog(this.FindForm()) == System.Windows.Forms.DialogResult.OK)
                            {
                                
                                Type = frm.Current.Type;
                            }
                        }
                        break;

                }

                // This runs whether or not a dialog returned OK, so a cancelled pick still reloads
                // the title and raises the event with unchanged values.
                txtTitle.Text =await CardBusiness.GetTargetAsync(ContextGuid,Type,_guid);
                OnTargetChanged?.Invoke(_guid, Type);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }


        #endregion
    }
}
