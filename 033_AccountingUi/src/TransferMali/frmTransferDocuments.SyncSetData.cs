/*
 * Drives a form that copies selected operations and base data from the current financial year into
 * another year the user picks. The constructor and SetData start loading a status list for each
 * operation row in the background, and Load presets the date range to the current Shamsi month.
 * The checkbox handlers tick prerequisite base-data boxes whenever a box is checked. On confirm,
 * btn_sabt_OnClick builds the date range, asks for the target year and drops a SanadNo index
 * there. It then passes a TransferDocumentConfig filled from every control to TransferAsync, and
 * creates an index again only when no error was collected.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.TransferMali.Classes.Configs;
using AccountingUi.WizardForms;
using FormCustom.Cache;
using FormCustom.UC;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.TransferMali
{
    public partial class frmTransferDocuments : CacheBaseForm
    {
        #region SetData

        /// <summary>
        /// Starts InitAsync on each of the 19 operation rows, one thread-pool task per row. None of
        /// the tasks is awaited, so the constructor returns while the rows are still loading.
        /// </summary>
        private void SetData()
        {
            try
            {
                // One token source with a 60000 ms timeout is shared by the calls below, so all of
                // them are cancelled together once 60 seconds pass from this line, not from when
                // each row starts.
                var cancellationToken = new CancellationTokenSource(60000).Token;
                // Each row is bound to one Document kind, and btn_sabt_OnClick later reads that
                // row's IsSelected and StatusId into the matching config entry, so a row and its
                // config entry must stay paired.
                Task.Run(() => ucOrderBuy.InitAsync(ContextGuid, Document.Buy, null, true, cancellationToken));
                Task.Run(() => ucOrderBackBuy.InitAsync(ContextGuid, Document.BackBuy, null, true, cancellationToken));
                Task.Run(() => ucOrderSell.InitAsync(ContextGuid, Document.Sell, null, true, cancellationToken));
                Task.Run(() => ucOrderBackSell.InitAsync(ContextGuid, Document.BackSell, null, true, cancellationToken));
                Task.Run(() => ucAmaniVorod.InitAsync(ContextGuid, Document.AmaniReceiptFP, null, true, cancellationToken));
                Task.Run(() => ucAmaniKhoroj.InitAsync(ContextGuid, Document.AmaniIssueFP, null, true, cancellationToken));
                Task.Run(() => ucPishFactor.InitAsync(ContextGuid, Document.PreInvoice, null, true, cancellationToken));
                Task.Run(() => ucZayeat.InitAsync(ContextGuid, Document.SpoiledItems, null, true, cancellationToken));
                Task.Run(() => ucReception.InitAsync(ContextGuid, Document.Recieve, null, true, cancellationToken));
                Task.Run(() => ucPardakht.InitAsync(ContextGuid, Document.Pay, null, true, cancellationToken));
                Task.Run(() => ucChequeM.InitAsync(ContextGuid, Document.GetMoney, null, true, cancellationToken));
                Task.Run(() => ucChequeSh.InitAsync(ContextGuid, Document.PayMoney, null, true, cancellationToken));
                Task.Run(() => ucChequeMOperation.InitAsync(ContextGuid, Document.GetMoneyOperation, null, true, cancellationToken));
                Task.Run(() => ucChequeShOperation.InitAsync(ContextGuid, Document.PayMoneyOperation, null, true, cancellationToken));
                Task.Run(() => ucEnteghal.InitAsync(ContextGuid, Document.Transfer, null, true, cancellationToken));
                Task.Run(() => ucAnbarGardani.InitAsync(ContextGuid, Document.InvenotryFP, null, true, cancellationToken));
                Task.Run(() => ucTolid.InitAsync(ContextGuid, Document.Produce, null, true));
                Task.Run(() => ucListTozie.InitAsync(ContextGuid, Document.DistributionList, null, true, cancellationToken));
                Task.Run(() => ucSanad.InitAsync(ContextGuid, Document.Sanad, null, true, cancellationToken));
            }
            catch (Exception exception)
            {
                // This catch sees only exceptions raised while queuing the tasks. An exception
                // thrown inside InitAsync stays on its own task, which nothing here observes.
                Log.Error(exception, "");
            }
        }

        #endregion

        #region DB

        /// <summary>
        /// Drops IX_Acc_Sanad_SanadNo on Acc_Sanad in the database named by connectionString. The
        /// IF EXISTS guard makes a missing index a no-op. Errors are logged and put into the
        /// returned ReturnedSaveFuncInfo instead of being thrown, so the caller has to merge the
        /// result to see them.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RemoveConstraintAsync(string connectionString)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // The using block disposes the connection even when the open or the command
                // throws, so the explicit Close below runs only on success.
                using (var cn = new SqlConnection(connectionString))
                {
                    string strSql = @"IF EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'Acc_Sanad') AND name = N'IX_Acc_Sanad_SanadNo') DROP INDEX IX_Acc_Sanad_SanadNo ON Acc_Sanad";

                    using (var cmd = new SqlCommand(strSql, cn))
                    {
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // Recording the exception sets the result's error state, and btn_sabt_OnClick
                // checks that state through HasError in its finally block.
                res.AddReturnedValue(exception);
            }

            return res;
        }

        /// <summary>
        /// Creates an index on Acc_Sanad.SanadNo in the target database, with the same error
        /// handling as RemoveConstraintAsync: log, record and return, never throw.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CreateConstraintAsync(string connectionString)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                using (var cn = new SqlConnection(connectionString))
                {
                    // The index created here is a plain nonclustered one, with no UNIQUE clause,
                    // and its name differs from the one RemoveConstraintAsync drops. The IF NOT
                    // EXISTS guard makes a second run a no-op.
                    string strSql =
                        @"IF Not EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'Acc_Sanad') AND name = N'IX_Acc_Sanad_SanadNo_Transfered') CREATE NONCLUSTERED INDEX [IX_Acc_Sanad_SanadNo_Transfered] ON [dbo].[Acc_Sanad] ([SanadNo] ASC)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON, OPTIMIZE_FOR_SEQUENTIAL_KEY = OFF) ON [PRIMARY]";
                    using (var cmd = new SqlCommand(strSql, cn))
                    {
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }

            return res;
        }

        #endregion

        #region MyRegion

        /// <summary>
        /// contextGuid goes to CacheBaseForm, and ContextGuid is passed on to every row, the year
        /// picker and the transfer config.
        /// </summary>
        public frmTransferDocuments(string contextGuid)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // SetData must follow InitializeComponent, because it calls into the row controls
                // that InitializeComponent creates.
                SetData();
                // These dates are only initial values. frmTransferDocuments_Load runs later and
                // replaces both with the first and last day of the current Shamsi month.
                TXTDate1.MiladiDate = DateTime.Now;
                TXTDate2.MiladiDate = DateTime.Now;
                // The end time defaults to 23:59, the highest values the designer allows (maximum
                // 23 and 59), so the default range reaches the end of the last day.
                H2One.Value = 23;
                M2One.Value = 59;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        #endregion

        #region Events

        /// <summary>
        /// The designer sets KeyPreview, so this handler receives the keys before the focused child
        /// control does.
        /// </summary>
        private void frmTransferDocuments_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        // The dialog result is set before Close, so a caller using ShowDialog sees
                        // Cancel.
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                    case Keys.F5:
                        // F5 goes through the button's PerformClick instead of calling
                        // btn_sabt_OnClick directly.
                        btn_sabt.PerformClick();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// async void event handler. It runs the whole transfer, and every failure inside it is
        /// gathered into returnSaveInfo rather than thrown, so the finally block can choose between
        /// an error report and the success path. The form closes with OK only when no error was
        /// collected and a target year was chosen.
        /// </summary>
        private async void btn_sabt_OnClick(object sender, EventArgs e)
        {
            // The Waiter is given tcs.Task. The finally block completes it on every path: when the
            // user answers No, when the year picker is cancelled, on exceptions and on success.
            TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();
            new Waiter("درحال انتقال اطلاعات ...", this, tcs.Task);
            ReturnedSaveFuncInfo returnSaveInfo = new ReturnedSaveFuncInfo();
            // mali stays null unless the picker returns OK. The finally block uses it to tell a
            // finished transfer apart from one the user backed out of.
            SqlMaliYears mali = null;

            try
            {
                try
                {
                    // Answering No skips straight to the finally block with no error and a null
                    // mali, so the form stays open and nothing is shown.
                    if (MessageBox.Show(@"آیا از انتقال داده های انتخاب شده اطمینان دارید؟", @"پیغام سیستم", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                    {
                        // Only the date part of TXTDate1 is used. The hour and minute come from
                        // H1One and M1One, and seconds are fixed at 0. For example, day D with the
                        // controls at 8 and 30 gives 08:30:00 on day D.
                        DateTime base1 = TXTDate1.MiladiDate;
                        int year = base1.Year, month = base1.Month;
                        base1 = TXTDate1.MiladiDate;
                        int day = base1.Day;
                        int hour = (int)H1One.Value;
                        int minute = (int)M1One.Value;
                        DateTime dateFrom = new DateTime(year, month, day, hour, minute, 0);
                        base1 = TXTDate2.MiladiDate;
                        year = base1.Year;
                        base1 = TXTDate2.MiladiDate;
                        month = base1.Month;
                        base1 = TXTDate2.MiladiDate;
                        day = base1.Day;
                        hour = (int)H2One.Value;
                        minute = (int)M2One.Value;
                        // The upper bound uses second 59, so with the default 23 and 59 the range
                        // ends at 23:59:59 on the end day and includes the whole final minute.
                        DateTime dateTo = new DateTime(year, month, day, hour, minute, 59);
                        // The candidate years are those with TypeApp Hesabdari, newest CreateTime
                        // first. The null-conditional chain yields null instead of throwing when
                        // the year list or its instance is missing.
                        var c1 = SqlListMaliYears.ListMaliYearsInstance?.MaliYear?.Where(q => q.TypeApp == ENSource.Hesabdari)
                            ?.OrderByDescending(q => q.CreateTime)?.ToList();
                        FrmValidMaliYear d = new FrmValidMaliYear(ContextGuid, c1);
                        // Any result other than OK leaves mali null, and the steps below do not run
                        // in that case.
                        if(d.ShowDialog() == DialogResult.OK)
                            mali = d.SelectdItem;
                        // The picker is disposed only after SelectdItem has been read into mali.
                        d.Dispose();
                        // This return exits through the finally block: tcs is completed, HasError
                        // is false and mali is null, so no message is shown and the form stays
                        // open.
                        if (mali == null)
                            return;
                        // The index is dropped in the chosen year before any data is written there.
                        ReturnedSaveFuncInfo returnedInfo = await RemoveConstraintAsync(mali?.ConnectionString ?? "");
                        // A failed drop is merged here but does not stop the transfer below. It
                        // only makes the finally block show errors and skip creating the index.
                        returnSaveInfo.AddReturnedValue(returnedInfo);
                        // The entries written as Name = { ... } are nested object initializers.
                        // They assign properties on the objects TransferDocumentConfig already
                        // holds and do not create new ones, so each of those members has to be
                        // non-null once the constructor returns, or this line throws
                        // NullReferenceException.
                        var transferMaliInfo = new TransferDocumentConfig(ContextGuid)
                        {
                            AnbarGardaniEftetahiye = chbAnbarGardaniEftetah.Checked,
                            DateFrom = dateFrom,
                            DateTo = dateTo,
                            SanadEftetahiye = chbSanadEftetah.Checked,
                            RemoveDocumentAfterTransfer = chbDeleteAfterTransfer.Checked,
                            AmaniVorod = { TransferDocument = ucAmaniVorod.IsSelected, SanadStatusId = ucAmaniVorod.StatusId },
                            AmaniKhoroj = { TransferDocument = ucAmaniKhoroj.IsSelected, SanadStatusId = ucAmaniKhoroj.StatusId },
                            AnbarGardani = { TransferDocument = ucAnbarGardani.IsSelected, SanadStatusId = ucAnbarGardani.StatusId },
                            ChequeMOperation = { TransferDocument = ucChequeMOperation.IsSelected, SanadStatusId = ucChequeMOperation.StatusId },
                            ChequeShOperation = { TransferDocument = ucChequeShOperation.IsSelected, SanadStatusId = ucChequeShOperation.StatusId },
                            Enteghal = { TransferDocument = ucEnteghal.IsSelected, SanadStatusId = ucEnteghal.StatusId },
                            ListTozie = { TransferDocument = ucListTozie.IsSelected, SanadStatusId = ucListTozie.StatusId },
                            OrderSell = { TransferDocument = ucOrderSell.IsSelected, SanadStatusId = ucOrderSell.StatusId },
                            OrderBackSell = { TransferDocument = ucOrderBackSell.IsSelected, SanadStatusId = ucOrderBackSell.StatusId },
                            OrderBuy = { TransferDocument = ucOrderBuy.IsSelected, SanadStatusId = ucOrderBuy.StatusId },
                            OrderBackBuy = { TransferDocument = ucOrderBackBuy.IsSelected, SanadStatusId = ucOrderBackBuy.StatusId },
                            Pardakht = { TransferDocument = ucPardakht.IsSelected, SanadStatusId = ucPardakht.StatusId },
                            PishFactor = { TransferDocument = ucPishFactor.IsSelected, SanadStatusId = ucPishFactor.StatusId },
                            Reception = { TransferDocument = ucReception.IsSelected, SanadStatusId = ucReception.StatusId },
                            Sanad = { TransferDocument = ucSanad.IsSelected, SanadStatusId = ucSanad.StatusId },
                            Tolid = { TransferDocument = ucTolid.IsSelected, SanadStatusId = ucTolid.StatusId },
                            Zayeat = { TransferDocument = ucZayeat.IsSelected, SanadStatusId = ucZayeat.StatusId },
                            ChequeM = { TransferDocument = ucChequeM.IsSelected, SanadStatusId = ucChequeM.StatusId },
                            ChequeSh = { TransferDocument = ucChequeSh.IsSelected, SanadStatusId = ucChequeSh.StatusId },
                        };
                        // Unlike the operation entries, the base-data groups are built fresh here.
                        // Each flag comes straight from a checkbox's IsChecked, after the
                        // dependency handlers have already added the prerequisite boxes.
                        transferMaliInfo.BaseInformationConfig = new clsTransferEntitiesConfig()
                        {
                            Product = new clsTransferProductConfig()
                            {
                                Product = chbProducts.IsChecked,
                                ProductGroup = chbProductGroups.IsChecked,
                                SelectedProduct = chbProductSelection.IsChecked,
                                ProductVahed = chbProductVahed.IsChecked,
                                ProductAttribute = chbProductAttribute.IsChecked
                            },
                            Aghsat = new clsTransferAghsatConfig()
                            {
                                AghsatM = chbAghsatM.IsChecked,
                                AghsatSh = chbAghsatSh.IsChecked,
                            },
                            User = new clsTransferUserConfig()
                            {
                                Cashier = chbCashiers.IsChecked,
                                User = chbUsers.IsChecked
                            },
                            Cheque = new clsTransferChequeConfig()
                            {
                                ChequeBook = chbChequeBook.IsChecked,
                                ChequeMKharjShode = chbChequeKhraj.IsChecked,
                                ChequeM = chbChequeM.IsChecked,
                                ChequeSh = chbChequeSh.IsChecked,
                            },
                            Customer = new clsTransferCustomerConfig()
                            {
                                Customer = chbCustomers.IsChecked,
                                CustomerCard = chbCustomersCard.IsChecked,
                                CustomerGroup = chbCustomerGroups.IsChecked,
                                CustomerTitle = chbCustomerTitle.IsChecked,
                                CustomerArea = chbVisitorArea.IsChecked,
                                CustomerRole = chbCustomerRoles.IsChecked,
                                SelectedCustomers = chbCustomerSelected.IsChecked,
                            },
                            Other = new clsTransferOtherConfig()
                            {
                                Decimal = chbDecimal.IsChecked,
                                Depot = chbDepot.IsChecked,
                                Description = chbDescription.IsChecked,
                                Setting = chbSettings.IsChecked,
                                ShortCut = chbShortCuts.IsChecked,
                                TolidFormula = chbTolidFormula.IsChecked,
                                FileInfo = chbFileInfo.IsChecked,
                                Wage = chbWage.IsChecked,
                                DiscountCoupon = chbDiscountCoupon.IsChecked,
                                SanadStatusReport = chbSanadStatusReport.IsChecked
                            },
                            Coding = new clsTransferCodingConfig()
                            {
                                HesabGroup = chbHesabGroups.IsChecked,
                                HesabType = chbHesabType.IsChecked,
                                Kol = chbKol.IsChecked,
                                Moein = chbMoein.IsChecked,
                                MoeinTafsilGroupRelation = chbMoeinTafsilGroupRelation.IsChecked,
                                Tafsil = chbTafsil.IsChecked,
                                TafsilGroup = chbTafsilGroups.IsChecked,
                            }
                        };
                        // The target year and the application version go to the config together
                        // with this form. Whatever the transfer reports is merged into
                        // returnSaveInfo for the finally block.
                        returnedInfo = await transferMaliInfo.TransferAsync(this, mali, Application.ProductVersion);
                        returnSaveInfo.AddReturnedValue(returnedInfo);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from the date building, the dialogs or the transfer end up here,
                    // are logged, and turn returnSaveInfo into an error result.
                    Log.Error(ex, "");
                    returnSaveInfo.AddReturnedValue(ex);
                }
            }
            finally
            {
                // The wait display is released before any message or dialog is shown, so those are
                // not hidden behind it.
                tcs.TrySetResult(true);
                // On error the index is not created again, so whatever state the drop and the
                // partial transfer left in the target year remains.
                if (returnSaveInfo.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(returnSaveInfo);
                }
                else if (mali != null)
                {
                    // Reached only when there was no error and a year was chosen. The outcome of
                    // creating the index is merged after HasError has already been checked, so the
                    // success message and the OK close follow whatever it returns.
                    ReturnedSaveFuncInfo returnedInfo = await CreateConstraintAsync(mali?.ConnectionString ?? "");
                    returnSaveInfo.AddReturnedValue(returnedInfo);
                    this.ShowMessage("اطلاعات با موفقیت با سال مالی دیگر منتقل شد");
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        /// <summary>
        /// Sets the range to the current Shamsi month. Because Load runs after the constructor,
        /// these values replace the ones the constructor set.
        /// </summary>
        private void frmTransferDocuments_Load(object sender, EventArgs e)
        {
            try
            {
                string shamsi = Calendar.MiladiToShamsi(DateTime.Now);
                // Day 01 of the current Shamsi year and month is built as a year/month/day string
                // and converted back to a Miladi date for TXTDate1.
                string firstDayShamsi = $"{Calendar.GetYearOfDateSh(shamsi)}/{Calendar.GetMonthOfDate(shamsi)}/01";
                // The last day uses the count returned by Calendar.EndDayOfMonth(), which takes no
                // argument here. For example, if it returns 30, the string ends in /30.
                string EndDayShamsi = $"{Calendar.GetYearOfDateSh(shamsi)}/{Calendar.GetMonthOfDate(shamsi)}/{Calendar.EndDayOfMonth()}";
                TXTDate1.MiladiDate = Calendar.ShamsiToMiladi(firstDayShamsi);
                TXTDate2.MiladiDate = Calendar.ShamsiToMiladi(EndDayShamsi);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Checking payable cheques also checks chbTafsil and chbCashiers. Like every dependency
        /// handler below, it only ever adds boxes: unchecking does nothing, so prerequisites stay
        /// checked.
        /// </summary>
        private void chbChequeSh_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbChequeSh.IsChecked)
                {
                    chbTafsil.IsChecked = chbCashiers.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Receivable cheques need the same two prerequisites as payable cheques.
        /// </summary>
        private void chbChequeM_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbChequeM.IsChecked)
                {
                    chbTafsil.IsChecked = chbCashiers.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// A production formula pulls in chbTafsil and chbProducts. If setting IsChecked raises the
        /// event, chbProducts then adds depot, groups, units and attributes through its own
        /// handler.
        /// </summary>
        private void chbTolidFormula_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbTolidFormula.IsChecked)
                {
                    chbTafsil.IsChecked = chbProducts.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Selected products require the full product set plus users and cashiers.
        /// </summary>
        private void chbProductSelection_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbProductSelection.IsChecked)
                {
                    chbProducts.IsChecked = chbUsers.IsChecked = chbCashiers.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Selected customers require all customers, users, cashiers and chbTafsil.
        /// </summary>
        private void chbCustomerSelected_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbCustomerSelected.IsChecked)
                {
                    chbCustomers.IsChecked = chbUsers.IsChecked = chbCashiers.IsChecked = chbTafsil.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// A cheque book only requires chbTafsil.
        /// </summary>
        private void chbChequeBook_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbChequeBook.IsChecked)
                {
                    chbTafsil.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Payable installments require chbTafsil, chbMoein, chbUsers and chbCashiers. Receivable
        /// installments below use the same set.
        /// </summary>
        private void chbAghsatSh_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbAghsatSh.IsChecked)
                {
                    chbTafsil.IsChecked = chbMoein.IsChecked = chbUsers.IsChecked = chbCashiers.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void chbAghsatM_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbAghsatM.IsChecked)
                {
                    chbTafsil.IsChecked = chbMoein.IsChecked = chbUsers.IsChecked = chbCashiers.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Users pull in chbTafsil and chbCustomerGroups.
        /// </summary>
        private void chbUsers_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbUsers.IsChecked)
                {
                    chbTafsil.IsChecked = chbCustomerGroups.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Cashiers pull in users, whose handler in turn asks for chbTafsil and chbCustomerGroups.
        /// </summary>
        private void chbCashiers_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbCashiers.IsChecked)
                {
                    chbUsers.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Products bring depots, product groups, units and attributes.
        /// </summary>
        private void chbProducts_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbProducts.IsChecked)
                {
                    chbDepot.IsChecked = chbProductGroups.IsChecked = chbProductVahed.IsChecked = chbProductAttribute.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Customers bring chbTafsil, customer groups, titles, visitor areas and roles.
        /// </summary>
        private void chbCustomers_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbCustomers.IsChecked)
                {
                    chbTafsil.IsChecked = chbCustomerGroups.IsChecked = chbCustomerTitle.IsChecked = chbVisitorArea.IsChecked = chbCustomerRoles.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Customer groups depend on tafsil groups.
        /// </summary>
        private void chbCustomerGroups_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbCustomerGroups.IsChecked)
                {
                    chbTafsilGroups.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// The account-coding chain ends here: account groups add account types and have no further
        /// prerequisite.
        /// </summary>
        private void chbHesabGroups_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbHesabGroups.IsChecked)
                {
                    chbHesabType.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Kol adds account groups, which in turn add account types.
        /// </summary>
        private void chbKol_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbKol.IsChecked)
                {
                    chbHesabGroups.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Moein adds Kol, so through the chain above Moein needs Kol, HesabGroups and HesabType.
        /// </summary>
        private void chbMoein_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbMoein.IsChecked)
                {
                    chbKol.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Tafsil adds tafsil groups. Traced through the handlers, checking chbTafsil leads to
        /// TafsilGroups, then Moein, then Kol, then HesabGroups, then HesabType.
        /// </summary>
        private void chbTafsil_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbTafsil.IsChecked)
                {
                    chbTafsilGroups.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// A customer card needs the customer list, whose handler adds its own prerequisites.
        /// </summary>
        private void chbCustomersCard_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbCustomersCard.IsChecked)
                {
                    chbCustomers.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Tafsil groups add Moein, which links the tafsil chain to the account chain.
        /// </summary>
        private void chbTafsilGroups_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbTafsilGroups.IsChecked)
                {
                    chbMoein.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// The moein-tafsil relation needs both of the sides it links.
        /// </summary>
        private void chbMoeinTafsilGroupRelation_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbMoeinTafsilGroupRelation.IsChecked)
                {
                    chbTafsilGroups.IsChecked = chbMoein.IsChecked = true;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Copies the select-all state onto 33 boxes. chbCustomerRoles, chbProductAttribute,
        /// chbDiscountCoupon and chbSanadStatusReport are not set here. Since the dependency
        /// handlers act only on checking, unchecking select-all clears these 33 boxes without any
        /// of them being re-checked.
        /// </summary>
        private void chbSelectAll_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // In each chained assignment the rightmost setter runs first. Here chbCashiers
                // gets the value, then chbAghsatSh, then chbAghsatM, all taking the value of
                // chbSelectAll.IsChecked.
                chbAghsatM.IsChecked =
                    chbAghsatSh.IsChecked =
                        chbCashiers.IsChecked =
                            chbSelectAll.IsChecked;
                chbChequeBook.IsChecked =
                    chbChequeKhraj.IsChecked =
                        chbChequeM.IsChecked =
                            chbSelectAll.IsChecked;
                chbChequeSh.IsChecked =
                    chbCustomers.IsChecked =
                        chbCustomersCard.IsChecked =
                            chbSelectAll.IsChecked;
                chbCustomerGroups.IsChecked =
                    chbCustomerTitle.IsChecked =
                        chbDecimal.IsChecked =
                            chbSelectAll.IsChecked;
                chbDepot.IsChecked =
                    chbDescription.IsChecked =
                        chbHesabGroups.IsChecked =
                            chbSelectAll.IsChecked;
                chbHesabType.IsChecked =
                    chbKol.IsChecked =
                        chbMoein.IsChecked =
                            chbSelectAll.IsChecked;
                chbMoeinTafsilGroupRelation.IsChecked =
                    chbProducts.IsChecked =
                        chbProductGroups.IsChecked =
                            chbSelectAll.IsChecked;
                chbProductSelection.IsChecked =
                    chbProductVahed.IsChecked =
                        chbSettings.IsChecked =
                            chbSelectAll.IsChecked;
                chbShortCuts.IsChecked =
                    chbTafsil.IsChecked =
                        chbTafsilGroups.IsChecked =
                            chbSelectAll.IsChecked;
                chbCustomerSelected.IsChecked =
                    chbTolidFormula.IsChecked =
                        chbUsers.IsChecked =
                            chbSelectAll.IsChecked;
                chbVisitorArea.IsChecked =
                    chbFileInfo.IsChecked =
                        chbWage.IsChecked =
                            chbSelectAll.IsChecked;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Pushes the state of the operations select-all box to all 19 operation rows through
        /// SetSelect, both when checking and when unchecking. The same 19 rows are read when the
        /// transfer config is built.
        /// </summary>
        private void chbSelectAllOperations_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ucAmaniVorod.SetSelect(chbSelectAllOperations.IsChecked);
                ucAmaniKhoroj.SetSelect(chbSelectAllOperations.IsChecked);
                ucAnbarGardani.SetSelect(chbSelectAllOperations.IsChecked);
                ucChequeMOperation.SetSelect(chbSelectAllOperations.IsChecked);
                ucChequeShOperation.SetSelect(chbSelectAllOperations.IsChecked);
                ucEnteghal.SetSelect(chbSelectAllOperations.IsChecked);
                ucListTozie.SetSelect(chbSelectAllOperations.IsChecked);
                ucOrderSell.SetSelect(chbSelectAllOperations.IsChecked);
                ucOrderBackSell.SetSelect(chbSelectAllOperations.IsChecked);
                ucOrderBuy.SetSelect(chbSelectAllOperations.IsChecked);
                ucOrderBackBuy.SetSelect(chbSelectAllOperations.IsChecked);
                ucPardakht.SetSelect(chbSelectAllOperations.IsChecked);
                ucPishFactor.SetSelect(chbSelectAllOperations.IsChecked);
                ucReception.SetSelect(chbSelectAllOperations.IsChecked);
                ucSanad.SetSelect(chbSelectAllOperations.IsChecked);
                ucTolid.SetSelect(chbSelectAllOperations.IsChecked);
                ucZayeat.SetSelect(chbSelectAllOperations.IsChecked);
                ucChequeM.SetSelect(chbSelectAllOperations.IsChecked);
                ucChequeSh.SetSelect(chbSelectAllOperations.IsChecked);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion
    }
}
