/*
 * Edits a tafsil group business object passed in by the caller, then either saves it or rolls it
 * back. The constructor copies that object into a snapshot and starts LoadDataAsync on the thread
 * pool, which collects the moein guids related to the group into lstMoeinguid. SaveDataAsync
 * validates the name and code range from the text boxes, writes them with the checked level flags
 * onto the object, and saves it together with lstMoeinguid. The delete buttons clear single moein
 * links on the live object, and Dispose maps the snapshot back over it whenever the dialog did not
 * end with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using EntityCache.Business.Core;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Hesab.Forms.TafsilGroup
{
    public partial class frmTafsilGroupNew : AccountingBaseForm
    {
        // فیلدها
        private TafsilGroupBusiness _currentObject;
        /// <summary>
        /// Copy of the caller's object taken in the constructor. Dispose maps it back onto
        /// _currentObject to undo edits; it stays null if the copy failed, and then nothing is
        /// undone.
        /// </summary>
        private TafsilGroupBusiness _originalObject;
        /// <summary>
        /// Cancellation sources for the two background tasks. Dispose cancels and disposes both,
        /// then sets them to null.
        /// </summary>
        private CancellationTokenSource _updateUiToken;
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Moein guids from the group's relations. The list starts empty and is replaced by
        /// LoadDataAsync, and also by SaveDataAsync for groups that are not Related. It becomes
        /// null if the relation query returns null, so the reads in UpdateUiAsync and in the
        /// Related branch of SaveDataAsync use ?.
        /// </summary>
        private List<Guid> lstMoeinguid = new List<Guid>();
        /// <summary>
        /// Set at the start of Dispose, before the base form is disposed. This makes the IsDisposed
        /// override report true to background tasks as soon as disposal begins.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Designer container for components, disposed in Dispose just before the base form.
        /// </summary>
        private IContainer components;
        internal TextBoxFa TXTMaxCode;
        private TextBox TXTName;
        internal TextBoxFa TXTMinCode;
        internal Label labelX5;
        internal Label labelX1;
        internal Label labelX3;
        private RadioButton rbRelatedTafsilLevel;
        private RadioButton rbFloatingTafsilLevel;
        private UcButtons btnMoeinSearch;
        internal Label label3;
        private TextBox txtRelatedMoeinName;
        private DevComponents.DotNetBar.PanelEx pnlFloatingTafsilGroup;
        internal DevComponents.DotNetBar.SuperTabControl TabControl1;
        internal DevComponents.DotNetBar.SuperTabControlPanel SuperTabControlPanel3;
        internal DevComponents.DotNetBar.PanelEx PanelEx3;
        internal TextBox txtMoein_VisitorSell1;
        internal Button btnMoein_VisitorBSell4_Delete;
        internal Button btnMoein_VisitorSell1_Delete;
        internal Button btnMoein_VisitorBSell3_Delete;
        internal Button btnMoein_VisitorBSell1_Delete;
        internal Label label2;
        internal Button btnMoein_VisitorBSell2_Delete;
        internal TextBox txtMoein_VisitorSell2;
        internal Button btnMoein_VisitorSell4_Delete;
        internal Label label12;
        internal Label label13;
        internal Label label14;
        internal TextBox txtMoein_VisitorBSell4;
        internal TextBox txtMoein_VisitorBSell2;
        internal Button btnMoein_VisitorSell3_Delete;
        internal TextBox txtMoein_VisitorBSell1;
        internal Label label15;
        internal Label label16;
        internal TextBox txtMoein_VisitorBSell3;
        internal Label label17;
        internal Button btnMoein_VisitorSell2_Delete;
        internal TextBox txtMoein_VisitorSell4;
        internal TextBox txtMoein_VisitorSell3;
        internal Label label18;
        internal DevComponents.DotNetBar.SuperTabItem ST3;
        internal DevComponents.DotNetBar.SuperTabControlPanel SuperTabControlPanel2;
        internal DevComponents.DotNetBar.PanelEx PanelEx2;
        internal TextBox TXTMoein_Sell;
        internal Button BTNMoein_AmaniDigaran_Delete;
        internal Button BTNMoein_Sell_Delete;
        internal Button BTNMoein_AmaniMa_Delete;
        internal Button BTNMoein_Pardakht_Delete;
        internal Label Label4;
        internal Button BTNMoein_Delete;
        internal Button BTNMoein_Reception_Delete;
        internal TextBox TXTMoein_Buy;
        internal Label label1;
        internal TextBox TXTMoein;
        internal Button BTNMoein_BackBuy_Delete;
        internal Label Label8;
        internal Label Label11;
        internal Label Label5;
        internal TextBox TXTMoein_AmaniDigaranNazdMa;
        internal TextBox TXTMoein_Reception;
        internal Button BTNMoein_BackSell_Delete;
        internal TextBox TXTMoein_Pardakht;
        internal Label Label10;
        internal Label Label9;
        internal TextBox TXTMoein_AmaniMaNazdDigaran;
        internal Label Label7;
        internal Button BTNMoein_Buy_Delete;
        internal TextBox TXTMoein_BBuy;
        internal TextBox TXTMoein_BSell;
        internal Label Label6;
        internal DevComponents.DotNetBar.SuperTabItem TP2;
        private UcButtons BTNMoein_Sell;
        private UcButtons BTNMoein_Buy;
        private UcButtons BTNMoein_BSell;
        private UcButtons BTNMoein_BBuy;
        private UcButtons BTNMoein_Pardakht;
        private UcButtons BTNMoein_Reception;
        private UcButtons BTNMoein_AmaniMaNazdDigaran;
        private UcButtons BTNMoein_AmaniDigaranNazdMa;
        private UcButtons BTNMoein;
        private UcButtons btnMoein_VisitorSell1;
        private UcButtons btnMoein_VisitorSell2;
        private UcButtons btnMoein_VisitorSell3;
        private UcButtons btnMoein_VisitorSell4;
        private UcButtons btnMoein_VisitorBSell1;
        private UcButtons btnMoein_VisitorBSell2;
        private UcButtons btnMoein_VisitorBSell3;
        private UcButtons btnMoein_VisitorBSell4;
        private UcButtons btn_sabt;
        private UcButtons btn_cancel;
        private UcGroupBox ucGroupBox1;
        internal Label label19;
        private UcCheckBox chbLevel2;
        private UcCheckBox chbLevel3;
        private UcCheckBox chbLevel4;
        private UcCheckBox chbLevel1;

        // خاصیت عمومی
        public new bool IsDisposed => base.IsDisposed || _isDisposed;

        #region promiort
        /// <summary>
        /// Runs on the thread pool, started from the constructor. Each lookup is awaited in turn
        /// with the same token: 17 moein lookups, then the relation query. A cancel or the
        /// 60-second timeout can therefore stop the chain at any awaited call. Any exception,
        /// cancellation included, is caught and logged, and lstMoeinguid keeps its previous value.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                Guid moeinGuid = await _currentObject.GetMoeinGuidAsync(token);
                var moein = await MoeinBusiness.GetAsync(ContextGuid, moeinGuid, token: token);
                var moeinSell = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinSellGuid, token: token);
                var moeinBuy = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBuyGuid, token: token);
                var moeinBackSell = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBackSellGuid, token: token);
                var moeinBackBuy = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBackBuyGuid, token: token);
                var moeinReception = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinReceptionGuid, token: token);
                var moeinPardakht = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinPardakhtGuid, token: token);
                var moeinAmaniKhoroj = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinAmaniMaNazdDigaranGuid, token: token);
                var moeinAmaniVorod = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinAmaniDigaranNazdMaGuid, token: token);

                var moeinV1Sell = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabSell1, token: token);
                var moeinV2Sell = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabSell2, token: token);
                var moeinV3Sell = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabSell3, token: token);
                var moeinV4Sell = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabSell4, token: token);

                var moeinV1BackSell = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell1, token: token);
                var moeinV2BackSell = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell2, token: token);
                var moeinV3BackSell = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell3, token: token);
                var moeinV4BackSell = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell4, token: token);

                // The relations are queried with a null first filter and this group's guid. Their
                // moein guids replace lstMoeinguid, which SaveDataAsync and UpdateUiAsync read
                // later.
                var lstMoeinTafsilRelation = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, null, _currentObject.Guid, token: token);
                lstMoeinguid = lstMoeinTafsilRelation?.Select(q => q.MoeinGuid).ToList();
                // بررسی دوباره قبل از BeginInvoke
                if (IsDisposed || token.IsCancellationRequested) return;

                // منتظر آماده شدن هندل کنترل
                while (!this.IsHandleCreated)
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    // Polls every 100 ms until the window handle exists, because BeginInvoke needs
                    // one. The disposal and token checks end the loop if the form goes away, and
                    // the 60-second token bounds the wait.
                    await Task.Delay(100);
                }

                // بررسی دوباره قبل از BeginInvoke
                if (IsDisposed || token.IsCancellationRequested) return;

                // BeginInvoke queues the delegate onto the UI thread and returns without waiting
                // for it to run.
                this.BeginInvoke(new Action(() =>
                {

                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Waits for the window handle, resolves one moein account, then posts to the UI thread.
        /// Any exception is logged rather than rethrown.
        /// </summary>
        private async Task UpdateUiAsync(CancellationToken token)
        {
            try
            {
                // منتظر آماده شدن هندل کنترل
                do
                {
                    // A do-while always runs its body once, so the method pauses at least 100 ms
                    // even when the handle already exists. Cancellation or disposal returns before
                    // any lookup.
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                    await Task.Delay(100);
                } while (!this.IsHandleCreated);

                // دریافت اطلاعات حسابها در پس‌زمینه نخ UI
                MoeinBusiness moein = null;
                // Only an edited group of Related type reads its stored moein guid. Every other
                // case goes straight to the fallback below.
                if (_currentObject.Type == EnTafsilGroupType.Related && _currentObject.ChangeStatus == EntityChangeSt.Edited)
                {
                    Guid tempMoeinGuid = await _currentObject.GetMoeinGuidAsync(token);
                    moein = await MoeinBusiness.GetAsync(ContextGuid, tempMoeinGuid, token: token);
                }

                // Fallback when nothing was found above: the first guid in lstMoeinguid, or
                // Guid.Empty when the list is empty or null.
                if (moein == null)
                    moein = await MoeinBusiness.GetAsync(ContextGuid, lstMoeinguid?.FirstOrDefault() ?? Guid.Empty, token: token);

                // بررسی نهایی قبل از فراخوانی UI thread
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                this.BeginInvoke(new Action(() =>
                {

                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
        /// <summary>
        /// The _isDisposed guard makes repeated calls do nothing. The flag is set first so
        /// background tasks that check IsDisposed see it right away. The outer catch logs failures,
        /// so disposal does not throw.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                _updateUiToken?.Cancel();
                _updateUiToken?.Dispose();
                _updateUiToken = null;

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;


                // Any result other than OK triggers the rollback, including Escape and closing
                // from the window frame. Mapping the snapshot back undoes field edits and
                // delete-button clears on the caller's object.
                if (this.DialogResult != DialogResult.OK && _originalObject != null)
                    try
                    {
                        // Task.Run runs the async mapper on the thread pool before blocking on it,
                        // which keeps its continuations off the UI synchronization context.
                        // Blocking on the UI thread directly could deadlock. A failure is logged
                        // and disposal continues.
                        Task.Run(() => TafsilGroupMapper.Instance.MapAsync(ContextGuid, _originalObject, _currentObject)).GetAwaiter().GetResult();
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Validation errors are collected into res rather than thrown. On any error the method
        /// returns early. Otherwise it returns the save result, or the caught exception added as a
        /// returned value.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SaveDataAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                string name = TXTName.Text.Trim();
                long CodeMin = 0;
                long CodeMax = 0;

                // An empty box leaves the value at 0, which the range check below rejects.
                if (TXTMinCode.Text != "")
                {
                    CodeMin = Utilities.ParseToLong(TXTMinCode.Text);
                }
                if (TXTMaxCode.Text != "")
                {
                    CodeMax = Utilities.ParseToLong(TXTMaxCode.Text);
                }

                // اعتبارسنجی اولیه
                if (string.IsNullOrEmpty(name))
                    res.AddError(Utilities.GetTranslate("وارد کردن نام حساب الزامی است"));

                // Both bounds must be positive and the minimum strictly below the maximum. For
                // example, 100 and 199 pass, 199 and 199 fail, and an empty box (0) fails. This
                // error and the name error can both be reported at once.
                if (CodeMin <= 0 || CodeMax <= 0 || CodeMin >= CodeMax)
                    res.AddError(Utilities.GetTranslate("مقادیر بازه گروه تفصیلی نامعتبر است"));

                if (res.HasError)
                    return res;

                // مقداردهی نهایی
                if (this._currentObject.Guid == Guid.Empty)
                    this._currentObject.Guid = Guid.NewGuid();
                // A new group gets its guid just above, before the relation query below runs, so
                // that query uses a non-empty key. Every save also resets Checked to false, Status
                // to true and ServerStatus to None.
                this._currentObject.Name = name;
                this._currentObject.CodeMin = CodeMin;
                this._currentObject.CodeMax = CodeMax;
                this._currentObject.Checked = false;
                this._currentObject.Status = true;
                this._currentObject.ServerStatus = ServerStatusForClient.None;
                //metadata
                var levelEnum = EnTafsilLevel.None;
                // Checked levels are OR-ed as flags, so levels 1 and 3 give Level1 |
                // Level3.
                if (chbLevel1.Checked) levelEnum |= EnTafsilLevel.Level1;
                if (chbLevel2.Checked) levelEnum |= EnTafsilLevel.Level2;
                if (chbLevel3.Checked) levelEnum |= EnTafsilLevel.Level3;
                if (chbLevel4.Checked) levelEnum |= EnTafsilLevel.Level4;
                // If no box is checked, the level defaults to Level1 rather than staying None.
                if (levelEnum == EnTafsilLevel.None) levelEnum = EnTafsilLevel.Level1;

                // Metadata is created only when missing, so an existing metadata object is reused
                // and only its Level is overwritten.
                this._currentObject.MetaData ??= new TafsilGroupMetaData();
                this._currentObject.MetaData.Level = levelEnum;

                // حفظ اصلی
                if (this._currentObject.Type == EnTafsilGroupType.Related)
                {
                    // A Related group takes the first related moein guid. If the list is empty or
                    // null, or LoadDataAsync has not filled it yet, the existing moein link stays
                    // unchanged.
                    var relatedMoeinGuid = lstMoeinguid?.FirstOrDefault() ?? Guid.Empty;
                    if (relatedMoeinGuid != Guid.Empty)
                    {
                        _currentObject.SetMoeinGuid(relatedMoeinGuid);
                    }
                }
                else
                {
                    // Other group types read the relations again without a cancellation token,
                    // replacing whatever LoadDataAsync stored.
                    var lstMoeinTafsilRelation = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, null, _currentObject.Guid);
                    lstMoeinguid = lstMoeinTafsilRelation?.Select(q => q.MoeinGuid).ToList();
                }
                // The object saves itself along with the current moein guid list, and its returned
                // info is merged into res.
                res.AddReturnedValue(await _currentObject.SaveAsync(system, true, lstMoeinguid));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// A null object throws before any setup. Later failures, even in InitializeComponent, are
        /// only logged, so the form may still open partly built.
        /// </summary>
        public frmTafsilGroupNew(string contextGuid, TafsilGroupBusiness tafsilGroup) : base(contextGuid)
        {
            if (tafsilGroup == null)
            { throw new NullReferenceException("please create TafsilGroupBusiness before call ctor."); }
            try
            {
                InitializeComponent();


                this._currentObject = tafsilGroup;
                try
                {
                    var snapshot = new TafsilGroupBusiness(ContextGuid);
                    // The snapshot is taken synchronously, before the background load starts. It
                    // therefore reflects the object exactly as the caller passed it.
                    Task.Run(() => TafsilGroupMapper.Instance.MapAsync(ContextGuid, _currentObject, snapshot)).GetAwaiter().GetResult();
                    _originalObject = snapshot;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                // This token cancels itself after 60000 ms, which caps LoadDataAsync, including
                // its wait for the handle. The started task is not awaited.
                _loadDataToken = new CancellationTokenSource(60000);
                var token = _loadDataToken.Token;
                Task.Run(() => LoadDataAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #region Event
        /// <summary>
        /// Setting Cancel before closing means a later Dispose will map the snapshot back.
        /// </summary>
        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// F5 clicks the save button and Escape clicks the cancel button through PerformClick, so
        /// the keyboard follows the same path as the mouse. Exceptions from those handlers are
        /// logged here.
        /// </summary>
        private void frmTafsilGroupNew_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.F5:
                        btn_sabt.PerformClick();
                        break;
                    case Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Unlike the other delete handlers, this clears the main moein link through SetMoeinGuid
        /// instead of a property. The text box is emptied to match.
        /// </summary>
        private void BTNMoein_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.SetMoeinGuid(Guid.Empty);
                TXTMoein.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Each delete handler sets one moein guid on the live object to Guid.Empty and blanks its
        /// text box. Unless the dialog ends with OK, Dispose maps the snapshot back and the link
        /// returns.
        /// </summary>
        private void BTNMoein_Sell_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinSellGuid = Guid.Empty;
                TXTMoein_Sell.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNMoein_Buy_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBuyGuid = Guid.Empty;
                TXTMoein_Buy.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNMoein_BackSell_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBackSellGuid = Guid.Empty;
                TXTMoein_BSell.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNMoein_BackBuy_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBackBuyGuid = Guid.Empty;
                TXTMoein_BBuy.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNMoein_Reception_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinReceptionGuid = Guid.Empty;
                TXTMoein_Reception.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNMoein_Pardakht_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinPardakhtGuid = Guid.Empty;
                TXTMoein_Pardakht.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNMoein_AmaniMa_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinAmaniMaNazdDigaranGuid = Guid.Empty;
                TXTMoein_AmaniMaNazdDigaran.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNMoein_AmaniDigaran_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinAmaniDigaranNazdMaGuid = Guid.Empty;
                TXTMoein_AmaniDigaranNazdMa.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The four visitor sales handlers follow the same pattern for the MoeinBazaryabSell slots.
        /// </summary>
        private void btnMoein_VisitorSell1_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBazaryabSell1 = Guid.Empty;
                txtMoein_VisitorSell1.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnMoein_VisitorSell2_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBazaryabSell2 = Guid.Empty;
                txtMoein_VisitorSell2.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnMoein_VisitorSell3_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBazaryabSell3 = Guid.Empty;
                txtMoein_VisitorSell3.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Clears the fourth visitor sales link. As in the other handlers, an exception is logged
        /// and the form stays open.
        /// </summary>
        private void btnMoein_VisitorSell4_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                _currentObject.MoeinBazaryabSell4 = Guid.Empty;
                txtMoein_VisitorSell4.Text = "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion Event

    }
}
