using System;
using System.Drawing;
using System.Windows.Forms;
using FormCustom;
using FormCustom.CurrencyTextBox;
using PacketParser;
using PacketParser.Entities;

namespace TimeAttendanceUI.Forms.Club
{
    /// <summary>
    /// The club wizard's term page of a monthly contract (after FrmClubContractType): its start and end dates, written
    /// into the club as they change, as FrmClubContractDaily does; the next page is the account page FrmClubAccountInfo.
    /// </summary>
    public class FrmClubContractMonthly : FormExtention, IClubForms
    {
        protected readonly TimeAttendanceDAL.Dal.DALNENORClub.Club Club;
        protected readonly DateBoxFa TXTStartDate = new DateBoxFa();
        protected readonly DateBoxFa TxtEndDate = new DateBoxFa();
        private IClubForms _nextPage;

        public FrmClubContractMonthly(string contextGuid, TimeAttendanceDAL.Dal.DALNENORClub.Club club)
            : base(contextGuid, true, true)
        {
            Club = club;
            FormBorderStyle = FormBorderStyle.None;
            RightToLeft = RightToLeft.Yes;
            BackColor = Color.LightSteelBlue;
            ClientSize = new Size(582, 500);
            AddField("[تاریخ شروع قرارداد]:", TXTStartDate, 60);
            AddField("[تاریخ پایان قرارداد]:", TxtEndDate, 100);
        }

        /// <summary>Puts a labelled box on the page at the given height.</summary>
        protected void AddField(string label, Control box, int top)
        {
            var lbl = new DevComponents.DotNetBar.LabelX { Text = label, TextAlignment = StringAlignment.Far, BackColor = Color.Transparent };
            lbl.SetBounds(400, top, 160, 23);
            box.SetBounds(224, top, 170, 23);
            Controls.Add(lbl);
            Controls.Add(box);
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                statusStrip1.Visible = false;
                FillFrmFields();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>Shows the club's term; from then on each date typed is written back into the club.</summary>
        public virtual void FillFrmFields()
        {
            TXTStartDate.TextChanged -= Dates_TextChanged;
            TxtEndDate.TextChanged -= Dates_TextChanged;
            TXTStartDate.Text = Calendar.MiladiToCalture(Club.ContractStartDate);
            TxtEndDate.Text = Calendar.MiladiToCalture(Club.ContractEndDate);
            TXTStartDate.TextChanged += Dates_TextChanged;
            TxtEndDate.TextChanged += Dates_TextChanged;
        }

        private void Dates_TextChanged(object sender, EventArgs e)
        {
            try
            {
                Club.ContractStartDate = TXTStartDate.MiladiDate;
                Club.ContractEndDate = TxtEndDate.MiladiDate;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        public IClubForms NextPage() => _nextPage ??= new FrmClubAccountInfo(ContextGuid, Club);
    }

    /// <summary>The term page of an hourly contract: the dates and the contract's hours (Club.ContractHour).</summary>
    public class FrmClubContractHourly : FrmClubContractMonthly
    {
        private readonly NumericUpDown NumContractHour = new NumericUpDown { Maximum = 100000, DecimalPlaces = 0, RightToLeft = RightToLeft.No };

        public FrmClubContractHourly(string contextGuid, TimeAttendanceDAL.Dal.DALNENORClub.Club club) : base(contextGuid, club)
        {
            AddField("[تعداد ساعت قرارداد]:", NumContractHour, 140);
            NumContractHour.ValueChanged += (s, e) => Club.ContractHour = NumContractHour.Value;
        }

        public override void FillFrmFields()
        {
            base.FillFrmFields();
            NumContractHour.Value = Math.Min(NumContractHour.Maximum, Math.Max(0, Club.ContractHour));
        }
    }
}
