/*
 * Sets up a year-end transfer that copies chosen base data and chosen document types from the
 * current financial year into another one the user picks. While the form is being built, each of
 * the twenty status controls starts loading its own list in the background under one shared
 * cancellation source. Ticking a base-data box also ticks the boxes it depends on. On confirm,
 * btn_sabt_OnClick asks the user to pick a target year and drops a SanadNo index in that database.
 * It then builds a TransferDocumentConfig from every box and status control and runs it. After a
 * clean run it adds a SanadNo index back before closing.
 */
using AccountingDal.SqlServerMaliYearClass;
using AccountingUi.TransferMali.Classes.Configs;
using FormCustom;
using FormCustom.Cache;
using FormCustom.UC;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.WizardForms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.TransferMali
{
    public partial class frmTransferDocuments : AccountingBaseForm
    {
        #region Fields

        /// <summary>
        /// Set once by Dispose so that a second call returns at once. This covers the FormClosed
        /// handler disposing the form and any later dispose by the framework.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Shared by every background list load that SetDataAsync starts. Dispose cancels it and
        /// sets it to null. It also cancels itself after the timeout given in the constructor.
        /// </summary>
        private CancellationTokenSource _setDataToken;

        #endregion

        #region Propery

        /// <summary>
        /// Reports true as soon as this form's own Dispose has begun, even before the base form
        /// finishes disposing.
        /// </summary>
        public bool IsDisposed
        {
            get { return _isDisposed || base.IsDisposed; }
        }

        #endregion

        #region Method

        #region SetDataAsync

        /// <summary>
        /// Starts one Task.Run per UcChangeSanadStatus control. Each one pairs the control with its
        /// Document kind and calls InitAsync on it. The tasks are not awaited, so the method hands
        /// back a completed task at once and the lists fill in the background in no fixed order.
        /// Only errors thrown while scheduling reach the catch below. Faults inside an InitAsync
        /// stay in its own unobserved task.
        /// </summary>
        private Task SetDataAsync(CancellationToken token)
        {
            try
            {
                // Every load passes ContextGuid and, in most calls, the shared token. A load that
                // honours the token therefore stops when the form is disposed or the constructor's
                // timeout runs out.
                Task.Run(() =>
                {
                    return ucOrderBuy.InitAsync(ContextGuid, Document.Buy, token: token);
                });
                Task.Run(() =>
                {
                    return ucOrderBackBuy.InitAsync(ContextGuid, Document.BackBuy, token: token);
                });
                Task.Run(() =>
                {
                    return ucOrderSell.InitAsync(ContextGuid, Document.Sell, token: token);
                });
                Task.Run(() =>
                {
                    return ucOrderBackSell.InitAsync(ContextGuid, Document.BackSell, token: token);
                });
                Task.Run(() =>
                {
                    return ucAmaniVorod.InitAsync(ContextGuid, Document.AmaniVaredeh, token: token);
                });
                Task.Run(() =>
                {
                    return ucAmaniKhoroj.InitAsync(ContextGuid, Document.AmaniKhareje, token: token);
                });
                Task.Run(() =>
                {
                    return ucPishFactor.InitAsync(ContextGuid, Document.PishFactor, token: token);
                });
                Task.Run(() =>
                {
                    return ucZayeat.InitAsync(ContextGuid, Document.Zayeat, token: token);
                });
                Task.Run(() =>
                {
                    return ucPreBuy.InitAsync(ContextGuid, Document.PreBuy, token: token);
                });
                Task.Run(() =>
                {
                    return ucReception.InitAsync(ContextGuid, Document.Reception, token: token);
                });
                Task.Run(() =>
                {
                    return ucPardakht.InitAsync(ContextGuid, Document.Payment, token: token);
                });
                Task.Run(() =>
                {
                    return ucChequeM.InitAsync(ContextGuid, Document.ChequeReceive, token: token);
                });
                Task.Run(() =>
                {
                    return ucChequeSh.InitAsync(ContextGuid, Document.ChequePayment, token: token);
                });
                Task.Run(() =>
                {
                    return ucChequeMOperation.InitAsync(ContextGuid, Document.OperationChequeReceive, token: token);
                });
                Task.Run(() =>
                {
                    return ucChequeShOperation.InitAsync(ContextGuid, Document.OperationChequePayment, token: token);
                });
                Task.Run(() =>
                {
                    return ucEnteghal.InitAsync(ContextGuid, Document.Enteghal, token: token);
                });
                Task.Run(() =>
                {
                    return ucAnbarGardani.InitAsync(ContextGuid, Document.Anbargardani, token: token);
                });
                Task.Run(() =>
                {
                    return ucTolid.InitAsync(ContextGuid, Document.TolidSanadValid);
                });
                Task.Run(() =>
                {
                    return ucListTozie.InitAsync(ContextGuid, Document.TozieSanadValid, token: token);
                });
                Task.Run(() =>
                {
                    return ucSanad.InitAsync(ContextGuid, Document.Sanad, token: token);
                });
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }

            // Returned in every case, whether or not a load fails, so callers cannot use this task
            // to learn when the lists are ready.
            return Task.CompletedTask;
        }

        #endregion

        #region RemoveConstraintAsync

        /// <summary>
        /// Opens its own connection to the given database and runs one guarded DROP INDEX
        /// statement. The IF EXISTS guard makes the call a no-op when the target has no index of
        /// that name. Any SQL or connection error is logged and folded into the returned
        /// ReturnedSaveFuncInfo instead of being thrown, so the caller decides whether to stop.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RemoveConstraintAsync(string connectionString)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Both the connection and the command are disposed at the end of the using block,
                // even when ExecuteNonQueryAsync throws.
                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("IF EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'Acc_Sanad') AND name = N'IX_Acc_Sanad_SanadNo') DROP INDEX IX_Acc_Sanad_SanadNo ON Acc_Sanad", cn))
                {
                    await cn.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                // Handing the exception back lets btn_sabt_OnClick add it to its running result
                // and report it with everything else.
                res.AddReturnedValue(e);
            }

            return res;
        }

        #endregion

        #region CreateConstraintAsync

        /// <summary>
        /// Builds a non-unique nonclustered index on Acc_Sanad.SanadNo in the given database. The
        /// IF NOT EXISTS guard keeps repeat runs from failing once the index is there. Its name
        /// differs from the one RemoveConstraintAsync drops. So running this after a drop leaves an
        /// index under the new name rather than restoring the old one. Like the drop, it logs
        /// failures and returns them instead of throwing.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CreateConstraintAsync(string connectionString)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // ONLINE = OFF in the statement means the table is not available to other work
                // while the index builds.
                using (var cn = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("IF Not EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'Acc_Sanad') AND name = N'IX_Acc_Sanad_SanadNo_Transfered') CREATE NONCLUSTERED INDEX [IX_Acc_Sanad_SanadNo_Transfered] ON [dbo].[Acc_Sanad] ([SanadNo] ASC)WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON, OPTIMIZE_FOR_SEQUENTIAL_KEY = OFF) ON [PRIMARY]", cn))
                {
                    await cn.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    cn.Close();
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }
        #endregion

        #endregion

        #region Event

        #region Dispose
        /// <summary>
        /// Runs its body only once. Later calls, such as a framework dispose after the FormClosed
        /// handler already called this, return at the flag check. Everything, including
        /// base.Dispose, sits inside the try, so a failure here is only logged.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                // The flag is set before any cleanup, so a call that comes back in during
                // cancellation returns early instead of disposing twice.
                _isDisposed = true;

                // The token is cancelled before it is disposed, so background loads still watching
                // it see cancellation rather than a disposed source. Setting the field to null
                // makes later null-conditional calls no-ops.
                _setDataToken?.Cancel();
                _setDataToken?.Dispose();
                _setDataToken = null;


                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        #endregion

        #region frmTransferDocuments
        /// <summary>
        /// Builds the controls first, then starts the background list loads. The dates set here are
        /// provisional: the Load handler later replaces both with the first and last day of the
        /// current Shamsi month. The hour and minute values stay as set, so the default end time is
        /// 23:59, and the start is 00:00 from the controls' default of zero.
        /// </summary>
        public frmTransferDocuments(string contextGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                // The source cancels itself 60000 ms, that is 60 seconds, after creation. Any load
                // still running by then is asked to stop.
                _setDataToken = new CancellationTokenSource(60000);
                // The loads are started on the thread pool and not awaited, so the constructor
                // returns and the form can show while the lists are still empty.
                Task.Run(() =>
                {
                    return SetDataAsync(_setDataToken.Token);
                });

                TXTDate1.MiladiDate = DateTime.Now;
                TXTDate2.MiladiDate = DateTime.Now;
                // These match the Maximum values the designer gives the two end-time boxes, 23 and
                // 59. Together with the seconds value of 59 added in btn_sabt_OnClick, this makes
                // the default range run to the last second of the end day.
                H2One.Value = 23;
                M2One.Value = 59;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// Escape closes the form as a cancel. F5 runs the same path as clicking the confirm
        /// button, which fits the key shown in that button's caption.
        /// </summary>
        private void frmTransferDocuments_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                    case Keys.F5:
                        // PerformClick runs the async btn_sabt_OnClick, which the switch does not
                        // wait for. Its errors surface through that handler's own finally block,
                        // not through this catch.
                        btn_sabt.PerformClick();
                        break;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region btn_sabt_OnClick

        /// <summary>
        /// Runs the whole transfer in a fixed order: confirm with the user, build the date range,
        /// pick a target year, drop the index, build the config, transfer, then report. Errors from
        /// any step are collected in ret rather than stopping the handler. The finally block then
        /// either shows them and leaves the form open, or, if there is no error and the run was not
        /// cancelled, rebuilds the index and closes with OK.
        /// </summary>
        private async void btn_sabt_OnClick(object sender, EventArgs e)
        {
            // The waiting indicator is tied to this task. It is completed in the finally block, so
            // the indicator ends on every path, including the early returns for a cancel.
            var tcs = new TaskCompletionSource<bool>();
            new Waiter(Utilities.GetTranslate("درحال انتقال اطلاعات ..."), this, tcs.Task);

            #region CheckMaliYear
            var sTimeStart = new DateTime();
            var sTimeEnd = new DateTime();

            var ret = new ReturnedSaveFuncInfo();
            SqlMaliYears source = null;
            // Set to 1 only when the user declines the prompt or picks no target year. The finally
            // block uses it to tell a cancel apart from a real, error-free transfer.
            var status = 0;
            try
            {
                // Choosing No returns from inside the try, so the finally block still runs. It
                // closes the indicator and, with status 1 and no error, skips the success path.
                if (MessageBox.Show(Utilities.GetTranslate("آیا از انتقال داده های انتخاب شده اطمینان دارید؟"), Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                {
                    status = 1;
                    return;
                }

                // Start time uses the date part of TXTDate1 plus H1One:M1One and zero seconds. For
                // example, date 2024-03-01 with 0:0 gives 2024-03-01 00:00:00.
                sTimeStart = new DateTime(TXTDate1.MiladiDate.Year, TXTDate1.MiladiDate.Month, TXTDate1.MiladiDate.Day, (int)H1One.Value, (int)M1One.Value, 0);
                // End time uses the date part of TXTDate2 plus H2One:M2One and always 59 seconds.
                // For example, 23:59 on 2024-03-31 gives 2024-03-31 23:59:59, so the whole last
                // minute is inside the range. A minute value over 59 cannot reach this point
                // because the designer caps the boxes at 23 and 59.
                sTimeEnd = new DateTime(TXTDate2.MiladiDate.Year, TXTDate2.MiladiDate.Month, TXTDate2.MiladiDate.Day, (int)H2One.Value, (int)M2One.Value, 59);

                // Gathers the financial years of every company that has any. It keeps only
                // non-null years with ST true and TypeApp Desktop, and orders them newest
                // CreateTime first, so the most recent year heads the picker's list.
                var mals = SqlCompany.GetAll()?.Where(q => q.MaliYears != null && q.MaliYears.Any())?.SelectMany(q => q.MaliYears)?.Where(p => p != null && p.ST && p.TypeApp == ENSource.Desktop)?.OrderByDescending(q => q.CreateTime)?.ToList();
                // The picker is given this filtered list and returns the chosen year through
                // SelectdItem only when closed with OK.
                var frm = new frmValidMaliYearNew(ContextGuid, mals);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    source = frm.SelectdItem;
                }

                // The picker is disposed after its selection has been copied into source, so the
                // chosen year outlives the dialog.
                frm.Dispose();

                // Closing the picker without OK leaves source null. That is treated as a cancel,
                // the same as declining the first prompt.
                if (source == null)
                {
                    status = 1;
                    return;
                }

                // Drops the SanadNo index in the chosen target database before anything is copied.
                // A failure here only adds to ret and does not stop the transfer below. A run
                // without a chosen target has already stopped above as a cancel.
                ret.AddReturnedValue(await RemoveConstraintAsync(source?.ConnectionString ?? ""));

                // Maps every toggle, base-data box and status control onto the config.
                // ReportGenerator, BankSuggest and IntroductionMethod are always false here, since
                // this form has no box for them. The document entries, such as AmaniVorod = { ...
                // }, use nested initializers, which set properties on objects the config already
                // holds rather than creating new ones. So those members must be non-null after the
                // TransferDocumentConfig constructor runs, or this line throws.
                var t = new TransferDocumentConfig(ContextGuid)
                {
                    AnbarGardaniEftetahiye = chbAnbarGardaniEftetah.Checked,
                    DateFrom = sTimeStart,
                    DateTo = sTimeEnd,
                    SanadEftetahiye = chbSanadEftetah.Checked,
                    RemoveDocumentAfterTransfer = chbDeleteAfterTransfer.Checked,
                    BaseInformationConfig = new clsTransferEntitiesConfig
                    {
                        Product = new clsTransferProductConfig
                        {
                            Product = chbProducts.Checked,
                            ProductGroup = chbProductGroups.Checked,
                            SelectedProduct = chbProductSelection.Checked,
                            ProductVahed = chbProductVahed.Checked,
                            ProductAttribute = chbProductAttribute.Checked,
                            TaxClass = chbTaxClass.Checked,
                            PriceLevel = chbProductPriceLevel.Checked
                        },
                        Aghsat = new clsTransferAghsatConfig
                        {
                            AghsatM = chbAghsatM.Checked,
                            AghsatSh = chbAghsatSh.Checked,
                            AghsatMGroup = chbAghsatMGroup.Checked
                        },
                        User = new clsTransferUserConfig
                        {
                            Cashier = chbCashiers.Checked,
                            User = chbUsers.Checked
                        },
                        Cheque = new clsTransferChequeConfig
                        {
                            ChequeBook = chbChequeBook.Checked,
                            ChequeMKharjShode = chbChequeKhraj.Checked,
                            ChequeM = chbChequeM.Checked,
                            ChequeSh = chbChequeSh.Checked
                        },
                        Customer = new clsTransferCustomerConfig
                        {
                            Customer = chbCustomers.Checked,
                            CustomerCard = chbCustomersCard.Checked,
                            CustomerGroup = chbCustomerGroups.Checked,
                            CustomerTitle = chbCustomerTitle.Checked,
                            CustomerArea = chbVisitorArea.Checked,
                            CustomerRole = chbCustomerRoles.Checked,
                            SelectedCustomers = chbCustomerSelected.Checked
                        },
                        Other = new clsTransferOtherConfig()
                        {
                            Decimal = chbDecimal.Checked,
                            Depot = chbDepot.Checked,
                            Description = chbDescription.Checked,
                            Setting = chbSettings.Checked,
                            ShortCut = chbShortCuts.Checked,
                            TolidFormula = chbTolidFormula.Checked,
                            FileInfo = chbFileInfo.Checked,
                            Wage = chbWage.Checked,
                            DiscountCoupon = chbDiscountCoupon.Checked,
                            SanadStatusReport = chbSanadStatusReport.Checked,
                            ReportGenerator = false,
                            BankSuggest = false,
                            IntroductionMethod = false
                        },
                        Coding = new clsTransferCodingConfig()
                        {
                            HesabGroup = chbHesabGroups.Checked,
                            HesabType = chbHesabType.Checked,
                            Kol = chbKol.Checked,
                            Moein = chbMoein.Checked,
                            MoeinTafsilGroupRelation = chbMoeinTafsilGroupRelation.Checked,
                            Tafsil = chbTafsil.Checked,
                            TafsilGroup = chbTafsilGroups.Checked
                        }
                    },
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
                    PreBuy = { TransferDocument = ucPreBuy.IsSelected, SanadStatusId = ucPreBuy.StatusId },
                    ChequeM = { TransferDocument = ucChequeM.IsSelected, SanadStatusId = ucChequeM.StatusId },
                    ChequeSh = { TransferDocument = ucChequeSh.IsSelected, SanadStatusId = ucChequeSh.StatusId },
                };

                // The form itself, the chosen target year and the running application's version
                // are handed to the transfer. Its returned errors join those already in ret,
                // including any from the index drop.
                ret.AddReturnedValue(await t.TransferAsync(this, source, Application.ProductVersion));
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                // Any exception from the steps above, including from the picker or the config
                // initializers, ends up in ret. The finally block then shows it instead of letting
                // it escape the async void handler.
                ret.AddReturnedValue(exception);
            }
            finally
            {
                // TrySetResult is used so that completing the indicator's task cannot throw even
                // if it was already completed.
                tcs.TrySetResult(true);

                // With any error, whether from the index drop, the transfer or an exception, the
                // form stays open and the index is not rebuilt here.
                if (ret.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(ret);
                }
                else if (status != 1)
                {
                    // Runs only after an error-free, non-cancelled transfer. Its result is added
                    // to ret after the error check has passed and ret is not checked again, so the
                    // success message and close follow whatever it returns.
                    ret.AddReturnedValue(await CreateConstraintAsync(source?.ConnectionString ?? ""));
                    this.ShowMessage(Utilities.GetTranslate("اطلاعات با موفقیت با سال مالی دیگر منتقل شد"));
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }

            #endregion
        }
        #endregion

        #region Load
        /// <summary>
        /// Replaces the constructor's dates with the first and last day of the current Shamsi
        /// month. The value pair is built as year/month/day text and turned back into Gregorian
        /// dates for the two date boxes.
        /// </summary>
        private void frmTransferDocuments_Load(object sender, EventArgs e)
        {
            try
            {
                var shamsiNow = Calendar.MiladiToShamsi(DateTime.Now);
                // The start day is always the literal "01", so the default range begins on the
                // first of the current Shamsi month.
                var sDate = Calendar.GetYearOfDateSh(shamsiNow) + "/" + Calendar.GetMonthOfDate(shamsiNow) + "/" + "01";
                // The end day is whatever Calendar.EndDayOfMonth returns, joined onto the current
                // Shamsi year and month.
                var eDate = Calendar.GetYearOfDateSh(shamsiNow) + "/" + Calendar.GetMonthOfDate(shamsiNow) + "/" + Calendar.EndDayOfMonth();

                TXTDate1.MiladiDate = Calendar.ShamsiToMiladi(sDate);
                TXTDate2.MiladiDate = Calendar.ShamsiToMiladi(eDate);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region  چک check
        /// <summary>
        /// Like every dependency handler below, this only ever ticks boxes on and never clears
        /// them. Unticking a box leaves the boxes it once ticked as they are. If setting Checked in
        /// code raises OnCheckedChanged, ticks spread further through the other handlers. The links
        /// among the handlers shown form no cycle, so the chain ends.
        /// </summary>
        private void chbChequeSh_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbChequeSh.Checked)
                {
                    chbTafsil.Checked = chbCashiers.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Mirrors the payable-cheque handler: ticking receivable cheques also ticks the detail
        /// accounts and cashiers.
        /// </summary>
        private void chbChequeM_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbChequeM.Checked)
                {
                    chbTafsil.Checked = chbCashiers.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region فرمول تولید check
        /// <summary>
        /// Ticking the production-formula box also ticks products. Through chbProducts that can
        /// pull in groups, depots, units, attributes, tax class and price levels.
        /// </summary>
        private void chbTolidFormula_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbTolidFormula.Checked)
                {
                    chbTafsil.Checked = chbProducts.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region کالاهای انتحابی check
        /// <summary>
        /// Selected products need products, users and cashiers. Users and cashiers, in turn, can
        /// pull in the account boxes through their own handlers.
        /// </summary>
        private void chbProductSelection_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbProductSelection.Checked)
                {
                    chbProducts.Checked = chbUsers.Checked = chbCashiers.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region اشخاص انتخابی check
        /// <summary>
        /// Ticks the widest set of any single base-data box. For example, through chbTafsil it can
        /// reach chbTafsilGroups, chbMoein, chbKol, chbHesabGroups and finally chbHesabType.
        /// </summary>
        private void chbCustomerSelected_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbCustomerSelected.Checked)
                {
                    chbCustomers.Checked = chbUsers.Checked = chbCashiers.Checked = chbTafsil.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region چک دفاتر check
        /// <summary>
        /// Cheque books only need detail accounts, and that box carries on down the account chain.
        /// </summary>
        private void chbChequeBook_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbChequeBook.Checked)
                {
                    chbTafsil.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region اقساط پرداختنی check
        /// <summary>
        /// The same four dependencies as chbAghsatM: detail accounts, Moein accounts, users and
        /// cashiers.
        /// </summary>
        private void chbAghsatSh_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbAghsatSh.Checked)
                {
                    chbTafsil.Checked = chbMoein.Checked = chbUsers.Checked = chbCashiers.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region اقساط دریافتنی check
        /// <summary>
        /// Kept in step with chbAghsatSh, so changes to one dependency list should usually be made
        /// to both.
        /// </summary>
        private void chbAghsatM_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbAghsatM.Checked)
                {
                    chbTafsil.Checked = chbMoein.Checked = chbUsers.Checked = chbCashiers.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region کاربران check
        /// <summary>
        /// Users pull in detail accounts and customer groups. Cashiers tick this box, so cashiers
        /// reach these boxes too.
        /// </summary>
        private void chbUsers_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbUsers.Checked)
                {
                    chbTafsil.Checked = chbCustomerGroups.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region صندوق دارها check
        /// <summary>
        /// Links in one direction only: cashiers need users, but users do not tick cashiers.
        /// </summary>
        private void chbCashiers_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbCashiers.Checked)
                {
                    chbUsers.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region کالاها check
        /// <summary>
        /// The six product-related boxes ticked here have no handlers of their own, so the chain
        /// stops at them.
        /// </summary>
        private void chbProducts_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbProducts.Checked)
                {
                    chbProductGroups.Checked = chbDepot.Checked = chbProductVahed.Checked = chbProductAttribute.Checked = chbTaxClass.Checked = chbProductPriceLevel.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region اشخاص check
        /// <summary>
        /// Customers need detail accounts, customer groups, titles, areas and roles. Customer cards
        /// and selected customers reach this handler by ticking chbCustomers.
        /// </summary>
        private void chbCustomers_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbCustomers.Checked)
                {
                    chbTafsil.Checked = chbCustomerGroups.Checked = chbCustomerTitle.Checked = chbVisitorArea.Checked = chbCustomerRoles.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region گروه اشخاص check
        /// <summary>
        /// Customer groups need detail-account groups, which then need Moein accounts.
        /// </summary>
        private void chbCustomerGroups_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbCustomerGroups.Checked)
                {
                    chbTafsilGroups.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region گروه حساب ها check
        /// <summary>
        /// The end of the account chain: chbHesabType has no handler, so nothing further is ticked.
        /// </summary>
        private void chbHesabGroups_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbHesabGroups.Checked)
                {
                    chbHesabType.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region حساب کل check
        /// <summary>
        /// Kol sits between Moein and account groups in the chain Moein → Kol → account groups →
        /// account types.
        /// </summary>
        private void chbKol_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbKol.Checked)
                {
                    chbHesabGroups.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region  حساب معین check
        /// <summary>
        /// Moein accounts need Kol accounts, which carry on to account groups and account types.
        /// </summary>
        private void chbMoein_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbMoein.Checked)
                {
                    chbKol.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region  حساب تفصیلی check
        /// <summary>
        /// Detail accounts need detail-account groups. Many handlers above tick this box, so it is
        /// the usual way into the account chain.
        /// </summary>
        private void chbTafsil_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbTafsil.Checked)
                {
                    chbTafsilGroups.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region  کارت مشتریان check
        /// <summary>
        /// Customer cards tick only the customers box, and that box brings in the customer
        /// dependencies.
        /// </summary>
        private void chbCustomersCard_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbCustomersCard.Checked)
                {
                    chbCustomers.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region  گروه تفصیلی check
        /// <summary>
        /// Detail-account groups need Moein accounts, which link the detail side to the Kol side of
        /// the chain.
        /// </summary>
        private void chbTafsilGroups_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbTafsilGroups.Checked)
                {
                    chbMoein.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region رابط معین و تفصیل check
        /// <summary>
        /// Ticks both ends of the relation directly, even though chbTafsilGroups alone would
        /// already reach chbMoein.
        /// </summary>
        private void chbMoeinTafsilGroupRelation_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (chbMoeinTafsilGroupRelation.Checked)
                {
                    chbTafsilGroups.Checked = chbMoein.Checked = true;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region  انتخاب همه check
        /// <summary>
        /// Copies the select-all state onto every box in the base-data list except chbAghsatMGroup,
        /// which keeps its own state. Unticking clears them all, because the value is assigned
        /// directly instead of going through the tick-only dependency handlers.
        /// </summary>
        private void chbSelectAll_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // In each chained assignment the value is set right to left. So the last-named box
                // on each line changes first, and any handlers it raises run before the boxes to
                // its left are set.
                chbAghsatM.Checked = chbAghsatSh.Checked = chbCashiers.Checked = chbSelectAll.Checked;
                chbChequeBook.Checked = chbChequeKhraj.Checked = chbChequeM.Checked = chbSelectAll.Checked;
                chbChequeSh.Checked = chbCustomers.Checked = chbCustomersCard.Checked = chbSelectAll.Checked;
                chbCustomerGroups.Checked = chbCustomerTitle.Checked = chbDecimal.Checked = chbSelectAll.Checked;
                chbDepot.Checked = chbDescription.Checked = chbHesabGroups.Checked = chbSelectAll.Checked;
                chbHesabType.Checked = chbKol.Checked = chbMoein.Checked = chbSelectAll.Checked;
                chbMoeinTafsilGroupRelation.Checked = chbProducts.Checked = chbProductGroups.Checked = chbSelectAll.Checked;
                chbProductSelection.Checked = chbProductVahed.Checked = chbSettings.Checked = chbSelectAll.Checked;
                chbShortCuts.Checked = chbTafsil.Checked = chbTafsilGroups.Checked = chbSelectAll.Checked;
                chbCustomerSelected.Checked = chbTolidFormula.Checked = chbUsers.Checked = chbSelectAll.Checked;
                chbVisitorArea.Checked = chbFileInfo.Checked = chbWage.Checked = chbSelectAll.Checked;
                chbProductAttribute.Checked = chbCustomerRoles.Checked = chbDiscountCoupon.Checked = chbSelectAll.Checked;
                chbSanadStatusReport.Checked = chbTaxClass.Checked = chbProductPriceLevel.Checked = chbSelectAll.Checked;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region  انتخاب عملیات check
        /// <summary>
        /// Passes the select-all state to all twenty document-type controls through SetSelect. Only
        /// their selection is set here, and the status each control shows is left as it is.
        /// </summary>
        private void chbSelectAllOperations_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                ucAmaniVorod.SetSelect(chbSelectAllOperations.Checked);
                ucAmaniKhoroj.SetSelect(chbSelectAllOperations.Checked);
                ucAnbarGardani.SetSelect(chbSelectAllOperations.Checked);
                ucChequeMOperation.SetSelect(chbSelectAllOperations.Checked);
                ucChequeShOperation.SetSelect(chbSelectAllOperations.Checked);
                ucEnteghal.SetSelect(chbSelectAllOperations.Checked);
                ucListTozie.SetSelect(chbSelectAllOperations.Checked);
                ucOrderSell.SetSelect(chbSelectAllOperations.Checked);
                ucOrderBackSell.SetSelect(chbSelectAllOperations.Checked);
                ucOrderBuy.SetSelect(chbSelectAllOperations.Checked);
                ucOrderBackBuy.SetSelect(chbSelectAllOperations.Checked);
                ucPardakht.SetSelect(chbSelectAllOperations.Checked);
                ucPishFactor.SetSelect(chbSelectAllOperations.Checked);
                ucReception.SetSelect(chbSelectAllOperations.Checked);
                ucSanad.SetSelect(chbSelectAllOperations.Checked);
                ucTolid.SetSelect(chbSelectAllOperations.Checked);
                ucZayeat.SetSelect(chbSelectAllOperations.Checked);
                ucPreBuy.SetSelect(chbSelectAllOperations.Checked);
                ucChequeM.SetSelect(chbSelectAllOperations.Checked);
                ucChequeSh.SetSelect(chbSelectAllOperations.Checked);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        #endregion

        #region frmTransferDocuments_FormClosed
        /// <summary>
        /// Disposing here also cancels any list loads still running. The flag check in Dispose
        /// keeps a later framework dispose from repeating the cleanup.
        /// </summary>
        private void frmTransferDocuments_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }
      


        #endregion

        #endregion
    }
}
