/*
 * Collects the settings for a new financial period and creates or attaches the SQL database for
 * it. Each change handler writes its value into the static CLSTransfer state, and the Load handler
 * reads that state back, so entries survive reopening the form. Both database buttons disable each
 * other while they run. Each one puts a connection string in CLSTransfer.NewYearCN, then calls
 * InitNewCacheAsync and runs the transfer script. DataIsValid ends true when ret holds no error.
 * NUD_DoreMali and Date_NewMali_Start update each other from their change handlers, and the
 * inequality checks keep this from repeating.
 */
using AccountingUi.Setting;
using AccountingDal.Access.Interfaces;
using EntityCache;
using EntityCache.Business;
using FormCustom;
using FormCustom.BackUp.Forms;
using FormCustom.CurrencyTextBox;
using System.Data.SqlClient;
using PacketParser;
using PacketParser.Entities;
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BackUpDLL;
using JallaLio;

namespace AccountingUi.TransferMali
{
    public partial class Frm15CreateDatabase : FormCustom.Cache.CacheBaseForm
    {
        /// <summary>
        /// Menu access received in the constructor and passed on to FrmSettings when the
        /// current-period dates are changed.
        /// </summary>
        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// Count of one, so only one InitNewCacheAsync call at a time can dispose and rebuild the
        /// transfer cache, even though both database buttons call it.
        /// </summary>
        private SemaphoreSlim _createCacheSemaphore = new SemaphoreSlim(1, 1);
       

        /// <summary>
        /// Exceptions are logged rather than rethrown, so a failure in InitializeComponent still
        /// yields a form object.
        /// </summary>
        public Frm15CreateDatabase(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = menu;
                // Stays false until a database step finishes without error in one of the button
                // handlers.
                DataIsValid = false;
            }
            catch (Exception error)
            {
                Serilog.Log.Error(error, "");
            }
        }

        private void Date_NewMali_Start_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Converts the picked Gregorian date to the calendar string whose year is read
                // below.
                string CliturNow = PacketParser.Calendar.MiladiToCalture(Date_NewMali_Start.MiladiDate);
                int nowHour = DateTime.Now.Hour;
                int nowMinute = DateTime.Now.Minute;
                // Keeps the picked day but takes the hour and minute from the clock, with seconds
                // zero; a day picked at 14:35 becomes that day at 14:35:00.
                CLSTransfer.DateStart = new DateTime(Date_NewMali_Start.MiladiDate.Year, Date_NewMali_Start.MiladiDate.Month,
                    Date_NewMali_Start.MiladiDate.Day, nowHour, nowMinute, 0);
                // A picked date in a different year changes NUD_DoreMali, whose ValueChanged then
                // moves the start date to the first day of that year. A year outside 1390 to 1500
                // makes the assignment throw, and the catch logs it.
                if (NUD_DoreMali.Value != PacketParser.Calendar.GetYearOfDateSh(CliturNow))
                    NUD_DoreMali.Value = PacketParser.Calendar.GetYearOfDateSh(CliturNow);
            }
            catch (Exception error)
            {
                Serilog.Log.Error(error, "");
            }
        }

        private void Date_Mali_End_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Compares whole days, so the new start is never earlier than the current end. If
                // it is earlier, it is moved to the same day as that end.
                if (Date_NewMali_Start.MiladiDate.Date < Date_Mali_End.MiladiDate.Date)
                    Date_NewMali_Start.MiladiDate = Date_Mali_End.MiladiDate;
            }
            catch (Exception error)
            {
                Serilog.Log.Error(error, "");
            }
        }

        private async void BTNProfesionalCN_Click(object sender, EventArgs e)
        {
            // Both buttons are disabled so neither flow can start while this one awaits; the
            // finally block re-enables them.
            this.BTNCreateDatabase.Enabled = this.BTNProfesionalCN.Enabled = false;

            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                FrmSetConnectionString frm = new FrmSetConnectionString(this.ContextGuid, ENSource.Accounting, "");
                this.CheckVisibility(nameof(BTNProfesionalCN_Click));

                // When the dialog is cancelled, the finally block still runs with an empty ret, so
                // DataIsValid becomes true and the buttons are re-enabled.
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;
                CLSTransfer.NewYearCN = frm.ConnectionString;
                // An error from CheckDbAsync is shown as a message here and is not added to ret.
                var ret2 = await CLSTransfer.CheckDbAsync();
                if (ret2.HasError)
                {
                    this.ShowError("پایگاه داده انتخاب شده دارای داده می باشد. لطفا پایگاه داده خام انتخاب نمایید و یا پایگاه داده جدید ایجاد نمایید",
                      "خطا");
                    return;
                }

                // The cache is built before the script runs. Both results are merged into ret, so
                // either failure leaves DataIsValid false.
                ret.AddReturnedValue(await this.InitNewCacheAsync());
                ret.AddReturnedValue(await AccountingDal.Fendador.clsData.RunScriptOnTransferAsync(this.ContextGuid, CLSTransfer.NewYearCN));
                return;
            }
            catch (Exception error)
            {
                Serilog.Log.Error(error, "");
                ret.AddReturnedValue(error);
            }
            finally
            {
                // The form may be closed during an await, so its controls are touched only while
                // it still exists.
                if (!this.IsDisposed)
                {
                    this.DataIsValid = !ret.HasError;
                    this.BTNCreateDatabase.Enabled = this.BTNProfesionalCN.Enabled = true;
                    if (ret.HasError)
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(
                            ret, "خطا در ایجاد بانک اطلاعاتی");
                    }
                }
            }
        }

        private void TXTNewYearTitle_TextChanged(object sender, EventArgs e)
        {
            try
            {
                CLSTransfer.NewYearTitle = TXTNewYearTitle.Text;
                if (!this.TXTNewYearTitle.Focused)
                    this.TXTNewYearTitle.Text = CLSTransfer.NewYearTitle;
            }
            catch (Exception error)
            {
                Serilog.Log.Error(error, "");
            }
        }

        private void TXTNewYearTitle_Enter(object sender, EventArgs e)
        {
            try
            {
                // Selecting all text lets typing replace the whole title; the Leave handler
                // restores the white background.
                this.TXTNewYearTitle.SelectAll();
                this.TXTNewYearTitle.BackColor = Color.Yellow;
            }
            catch (Exception error)
            {
                Serilog.Log.Error(error, "");
            }
        }

        private void TXTNewYearTitle_Leave(object sender, EventArgs e)
        {
            try
            {
                this.TXTNewYearTitle.BackColor = Color.White;
            }
            catch (Exception error)
            {
                Serilog.Log.Error(error, "");
            }
        }

        /// <summary>
        /// Wired to mouse clicks on the read-only current-period boxes and their labels. It shows
        /// the settings dialog modally, then copies the stored period back into the boxes.
        /// </summary>
        private void ChengeMaliYearDate(object sender, MouseEventArgs e)
        {
            try
            {
                using (FrmSettings frm = new FrmSettings(this.ContextGuid, Access))
                {                   
                    this.CheckVisibility(nameof(ChengeMaliYearDate));

                    frm.ShowDialog(this);
                }
                // Settings are read again after the dialog closes, and a date is assigned only
                // when it differs, so an unchanged period leaves the boxes untouched.
                if (Date_Mali_Start.MiladiDate != LocalSettingBusiness.GetSetting(this.ContextGuid).MaliYearSettings.MaliyearStart)
                    Date_Mali_Start.MiladiDate = LocalSettingBusiness.GetSetting(this.ContextGuid).MaliYearSettings.MaliyearStart;
                if (Date_Mali_End.MiladiDate != LocalSettingBusiness.GetSetting(this.ContextGuid).MaliYearSettings.MaliyearEnd)
                    Date_Mali_End.MiladiDate = LocalSettingBusiness.GetSetting(this.ContextGuid).MaliYearSettings.MaliyearEnd;
            }
            catch (Exception error)
            {
                Serilog.Log.Error(error, "");
            }
        }

        private void Date_NewMali_End_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Stores the box's full value as the new period's end, unlike DateStart, which
                // takes the current time of day.
                CLSTransfer.DateEnd = Date_NewMali_End.MiladiDate;
            }
            catch (Exception error)
            {
                Serilog.Log.Error(error, "");
            }
        }

        /// <summary>
        /// Fills the controls from settings and from earlier CLSTransfer values, falling back to
        /// the company title when no title was saved.
        /// </summary>
        private async void frm15_CreateDatabase_Load(object sender, EventArgs e)
        {
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid);

                // The assignments fire the TextChanged handlers, which write the same values back
                // into CLSTransfer.
                this.TXTEftetahie.Text = CLSTransfer.sanad_Eftetahie_Des;
                this.TXTEftetahieRows.Text = await CLSTransfer.GetSanadEftetahieRowDesAsync(this.ContextGuid);

                if (string.IsNullOrEmpty(CLSTransfer.NewYearTitle))
                {
                    CLSTransfer.NewYearTitle = setting.CompanyInfo.CompanyTitle;
                }
                this.TXTNewYearTitle.Text = CLSTransfer.NewYearTitle;    
                // Current-period dates always come from settings. The new-period dates are
                // restored only when an earlier visit stored them; otherwise the designer defaults
                // remain.
                Date_Mali_Start.MiladiDate = setting.MaliYearSettings.MaliyearStart;
                Date_Mali_End.MiladiDate = setting.MaliYearSettings.MaliyearEnd;
                if (CLSTransfer.DateStart != null)
                    Date_NewMali_Start.MiladiDate = CLSTransfer.DateStart.Value;
                if (CLSTransfer.DateEnd != null)
                    Date_NewMali_End.MiladiDate = CLSTransfer.DateEnd.Value;
                if (CLSTransfer.DoreMali != null)
                {
                    // The range check is needed because a Value outside Minimum to Maximum (1390
                    // to 1500) throws.
                    if (CLSTransfer.DoreMali.Value >= this.NUD_DoreMali.Minimum &&
                        CLSTransfer.DoreMali.Value <= this.NUD_DoreMali.Maximum)
                    {
                        this.NUD_DoreMali.Value = CLSTransfer.DoreMali.Value;
                    }
                }
                // Runs last, so the year of the new start date overrides any restored DoreMali
                // when it is in range; a start date in year 1402 sets 1402.
                string nowShsmsi = PacketParser.Calendar.MiladiToShamsi(Date_NewMali_Start.MiladiDate);
                if (PacketParser.Calendar.GetYearOfDateSh(nowShsmsi) >= this.NUD_DoreMali.Minimum &&
                    PacketParser.Calendar.GetYearOfDateSh(nowShsmsi) <= this.NUD_DoreMali.Maximum)
                {
                    this.NUD_DoreMali.Value = PacketParser.Calendar.GetYearOfDateSh(nowShsmsi);
                }
            }
            catch (Exception error)
            {
                Serilog.Log.Error(error, "");
            }
        }

        private void NUD_DoreMali_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Stores the year and moves the new start to the first day of that year. For
                // example, 1403 is formatted as "1403/01/01" and converted to Gregorian.
                CLSTransfer.DoreMali = (int)NUD_DoreMali.Value;
                Date_NewMali_Start.MiladiDate = PacketParser.Calendar.ShamsiToMiladi(string.Format("{0}/01/01", NUD_DoreMali.Value));
            }
            catch (Exception error)
            {
                Serilog.Log.Error(error, "");
            }
        }

        /// <summary>
        /// Disposes the previous transfer cache, makes a new context guid, and builds a cache bound
        /// to NewYearCN. It returns the collected result rather than throwing; the token reaches
        /// only the factory call.
        /// </summary>
        private async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> InitNewCacheAsync(CancellationToken token = default)
        {
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            try
            {
                await this._createCacheSemaphore.WaitAsync();
                // Without this, each repeated run would leave the previous transfer cache alive.
                if (!string.IsNullOrEmpty(CLSTransfer.ContextGuidTransferMaliYear))
                {
                    var lastCache = ClsCache.GetCache(CLSTransfer.ContextGuidTransferMaliYear);
                    if (lastCache != null)
                        lastCache.Dispose();
                }

                var guid = Guid.NewGuid();
                // The guid is replaced before the database check, so a failed check still discards
                // the old context.
                CLSTransfer.ContextGuidTransferMaliYear = guid.ToString();

                // When the new year's database cannot be opened, the new guid is kept, no cache
                // is built and the result carries the reason.
                if (!CLSTransfer.CheckNewYearDB)
                {
                    ret.AddError(CLSTransfer.CheckNewYearDB_Message);
                    return ret;
                }

                var aggregatorService = AccountingDal.Settings.BazsaziData.Bazsazi.AccountingBazsaziInstanceFactory.Get(CLSTransfer.ContextGuidTransferMaliYear, token);

                var webContextGuid = PacketParser.Entities.WebContextHolder.GetWebContextHolder(CLSTransfer.ContextGuidTransferMaliYear);//WebContextHolder

                // Persistence and InitCacheAsync below are both given the new year's connection
                // string.
                var _persistenceAggregator = new JallaLio.Persistence.Aggregator.PersistenceAggregatorAccountingVersion6(CLSTransfer.NewYearCN, webContextGuid);
                var _aggregator = new UserInterfaceAggregator(CLSTransfer.ContextGuidTransferMaliYear, ENSource.Accounting, this, _persistenceAggregator);
                var retval = await aggregatorService.InitCacheAsync(CLSTransfer.ContextGuidTransferMaliYear, CLSTransfer.NewYearCN, false, this, _aggregator);
                ret.AddReturnedValue(retval);
            }
            catch (Exception error)
            {
                Serilog.Log.Error(error, "");
                ret.AddReturnedValue(error);
            }
            finally
            {
                // Releasing in finally also covers the early return when the database check fails,
                // so later calls are not blocked.
                this._createCacheSemaphore.Release();
            }
            return ret;
        }

        private async void BTNCreateDatabase_Click(object sender, EventArgs e)
        {
            // Ignores clicks while either database flow is running.
            if (!this.BTNCreateDatabase.Enabled)
            {
                return;
            }
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            this.BTNCreateDatabase.Enabled = this.BTNProfesionalCN.Enabled = false;
            try
            {
                SqlConnectionStringBuilder txtConnectionBuilder = new SqlConnectionStringBuilder(this.ContextGuid.GetSqlConnectionString());

                JallaLio.AssistanceClasses.CreateDatabaseResult createDataBase;

                // Tries the names "Telvebex1" to "Telvebex299" in turn. A DatabaseExists result is
                // not added to ret, so the loop moves on to the next name. Any other error ends
                // the handler. The first success stores its connection string and stops.
                for (int createCntr = 1; createCntr < 300; createCntr++)
                {
                    createDataBase = await DataBaseAction.Instance.CreateDataBaseAsync(
                         JallaLio.AssistanceClasses.BackupSettingsRepo.GetInstance(this.ContextGuid),
                       "Telvebex" + createCntr.ToString(),
                    JallaLio.AssistanceClasses.Settings.ServerConnectionsString);

                    if (createDataBase.Status != EnCreateDataBase.DatabaseExists)
                    {
                        ret.AddReturnedValue(createDataBase.ReturnedSaveFuncInfo);
                    }

                    // ret now holds an error only from a status other than DatabaseExists, which
                    // ends the handler; the finally block then shows it.
                    if (ret.HasError)
                        return;

                    // The first clean result stores the new database's connection string and stops
                    // the search.
                    if (!createDataBase.ReturnedSaveFuncInfo.HasError)
                    {
                        CLSTransfer.NewYearCN = createDataBase.ConnectionString;
                        break;
                    }
                }

                // Reached with an empty string only when no name was created and no connection
                // string was set before.
                if (string.IsNullOrEmpty(CLSTransfer.NewYearCN))
                {
                    ret.AddError("متاسفانه موفق به ایجاد پایگاه داده نشدیم");
                    return;
                }

                // From here on this is the same sequence as the advanced button: build the cache,
                // then run the transfer script.
                ret.AddReturnedValue(await this.InitNewCacheAsync());
                ret.AddReturnedValue(await AccountingDal.Fendador.clsData.RunScriptOnTransferAsync(this.ContextGuid, CLSTransfer.NewYearCN));
                return;
            }
            catch (Exception error)
            {
                Serilog.Log.Error(error, "");
                ret.AddReturnedValue(error);
            }
            finally
            {
                if (!this.IsDisposed)
                {
                    this.DataIsValid = !ret.HasError;
                    this.BTNCreateDatabase.Enabled = this.BTNProfesionalCN.Enabled = true;
                    if (ret.HasError)
                    {
                        await this.ShowReturnedSavedFuncInfoAsync(
                            ret, "خطا در ایجاد بانک اطلاعاتی");
                    }
                }
            }
        }

        private void TXTEftetahie_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Saved on every edit so that Load can restore it on the next visit.
                CLSTransfer.sanad_Eftetahie_Des = this.TXTEftetahie.Text;
            }
            catch (Exception error)
            {
                Serilog.Log.Error(error, "");
            }
        }

        private void TXTEftetahieRows_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Every edit is handed to CLSTransfer so that Load can restore it through
                // GetSanadEftetahieRowDesAsync.
                CLSTransfer.SetSanadEftetahieRowDesAsync(this.TXTEftetahieRows.Text);
            }
            catch (Exception error)
            {
                Serilog.Log.Error(error, "");
            }
        }

        private void Btn_SelectServerSql_Click(object sender, EventArgs e)
        {
            // Like the create button, this is ignored while a database flow has the buttons
            // disabled.
            if (!this.BTNCreateDatabase.Enabled)
            {
                return;
            }
            try
            {
                FRMSetSqlEngine frmSetSqlEngine = new FRMSetSqlEngine(this.ContextGuid);
                this.CheckVisibility(nameof(Btn_SelectServerSql_Click));
                frmSetSqlEngine.ShowDialog(this);
            }
            catch (Exception error)
            {
                Serilog.Log.Error(error, "");
            }
        }
    }
}
