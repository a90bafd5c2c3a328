/*
 * A report filter dialog that shows a date-range control and a person-selection control only when
 * the report's parameter list names them, then copies their values into the report and asks it to
 * display. Each constructor starts LoadDataAsync under a Waiter. That method fetches the report by
 * id when only an id was given, then ReDesignAsync stacks the visible controls top to bottom and
 * sizes the form. Resizing either control, and every key press, reruns that layout. Closing the
 * form disposes it, which cancels a pending load through _loadDataToken.
 */
using FormCustom;
using FormCustom.Forms;
using FormCustom.Waiting;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.Reports;

namespace TimeAttendanceUI.ReportProducer
{
    public partial class FrmFilter : BaseForm
    {

        /// <summary>
        /// The report being filtered, either passed in or fetched in LoadDataAsync; while it is
        /// null, ReDesignAsync leaves both controls hidden.
        /// </summary>
        private RPTGen _RPT;
        /// <summary>
        /// Passed to ShowAsync: false when a report object was given, true when only an id was
        /// given.
        /// </summary>
        private bool _Show;
        private CancellationTokenSource _loadDataToken;
        private CancellationTokenSource _searchToken;
        private string _searchString = "";
        private bool _isDisposed = false;
        private int _reportId;
        private readonly Font _font;

        /// <summary>
        /// Reports true as soon as the custom Dispose has started, even before the base form
        /// finishes disposing.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        private void FrmFilter_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose(true);
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // FormClosed already calls Dispose(true), so later calls must return here instead
                // of cancelling and disposing twice.
                if (_isDisposed)
                    return;

                _isDisposed = true;
                // Cancelling before disposing lets an awaiting load end through its
                // OperationCanceledException catch rather than running on.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public FrmFilter(string contextGuid, RPTGen rpt, Font font) : base(contextGuid)
        {
            try
            {
                _font = font;
                InitializeComponent();
                ucPerson1.SetContextGuid(contextGuid);
                ucPerson1.VisTab();

                _RPT = rpt;
                _Show = false;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var cancelToken = _loadDataToken.Token;

                new Waiter("بارگذاری داده", this, this.LoadDataAsync(cancelToken));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Leaves _RPT null, so LoadDataAsync loads the report with this id.
        /// </summary>
        public FrmFilter(string contextGuid, int ID , Font font) : base(contextGuid)
        {
            try
            {
                _font = font;
                InitializeComponent();
                ucPerson1.SetContextGuid(contextGuid);
                ucPerson1.VisTab();
                _reportId = ID;

                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var cancelToken = _loadDataToken.Token;

                new Waiter("بارگذاری داده", this, this.LoadDataAsync(cancelToken));
                _Show = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // An id of zero or less fetches nothing, so the filter stays empty with both
                // controls hidden.
                if (_RPT == null && _reportId > 0)
                {
                    _RPT = await RPTGen.GetAsync(this.ContextGuid,_reportId, token);
                }
                await ReDesignAsync();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private async Task ReDesignAsync()
        {
            try
            {
                // Both start hidden so that only controls named by a report parameter reappear.
                ucDate1.Visible = false;
                ucPerson1.Visible = false;

                // With both parameters: the date control goes at 10 and top becomes 10+178+10=198,
                // then the person control goes at 198 and top becomes 198+430+10=638.
                int pading = 10, top = 10;



                if (_RPT == null) return;

                List<RPTGenDet> lst = await _RPT.GetLstRPTGenDetAsync();
                foreach (RPTGenDet item in lst)
                {
                    // Controls are matched by their Name ("ucDate1", "ucPerson1") against
                    // ParameterName; a repeated name moves the same control lower again.
                    if (ucDate1.Name == item.ParameterName)
                    {
                        ucDate1.Visible = true;
                        ucDate1.Top = top;
                        top += ucDate1.Height + pading;
                    }

                    if (ucPerson1.Name == item.ParameterName)
                    {
                        ucPerson1.Visible = true;
                        ucPerson1.CheckKoli();
                        ucPerson1.Top = top;
                        top += ucPerson1.Height + pading;
                    }
                }



                this.panelEx1.Height = this.panelEx1.Height;

                // Continuing the example, 638+59+50=747; the form's designer MaximumSize height of
                // 800 caps larger values.
                top += (BtnDesign.Height + (5 * pading));
                this.Height = top;

            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }

        public RPTGen RPT => _RPT;
        /// <summary>
        /// Only visible controls are copied, so fields for parameters the report lacks keep their
        /// existing values.
        /// </summary>
        private async void BtnDesign_Click(object sender, EventArgs e)
        {
            try
            {
                this.panelEx1.Focus();
                if (ucDate1.Visible)
                {
                    _RPT.DateM1 = ucDate1.DateM1;
                    _RPT.DateM2 = ucDate1.DateM2;
                }

                if (ucPerson1.Visible)
                {
                    _RPT.KhedmatID = ucPerson1.IdPerKhedmatPlace;
                    _RPT.ListID = ucPerson1.LstSelected;
                    _RPT.personID = ucPerson1.IdPerson;
                    _RPT.GroupID = ucPerson1.IdGroup;
                }



                await _RPT.ShowAsync(_Show);
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }
        }
        /// <summary>
        /// A change in either control's size reruns the full layout, so the controls below it and
        /// the form height follow.
        /// </summary>
        private async void ucDate1_Resize(object sender, EventArgs e)
        {
            await ReDesignAsync();
        }
        private async void ucPerson1_Resize(object sender, EventArgs e)
        {
            await ReDesignAsync();
        }

        /// <summary>
        /// KeyPreview lets the form see keys first; every key is offered to the date control's
        /// month navigation before the layout is redone, and Escape then closes with Cancel.
        /// </summary>
        private async void FRMFilter_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode >= Keys.F1 & e.KeyCode <= Keys.F12)
                {
                    e.Handled = true; // Stop them having any effect
                    e.SuppressKeyPress = true;
                }
                ucDate1.GotoMonth(e);

                await ReDesignAsync();

                if (e.KeyCode == Keys.Escape)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
            }

        }
    }
}
