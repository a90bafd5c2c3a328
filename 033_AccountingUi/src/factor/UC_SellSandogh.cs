/*
 * Shows a fill-docked drop-down list of cash boxes and reports the user's pick to the host form.
 * LoadDataAsync needs ContextGuid set first; it rebinds the list and preselects the box whose Guid
 * equals the given fare tafsil. The _loading flag keeps those programmatic selection changes from
 * raising OnFareChanged.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business.Accounting;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.factor
{
    /// <summary>
    /// Picks the cash box (sandogh) that the invoice's fare is paid from: the list holds the cash
    /// boxes, LoadDataAsync selects the order's fare tafsil, and a choice of the user raises
    /// OnFareChanged with the cash box's moein and tafsil.
    /// </summary>
    public class UC_SellSandogh : UserControl, IHasContext
    {
        public delegate void OnFareChangedDelegate(Guid fareMoeinGuid, Guid fareTafsilGuid);

        public event OnFareChangedDelegate OnFareChanged;

        private readonly ComboBox cmbSandogh;
        /// <summary>
        /// True only while LoadDataAsync runs, so selection changes caused by rebinding or
        /// preselecting are ignored by the handler.
        /// </summary>
        private bool _loading;

        public UC_SellSandogh()
        {
            cmbSandogh = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            cmbSandogh.DisplayMember = nameof(SandoghBusiness.Name);
            cmbSandogh.SelectedIndexChanged += CmbSandogh_SelectedIndexChanged;
            Controls.Add(cmbSandogh);
            Height = cmbSandogh.Height;
            Width = 200;
        }

        public string ContextGuid { get; set; }

        public IMenuAccess Access { get; set; }

        public async Task LoadDataAsync(Guid? fareMoeinGuid, Guid? fareTafsilGuid)
        {
            try
            {
                _loading = true;
                var list = (await SandoghBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting))?.ToList();
                cmbSandogh.DataSource = list;
                // A null fareTafsilGuid is compared as Guid.Empty. A tafsil that matches no cash
                // box leaves SelectedItem null.
                cmbSandogh.SelectedItem = list?.FirstOrDefault(p => p.Guid == (fareTafsilGuid ?? Guid.Empty));
                // Binding a DataSource selects the first item, so without a match the index is
                // cleared to -1 rather than leaving the first box chosen.
                if (cmbSandogh.SelectedItem == null) cmbSandogh.SelectedIndex = -1;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            finally
            {
                _loading = false;
            }
        }

        private void CmbSandogh_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the selection yields no SandoghBusiness, so no event is raised.
            if (_loading || cmbSandogh.SelectedItem is not SandoghBusiness sandogh) return;
            // The moein is always the fixed CLSMoein7 from the default coding; only the tafsil
            // follows the chosen cash box.
            OnFareChanged?.Invoke(ParentDefaults.MoeinCoding.CLSMoein7, sandogh.Guid);
        }
    }
}
