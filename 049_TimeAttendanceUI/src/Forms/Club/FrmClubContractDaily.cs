/*
 * Edits a club's contract start and end dates and the weekdays it covers. The controls are loaded
 * from the shared club object on load, and every later edit is written straight back into that
 * object. The same club object is passed to the next page, which is created once and then reused.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using PacketParser;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORClub;
using FormCustom;

namespace TimeAttendanceUI.Forms.Club
{
    public partial class FrmClubContractDaily : FormExtention, IClubForms
    {
        /// <summary>
        /// Shared with the page that NextPage creates, so edits made here are visible there without
        /// a separate save step.
        /// </summary>
        private readonly TimeAttendanceDAL.Dal.DALNENORClub.Club _club;
        /// <summary>
        /// Created on the first NextPage call and reused after that.
        /// </summary>
        private IClubForms _nextPage;
        #region ctor

        public FrmClubContractDaily(string contextGuid, TimeAttendanceDAL.Dal.DALNENORClub.Club club)
            : base(contextGuid, true, true)
        {
            try
            {
                InitializeComponent();
                _club = club;


            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        #endregion


        #region Functions
        /// <summary>
        /// Exceptions here, as in the other handlers, are logged and swallowed, so the form still
        /// opens if filling fails.
        /// </summary>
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



        public void FillFrmFields()
        {
            try
            {
                // Setting Text raises the date box's TextChanged handler, which writes that box's
                // MiladiDate back into the club.
                TXTStartDate.Text = Calendar.MiladiToCalture(_club.ContractStartDate);
                TxtEndDate.Text = Calendar.MiladiToCalture(_club.ContractEndDate);

                // The day handler copies all seven boxes at once. If it stayed attached, setting
                // ChkSat would overwrite ContractDays[1] through [6] with the other boxes' values
                // from before loading, so the days would be lost before they were read.
                EnableChkEvents(false);
                // Index 0 is Saturday and index 6 is Friday. ChkDays_CheckedChanged must use the
                // same mapping.
                ChkSat.Checked = _club.ContractDays[0];
                ChkSun.Checked = _club.ContractDays[1];
                ChkMon.Checked = _club.ContractDays[2];
                ChkTue.Checked = _club.ContractDays[3];
                ChkWed.Checked = _club.ContractDays[4];
                ChkThu.Checked = _club.ContractDays[5];
                ChkFri.Checked = _club.ContractDays[6];
                EnableChkEvents(true);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// The designer already attaches the handler once, so calls must come in pairs: false
        /// first, then true. Otherwise each box ends up with no handler or with two.
        /// </summary>
        private void EnableChkEvents(bool enable)
        {
            try
            {
                if (enable)
                {
                    ChkSat.CheckedChanged += ChkDays_CheckedChanged;
                    ChkSun.CheckedChanged += ChkDays_CheckedChanged;
                    ChkMon.CheckedChanged += ChkDays_CheckedChanged;
                    ChkTue.CheckedChanged += ChkDays_CheckedChanged;
                    ChkWed.CheckedChanged += ChkDays_CheckedChanged;
                    ChkThu.CheckedChanged += ChkDays_CheckedChanged;
                    ChkFri.CheckedChanged += ChkDays_CheckedChanged;
                }
                else
                {
                    ChkSat.CheckedChanged -= ChkDays_CheckedChanged;
                    ChkSun.CheckedChanged -= ChkDays_CheckedChanged;
                    ChkMon.CheckedChanged -= ChkDays_CheckedChanged;
                    ChkTue.CheckedChanged -= ChkDays_CheckedChanged;
                    ChkWed.CheckedChanged -= ChkDays_CheckedChanged;
                    ChkThu.CheckedChanged -= ChkDays_CheckedChanged;
                    ChkFri.CheckedChanged -= ChkDays_CheckedChanged;
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }

        }

        /// <summary>
        /// Returns the same page on every call. If building the page throws, the error is logged
        /// and null is returned, and the next call tries again.
        /// </summary>
        public IClubForms NextPage()
        {
            try
            {
                return _nextPage ?? (_nextPage = new FrmClubAccountInfo(ContextGuid, _club));
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }

            return null;
        }
        #endregion


        /// <summary>
        /// Rewrites all seven days from the boxes, whichever box changed, so ContractDays always
        /// matches the whole set of boxes.
        /// </summary>
        private void ChkDays_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                _club.ContractDays[0] = ChkSat.Checked;
                _club.ContractDays[1] = ChkSun.Checked;
                _club.ContractDays[2] = ChkMon.Checked;
                _club.ContractDays[3] = ChkTue.Checked;
                _club.ContractDays[4] = ChkWed.Checked;
                _club.ContractDays[5] = ChkThu.Checked;
                _club.ContractDays[6] = ChkFri.Checked;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        private void TXTStartDate_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Stores the box's Gregorian value, not its displayed text.
                _club.ContractStartDate = TXTStartDate.MiladiDate;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }

        }

        private void TxtEndDate_TextChanged(object sender, EventArgs e)
        {
            try
            {
                _club.ContractEndDate = TxtEndDate.MiladiDate;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }

        }
    }
}
