using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Issabel;
using ScaleUi_CSharp.Entities;
using Serilog;

namespace AccountingUi.Cashier;

/// <summary>
/// The "other settings" section. The scales the cashier's sales may read weights from: the scale service's
/// list and a "none" entry (Id 0), shown in cbSelectScale; the chosen one is Current, which the save stores
/// in the cashier's settings. The cashier's numbers (Settings.NumberList): add the number typed in nuNumber
/// once, remove the selected one (the Delete key acts while this section shows).
/// </summary>
public partial class frmCashierNew
{
    private async Task LoadScalesAsync()
    {
        try
        {
            var ret = scaleInfoService == null ? null : await scaleInfoService.GetAllAsync();
            _scales = ret?.value?.ToList() ?? new List<ScaleInfo>();
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            _scales = new List<ScaleInfo>();
        }
        _scales.Add(new ScaleInfo { Name = PacketParser.Utilities.GetTranslate("<عدم انتخاب>") });
    }

    private void cbSelectScale_SelectedIndexChanged(object sender, EventArgs e)
        => Current = cbSelectScale.SelectedItem as ScaleInfo;

    private void btnAddNumber_OnClick(object sender, EventArgs e)
    {
        var number = (int)nuNumber.Value;
        var list = _cashier.Settings.NumberList ??= new List<SolvereneNumber>();
        if (number <= 0 || list.Any(q => q.Number == number)) return;
        list.Add(new SolvereneNumber { Number = number });
        bindListNumber.DataSource = list.ToList();
    }

    private void btnDeleteNumber_OnClick(object sender, EventArgs e)
    {
        if (!pnlSelectScale.Visible || bindListNumber.Current is not SolvereneNumber selected) return;
        _cashier.Settings.NumberList?.Remove(selected);
        bindListNumber.DataSource = _cashier.Settings.NumberList?.ToList();
    }
}
