using System.Drawing;
using System.Windows.Forms;
using FormCustom.Cache;
using TimeAttendanceDAL.Dal.User;

namespace TimeAttendanceUI.Forms.User
{
    /// <summary>
    /// One entry of the users' log, read only: who, when, what was done, and the data before and after. Opened from
    /// the log list with the entry read again by id and the list's font. Written from that call and LogUsers.
    /// </summary>
    public class FrmLogUser : CacheBaseForm
    {
        public FrmLogUser(string contextGuid, LogUsers row, Font font) : base(contextGuid)
        {
            Text = "جزئیات رویداد کاربر";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(600, 420);
            if (font != null) Font = font;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 7 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            void Add(string caption, string value, bool multiline = false)
            {
                table.RowStyles.Add(multiline ? new RowStyle(SizeType.Percent, 33) : new RowStyle(SizeType.AutoSize));
                table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Right });
                table.Controls.Add(new TextBox { Text = value, ReadOnly = true, Multiline = multiline, ScrollBars = multiline ? ScrollBars.Vertical : ScrollBars.None, Dock = DockStyle.Fill });
            }
            Add("کاربر:", row?.UserName);
            Add("تاریخ:", row == null ? "" : row.DateM.ToString("yyyy/MM/dd HH:mm:ss"));
            Add("عملیات:", row?.ActionTypeName);
            Add("مرجع:", row?.Refrence);
            Add("شرح:", row?.Description, true);
            Add("قبل:", row?.LogDataOld, true);
            Add("بعد:", row?.LogDataNew, true);
            Controls.Add(table);
            KeyPreview = true;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }
    }
}
