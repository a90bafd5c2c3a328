/*
 * Builds a read-only summary of one club membership contract in a single label, filled when the
 * form loads. The text always has the contract kind and its start and end dates in the local
 * calendar; hourly contracts add the hours and daily contracts add the chosen weekdays. NextPage
 * returns null, so the wizard ends on this page.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FormCustom;
using PacketParser;
using TimeAttendanceDAL.Enums;

namespace TimeAttendanceUI.Forms.Club
{
    /// <summary>
    /// The club wizard's last page (after the term pages): the membership contract as the pages set it, its kind,
    /// term, hours and days; it has no next page.
    /// </summary>
    public class FrmClubAccountInfo : FormExtention, IClubForms
    {
        private readonly TimeAttendanceDAL.Dal.DALNENORClub.Club _club;
        internal readonly Label LblInfo = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.TopRight, Padding = new Padding(20) };
        /// <summary>
        /// Each name's index is matched to the same index in ContractDays, so both must keep the
        /// same weekday order.
        /// </summary>
        private static readonly string[] DayNames = { "شنبه", "یکشنبه", "دوشنبه", "سه شنبه", "چهارشنبه", "پنجشنبه", "جمعه" };

        public FrmClubAccountInfo(string contextGuid, TimeAttendanceDAL.Dal.DALNENORClub.Club club)
            : base(contextGuid, true, true)
        {
            _club = club;
            FormBorderStyle = FormBorderStyle.None;
            RightToLeft = RightToLeft.Yes;
            BackColor = Color.LightSteelBlue;
            ClientSize = new Size(582, 500);
            Controls.Add(LblInfo);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            statusStrip1.Visible = false;
            FillFrmFields();
        }

        public void FillFrmFields()
        {
            // Any contract type other than Daily or Hourly falls to the default arm and is shown
            // as monthly.
            var kind = _club.ContractType switch
            {
                EnumsHoghogh.EnumkarkardSt.Daily => "روزهای خاص",
                EnumsHoghogh.EnumkarkardSt.Hourly => "ساعتی",
                _ => "ماهیانه"
            };
            LblInfo.Text = $"نوع قرارداد: {kind}\r\nاز تاریخ: {Calendar.MiladiToCalture(_club.ContractStartDate)}" +
                           $"\r\nتا تاریخ: {Calendar.MiladiToCalture(_club.ContractEndDate)}";
            if (_club.ContractType == EnumsHoghogh.EnumkarkardSt.Hourly)
                LblInfo.Text += $"\r\nساعت: {_club.ContractHour:N0}";
            if (_club.ContractType == EnumsHoghogh.EnumkarkardSt.Daily)
                LblInfo.Text += "\r\nروزها: " + string.Join("، ", DayNames.Where((d, i) => _club.ContractDays[i]));
        }

        /// <summary>
        /// Returning null tells the wizard there is no further page.
        /// </summary>
        public IClubForms NextPage() => null;
    }
}
