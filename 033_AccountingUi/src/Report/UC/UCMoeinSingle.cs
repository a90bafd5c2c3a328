/*
 * Offers one ledger account in an editable, autocompleting combo next to an enable checkbox.
 * Setting a non-empty ContextGuid starts a background load that fills the combo when the account
 * list arrives; MoeinGuid may be set before then, since the wanted value is kept and reselected
 * once the list is bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using Serilog;

namespace AccountingUi.Report.UC
{
    /// <summary>
    /// One moein chosen for a report filter (معین): the moeins by code and name, filled once the context is set.
    /// MoeinGuid is the chosen one (Guid.Empty: none, or the box disabled).
    /// </summary>
    public class UCMoeinSingle : UserControl, PacketParser.Entities.Interfaces.IHasContext
    {
        private readonly ComboBox CMBMoein;
        private readonly CheckBox CHEnable;
        private string _contextGuid;
        private Guid _moeinGuid;

        public UCMoeinSingle()
        {
            CHEnable = new CheckBox { Text = PacketParser.Utilities.GetTranslate("معین"), Dock = DockStyle.Right, Width = 90, Checked = true };
            CMBMoein = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDown, AutoCompleteMode = AutoCompleteMode.SuggestAppend, AutoCompleteSource = AutoCompleteSource.ListItems };
            // Unticking only disables the combo; MoeinGuid reads Enable and returns Guid.Empty
            // while it is off.
            CHEnable.CheckedChanged += (s, e) => CMBMoein.Enabled = CHEnable.Checked;
            Controls.Add(CMBMoein);
            Controls.Add(CHEnable);
            Height = 30;
        }

        public string ContextGuid
        {
            get => _contextGuid;
            set
            {
                _contextGuid = value;
                // Each non-empty set starts a new load without waiting for it; an empty or null
                // context leaves the combo as it is.
                if (!string.IsNullOrEmpty(value))
                    _ = LoadAsync();
            }
        }

        public bool Enable
        {
            get => CHEnable.Checked;
            set => CHEnable.Checked = value;
        }

        public Guid MoeinGuid
        {
            // While enabled but before the list is bound, SelectedValue is not a Guid, so the
            // value last set is returned.
            get => Enable && CMBMoein.SelectedValue is Guid guid ? guid : Enable ? _moeinGuid : Guid.Empty;
            set
            {
                _moeinGuid = value;
                if (CMBMoein.DataSource != null)
                    CMBMoein.SelectedValue = value;
            }
        }

        private async Task LoadAsync()
        {
            try
            {
                // A null result becomes an empty list; items are ordered by Code and shown as
                // their code-and-name text.
                var list = (await MoeinBusiness.GetAllAsync(ContextGuid))?.OrderBy(q => q.Code)
                    .Select(q => new KeyValuePair<Guid, string>(q.Guid, q.CodeAndName)).ToList() ?? new List<KeyValuePair<Guid, string>>();
                // The control can be closed while the query runs, and binding then would touch
                // disposed controls.
                if (IsDisposed)
                    return;
                void Bind()
                {
                    CMBMoein.DisplayMember = "Value";
                    CMBMoein.ValueMember = "Key";
                    CMBMoein.DataSource = list;
                    if (_moeinGuid != Guid.Empty)
                        CMBMoein.SelectedValue = _moeinGuid;
                }
                // The await may resume off the UI thread, so binding is posted to the control's
                // thread once it has a handle.
                if (IsHandleCreated && InvokeRequired)
                    BeginInvoke((Action)Bind);
                else
                    Bind();
            }
            catch (Exception ex)
            {
                // A failure is logged and the combo stays as it was.
                Log.Error(ex, "");
            }
        }
    }
}
