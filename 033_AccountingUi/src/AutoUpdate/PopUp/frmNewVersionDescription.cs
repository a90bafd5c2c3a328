using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.UC;
using FormCustom.Cache;
using PacketParser.Entities;

namespace AccountingUi.AutoUpdate.PopUp
{
    /// <summary>
    /// What the new versions bring (the new-version pop-up's options button): each version with its release date
    /// and its list of new options, one option a line.
    /// </summary>
    public class frmNewVersionDescription : CacheBaseForm
    {
        public frmNewVersionDescription(string contextGuid, List<SoftwarePackageModel> modelList) : base(contextGuid)
        {
            var grid = ListFormParts.NewGrid(false);
            grid.AddBoundColumn("Version", "نسخه");
            grid.AddBoundColumn("DateSh", "تاریخ انتشار");
            grid.AddBoundColumn("Options", "امکانات جدید");
            grid.Columns["Options"].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            grid.Columns["Options"].FillWeight = 300;
            grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            grid.DataSource = (modelList ?? new List<SoftwarePackageModel>())
                .Select(q => new { q.Version, q.DateSh, Options = string.Join("\r\n", q.Options ?? new List<string>()) }).ToList();
            Controls.Add(grid);
            ListFormParts.SetLook(this, "امکانات نسخه جدید", 700, 450);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape) Close();
            };
        }
    }
}
