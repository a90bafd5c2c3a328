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
    /// and its new options, separated by commas; centred on the screen, as the pop-up sits in its corner.
    /// </summary>
    public class frmNewVersionDescription : CacheBaseForm
    {
        public frmNewVersionDescription(string contextGuid, List<SoftwarePackageModel> modelList) : base(contextGuid)
        {
            var grid = ListFormParts.NewGrid(false);
            grid.AddBoundColumn("Version", "نسخه");
            grid.AddBoundColumn("DateSh", "تاریخ انتشار");
            grid.AddBoundColumn("Options", "امکانات جدید");
            grid.Columns["Options"].FillWeight = 300;
            grid.DataSource = (modelList ?? new List<SoftwarePackageModel>())
                .Select(q => new { q.Version, q.DateSh, Options = string.Join("، ", q.Options ?? new List<string>()) }).ToList();
            Controls.Add(grid);
            ListFormParts.SetLook(this, "امکانات نسخه جدید", 700, 450, false);
            StartPosition = FormStartPosition.CenterScreen;
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape) Close();
            };
        }
    }
}
