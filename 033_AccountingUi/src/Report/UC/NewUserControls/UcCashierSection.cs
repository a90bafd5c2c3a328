/*
 * Provides a collapsible filter pane in which the user picks one log section from a drop-down.
 * InitAsync builds the section list for a given source, waits until the hosting form has a window
 * handle, then binds the list on the UI thread and can preselect a section. The binding source's
 * CurrentChanged handler keeps Current and the pane's second title in step with the selection, and
 * Section exposes the chosen value. Expanding or collapsing the inner pane re-runs the Enable
 * setter, resizes the control to 91 or 30 pixels and raises OnExpandChanged.
 */
using AccountingDal.Settings;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Report.UC.NewUserControls
{
    public partial class UcCashierSection : UserControl
    {
        private bool _enable = true;

        public UcCashierSection()
        {
            try
            {
                InitializeComponent();
                ControlUtilities.Transelate(this);
                // Expand and collapse share one handler, which reads UcPane1.Expand to tell which
                // happened.
                UcPane1.OnExpandEvent += UcPane1_OnCollapse;
                UcPane1.OnCollapseEvent += UcPane1_OnCollapse;
                // Matches the 91 pixels UcPane1_OnCollapse gives the expanded control; the
                // designer leaves it 0.
                UcPane1.ExpandeHeight = 91;
                // Self-assignment runs the setter so the flag and Title2 follow the pane's initial
                // expand state.
                Enable = Enable;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Falls back to EnLog.None while nothing is selected, for example before InitAsync has
        /// bound any items.
        /// </summary>
        public EnLog Section => Current?.Section ?? EnLog.None;
        public LogSectionForDisplay Current { get; private set; }
        public bool Enable
        {
            get => _enable;

            set
            {
                // The assigned value is not read: the flag mirrors UcPane1.Expand, and the title
                // shows the selected section's text or the string passed through GetTranslate.
                _enable = UcPane1.Expand;
                if (_enable)
                {
                    UcPane1.Title2 = Current?.SectionForDisplay ?? "";
                }
                else
                {
                    UcPane1.Title2 = "غیر فعال".GetTranslate();
                }
            }
        }

        /// <summary>
        /// The list is built in the caller's context, but binding is queued to the UI thread
        /// through BeginInvoke.
        /// </summary>
        public async Task InitAsync(string contextGuid, EnLog section, ENSource source, CancellationToken token = default)
        {
            try
            {
                var sectionsList = new System.Collections.Generic.List<LogSectionForDisplay>();
                // refahCounter gets its own set of sections; every other source, None included,
                // gets the general set.
                if (source == ENSource.refahCounter)
                {
                    sectionsList = new System.Collections.Generic.List<LogSectionForDisplay>
                    {
                        new LogSectionForDisplay(EnLog.None),
                        new LogSectionForDisplay(EnLog.Refah_ReceiveBalance),
                        new LogSectionForDisplay(EnLog.Refah_SendToBank),
                        new LogSectionForDisplay(EnLog.Refah_SendToAneer),
                        new LogSectionForDisplay(EnLog.Refah_SendToMadiriat),
                        new LogSectionForDisplay(EnLog.Refah_SendToMaskan),
                        new LogSectionForDisplay(EnLog.Refah_SendToSakht),
                        new LogSectionForDisplay(EnLog.Indebtedness),
                        new LogSectionForDisplay(EnLog.Refah_PaidBadkarInner),
                        new LogSectionForDisplay(EnLog.Refah_PaidBadkarOuter),
                        new LogSectionForDisplay(EnLog.Refah_PaidNazeran),
                        new LogSectionForDisplay(EnLog.Refah_PaidSabtamlak),
                        new LogSectionForDisplay(EnLog.Refah_RecActiveBadkar)
                    };
                }
                else
                {
                    sectionsList = new System.Collections.Generic.List<LogSectionForDisplay>
                    {
                        new LogSectionForDisplay(EnLog.None),
                        new LogSectionForDisplay(EnLog.Reception),
                        new LogSectionForDisplay(EnLog.Payment),
                        new LogSectionForDisplay(EnLog.PreFactor),
                        new LogSectionForDisplay(EnLog.Factor),
                        new LogSectionForDisplay(EnLog.FactorBackFromCustomer),
                        new LogSectionForDisplay(EnLog.FactorBackToKala),
                        new LogSectionForDisplay(EnLog.OtherLogKala),
                        new LogSectionForDisplay(EnLog.factorBorrowFromCustomer),
                        new LogSectionForDisplay(EnLog.FactorFromKalaOwner),
                        new LogSectionForDisplay(EnLog.Buy),
                        new LogSectionForDisplay(EnLog.FactorBuyBack),
                        new LogSectionForDisplay(EnLog.Cash),
                        new LogSectionForDisplay(EnLog.Check),
                        new LogSectionForDisplay(EnLog.CashDesk),
                        new LogSectionForDisplay(EnLog.Cheque),
                        new LogSectionForDisplay(EnLog.POS),
                        new LogSectionForDisplay(EnLog.OnlinePay),
                        new LogSectionForDisplay(EnLog.BankTransfer),
                        new LogSectionForDisplay(EnLog.Indebtedness),
                        new LogSectionForDisplay(EnLog.chequeCredit),
                        new LogSectionForDisplay(EnLog.bardasht_read),
                        new LogSectionForDisplay(EnLog.bardasht_write),
                        new LogSectionForDisplay(EnLog.bardasht_article)
                    };
                }
                // Cancellation and disposal are checked before the wait, after each poll, after
                // the loop and inside the queued delegate, because either can happen while a step
                // is pending.
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                // BeginInvoke needs a window handle, so this polls every 100 ms until the form
                // hosting the control has created its handle.
                while (!FindForm().IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                BeginInvoke(new Action(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                    try
                    {
                        // Items go through Distinct, are ordered by SectionForDisplay and are
                        // wrapped as a sortable binding list.
                        SectionBindingSource.DataSource = sectionsList?
                        .Distinct()?.OrderBy(q => q.SectionForDisplay)?.ToSortableBindingList(token);
                        // Selection goes through ValueMember Section, so the item whose Section
                        // equals the argument becomes current; with EnLog.None the binding's own
                        // position is kept.
                        if (section != EnLog.None)
                            cmbSection.SelectedValue = section;
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex, "");
                    }
                    return;
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        public event Action OnExpandChanged;
        public void UcPane1_OnCollapse()
        {
            try
            {
                Enable = Enable;
                // Collapsed, 30 pixels keep only the top strip; expanded, 91 pixels also show
                // panel5, which spans y 36 to 82.
                if (UcPane1.Expand)
                    Height = 91;
                else Height = 30;
                OnExpandChanged?.Invoke();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Stores the selected item as Current and shows its text as Title2; a null Current gives
        /// an empty title.
        /// </summary>
        private void CashierBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                Current = (LogSectionForDisplay)SectionBindingSource.Current;
                UcPane1.Title2 = Current?.SectionForDisplay ?? "";
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }
    }
}
