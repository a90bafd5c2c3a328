/*
 * Provides a collapsible filter pane for choosing a source and entering an optional reference id.
 * InitAsync fetches the sources for a document type, or uses a fixed list, waits for the control's
 * own handle and binds the list on the UI thread. Selection changes update Current and the pane
 * title, while Source and HostRefrenceId expose the choices. Expanding or collapsing resizes the
 * control to 121 or 30 pixels and raises OnExpandChanged.
 */
using AccountingDal.Settings;
using EntityCache.Business;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Report.UC.NewUserControls
{
    public partial class UcSourceNew : UserControl
    {
        private bool _enable = true;

        public UcSourceNew()
        {
            try
            {
                InitializeComponent();
                ControlUtilities.Transelate(this);
                UcPane1.OnExpandEvent += UcPane1_OnCollapse;
                UcPane1.OnCollapseEvent += UcPane1_OnCollapse;
                UcPane1.ExpandeHeight = 121;
                Enable = Enable;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Holds the context passed to the latest InitAsync call.
        /// </summary>
        public string ContextGuid { get; private set; }
        public ENSource Source => Current?.Source ?? ENSource.None;
        public SourceForDisplay Current { get; private set; }
        public bool Enable
        {
            get => _enable;

            set
            {
                // The assigned value is not read; the flag mirrors UcPane1.Expand, and a collapsed
                // pane shows the string passed through GetTranslate.
                _enable = UcPane1.Expand;
                if (_enable)
                {
                    UcPane1.Title2 = Current?.SourceString ?? "";
                }
                else
                {
                    UcPane1.Title2 = "غیر فعال".GetTranslate();
                }
            }
        }

        public string HostRefrenceId
        {
            get
            {
                // Text is returned trimmed only while Enable and Visible are true; otherwise the
                // result is an empty string.
                if (Enable && Visible && !string.IsNullOrEmpty(txtHostRefrenceId.Text))
                    return txtHostRefrenceId.Text.Trim();

                return "";
            }
            set => txtHostRefrenceId.Text = value;
        }

        public async Task InitAsync(string contextGuid, Document type, CancellationToken token = default)
        {
            try
            {
                ContextGuid = contextGuid;
                // Reception and Payment query their own business classes, and the listed
                // order-like document types share OrderBusiness. Any other type falls back to five
                // fixed sources, starting with None.
                var sourcList = type switch
                {
                    Document.Reception => await ReceptionBusiness.GetAllExistingSourceAsync(contextGuid, token, ""),
                    Document.Payment => await PardakhtBusiness.GetAllExistingSourceAsync(contextGuid, token, ""),
                    Document.PreFactor or Document.Factor or Document.FactorBackFromCustomer or
                   Document.FactorBackToKala or Document.OtherLogKala or Document.FactorFromKalaOwner or
                       Document.Buy or Document.FactorBuyBack or Document.factorBorrowFromCustomer => await OrderBusiness.GetAllExistingSourceAsync(contextGuid, token, ""),
                    _ => new System.Collections.Generic.List<SourceForDisplay>
                    {
                    new SourceForDisplay(ENSource.None),
                    new SourceForDisplay(ENSource.Mali),
                    new SourceForDisplay(ENSource.refahCounter),
                    new SourceForDisplay(ENSource.Tolid),
                    new SourceForDisplay(ENSource.Shoping),
                    },
                };
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // Polls the control's own handle every 100 ms, since BeginInvoke needs one.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                BeginInvoke(new Action(() =>
                {
                    // Checked again on the UI thread, as disposal or cancellation may come after
                    // the delegate is queued.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        // Bound in the fetched order, without sorting; a null list leaves
                        // DataSource null.
                        SourceBindingSource.DataSource = sourcList?.ToSortableBindingList(token);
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
                // 121 matches ExpandeHeight and shows panel5, which spans y 36 to 112; collapsed,
                // 30 keeps only the top strip.
                if (UcPane1.Expand)
                    Height = 121;
                else Height = 30;
                OnExpandChanged?.Invoke();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Tracks the source selection: Current becomes the selected item, and Title2 shows its
        /// SourceString or an empty string.
        /// </summary>
        private void CashierBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                Current = (SourceForDisplay)SourceBindingSource.Current;
                UcPane1.Title2 = Current?.SourceString ?? "";
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Enter and Leave swap the reference box's background between two colours from application
        /// settings to mark focus.
        /// </summary>
        private void txtTimeBetween_Enter(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
        }

        private void txtTimeBetween_Leave(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }
    }
}
