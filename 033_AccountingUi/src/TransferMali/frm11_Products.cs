/*
 * Checks product stock balances for a year-end transfer step and lets the user clear them. The two
 * check methods sum the negative and the positive amounts in Acc_PrdAnbarRelation, each sets its
 * own flag and disables the button it no longer needs, and DataIsValid is the AND of both flags.
 * The checks run at construction and again after each child form closes. The closing-stocktake
 * button builds or reloads a stocktake document for every nonzero product/depot amount and shows
 * it non-modally. When that form closes, its Guid is stored in the year settings so later clicks
 * reopen the same document.
 */
using FormCustom.Cache;
using PacketParser;
using static PacketParser.DefaultsCoding.ParentDefaults;
using PacketParser.Entities;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.Waiting;
using FormCustom;
using AccountingDal.Access.Interfaces;

namespace AccountingUi.TransferMali
{
    public partial class frm11_Products : CacheBaseForm
    {
        public IMenuAccess? Access { get; private set; }

        public frm11_Products(string contextGuid, IMenuAccess _menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                Access = _menu;

                // Starts invalid so the step does not count as passed until the checks below have
                // run and succeeded.
                DataIsValid = false;

                CheckProductsNegativeAmounts();
                CheckProductsAmounts();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNProducts_Click(object sender, EventArgs e)
        {
            try
            {
                Products.Product.FrmProductMain frm = new Products.Product.FrmProductMain(ContextGuid, EnProductType.Product, Access);
                FormCustom.Utilities.CheckVisibility(this);
                frm.ShowDialog(this);
                frm.Dispose();

                CheckProductsNegativeAmounts();
                CheckProductsAmounts();
                // After the modal dialog closes, sending Tab moves focus on to the next control of
                // this form.
                SendKeys.Send("{TAB}");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNAnbarGardani_Click(object sender, EventArgs e)
        {
            try
            {
                Products.AnbarGardani.NewForms.frmAnbarGardaniDetailNew frm = new Products.AnbarGardani.NewForms.frmAnbarGardaniDetailNew(ContextGuid, Access);
                FormCustom.Utilities.CheckVisibility(this);
                frm.ShowDialog(this);
                frm.Dispose();

                CheckProductsNegativeAmounts();
                CheckProductsAmounts();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// These flags start false and are only ever set to true, each by its check method when its
        /// sum passes; DataIsValid is recomputed from both.
        /// </summary>
        private bool _negativeAmount = false, _amount = false;
        /// <summary>
        /// isnull turns the NULL sum of an empty match into 0, so "no negative rows" reads as 0.
        /// </summary>
        private readonly string _checkNegativeAmount = @"select isnull((SELECT sum([amount]) as Amount FROM [Acc_PrdAnbarRelation] where amount<0),0)";

        private bool CheckProductsNegativeAmounts()
        {
            // line records the last step reached and is sent with the exception as "#line_n" to
            // show where the failure happened.
            int line = 0;
            try
            {
                line = 1;
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    line = 2;
                    using (SqlCommand cmd = new SqlCommand(_checkNegativeAmount, cn))
                    {
                        line = 3;
                        cn.Open();

                        line = 4;
                        // The scalar goes through ToString and ParseToDecimal; a null result falls
                        // back to 0.
                        decimal res = cmd.ExecuteScalar()?.ToString()?.ParseToDecimal() ?? 0;

                        line = 5;
                        cn.Close();

                        line = 6;
                        // Example: relation amounts -3, -2 and 5 give a sum of -5, so this branch
                        // is skipped and DataIsValid goes false; with only 5 the sum is 0, so
                        // there is nothing negative to clear and its button is disabled.
                        if (res >= 0)
                        {
                            line = 7;
                            BTNAnbarGardani.Enabled = false;

                            line = 9;
                            _negativeAmount = true;
                            DataIsValid = (_negativeAmount && _amount);

                            line = 10;
                            return true;
                        }
                        else
                        {
                            line = 11;
                            DataIsValid = false;
                            line = 12;
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure counts as a failed check, but DataIsValid and the flags keep their
                // previous values.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"#line_{line}");
                return false;
            }
        }
        /// <summary>
        /// Same pattern as the negative check, but over amounts above zero.
        /// </summary>
        private readonly string _checkAmount = @"select isnull((SELECT sum([amount]) as Amount FROM [Acc_PrdAnbarRelation] where amount>0),0)";

        private bool CheckProductsAmounts()
        {
            int line = 0;
            try
            {
                line = 1;
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    line = 2;
                    using (SqlCommand cmd = new SqlCommand(_checkAmount, cn))
                    {
                        line = 3;
                        cn.Open();
                        line = 4;
                        decimal res = cmd.ExecuteScalar()?.ToString()?.ParseToDecimal() ?? 0;
                        line = 5;
                        cn.Close();
                        line = 6;
                        // A sum of 0 means no relation holds positive stock, so the
                        // closing-stocktake button is no longer needed; with both flags set,
                        // DataIsValid holds only after each sum has come out zero at its passing
                        // run.
                        if (res <= 0)
                        {
                            line = 7;
                            btnAnbarGardaniSanad.Enabled = false;
                            line = 9;
                            _amount = true;
                            DataIsValid = (_negativeAmount && _amount);
                            line = 10;
                            return true;
                        }
                        else
                        {
                            line = 11;
                            DataIsValid = false;
                            line = 12;
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"#line_{line}");
                return false;
            }
        }

        private async void btnAnbarGardaniSanad_Click(object sender, EventArgs e)
        {
            // Disabled at once so a second click cannot start another generation while the awaits
            // below run; this handler never enables it again.
            btnAnbarGardaniSanad.Enabled = false;
            try 
            {
                AccGlobalSettings Settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                // The stored AnbarGardaniEkhtetamiyeGuid links the year to its closing stocktake;
                // if that document exists it is reopened as is and the generation block is
                // skipped.
                PrdAnbarGardaniBusiness? anbarItem = await PrdAnbarGardaniBusiness.GetAsync(ContextGuid, Settings.MaliYearSettings.AnbarGardaniEkhtetamiyeGuid).ConfigureAwait(true);
                if (anbarItem == null)
                {
                    // The waiter shows its message for the whole generation, including the
                    // per-product loop.
                    using (Waiter waiter = new Waiter("درحال صدور انبارگردانی پایان دوره", this))
                    {
                        anbarItem = await PrdAnbarGardaniBusiness.GenerateNewAsync(ContextGuid, Settings.MaliYearSettings.AnbarGardaniEkhtetamiyeGuid, "انبارگردانی پایان دوره", null).ConfigureAwait(true);
                        // Kasr lines debit CLSMoeinProductEnd and credit CLSMoein50; both Ezafe
                        // sides use CLSMoeinProductEnd; all tafsil accounts are left empty.
                        anbarItem.KasrDebitMoeinGuid = MoeinCoding.CLSMoeinProductEnd;
                        anbarItem.KasrDebitTafsilGuid = null;
                        anbarItem.KasrCreditMoeinGuid = MoeinCoding.CLSMoein50;
                        anbarItem.KasrCreditTafsilGuid = null;
                        anbarItem.EzafeCreditMoeinGuid = MoeinCoding.CLSMoeinProductEnd;
                        anbarItem.EzafeCreditTafsilGuid = null;
                        anbarItem.EzafeDebitMoeinGuid = MoeinCoding.CLSMoeinProductEnd;
                        anbarItem.EzafeDebitTafsilGuid = null;
                        anbarItem.Type = SanadType.WithoutFinalStatus;

                        IEnumerable<ProductCompactBusiness> prdList = await ProductCompactBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting).ConfigureAwait(true) ?? new List<ProductCompactBusiness>();
                        foreach (ProductCompactBusiness prd in prdList)
                        {
                            IEnumerable<PrdAnbarRelationBusiness> prdAnbarRelList = await PrdAnbarRelationBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, prd.Guid, null).ConfigureAwait(true);
                            // Only nonzero product/depot amounts produce lines; a null list from
                            // the business layer is treated as empty.
                            foreach (PrdAnbarRelationBusiness question in prdAnbarRelList?.Where(q => q.Amount != decimal.Zero) ?? new List<PrdAnbarRelationBusiness>())
                            {
                                // The loop awaits many calls, so if this form was closed meanwhile
                                // it stops and no document form is shown.
                                if (IsDisposed)
                                    return;
                                DepotBusiness tempDepot = await DepotBusiness.GetAsync(ContextGuid, question.AnbarGuid).ConfigureAwait(true);
                                IEnumerable<KardexBusiness>? tempKardex = await KardexBusiness.GetLastRecordsByDateAsync(ContextGuid, null, prdGuid: question.PrdGuid, depotGuid: question.AnbarGuid,maxItem:1).ConfigureAwait(true);
                                PrdAnbarGardaniDetBusiness det = PrdAnbarGardaniDetBusiness.GetFactory(ContextGuid, anbarItem, null, null);
                                // Amount is the booked quantity and QtRealAmount 0 the counted
                                // one, so each line takes the balance to zero, e.g. 12 booked
                                // against 0 counted.
                                det.Amount = question.Amount;
                                det.DptGuid = question.AnbarGuid;
                                det.Guid = Guid.NewGuid();
                                det.MasterGuid = anbarItem.Guid;
                                det.Modified = DateTime.Now;
                                det.ContextGuid = ContextGuid;
                                det.PrdCode = prd.IdProduct;
                                det.PrdDepotName = tempDepot.Name;
                                det.PrdGuid = question.PrdGuid;
                                det.PrdName = prd.Name;
                                det.PrdVahedName = prd.VahedName;
                                det.ProductGroupGuid = prd.GuidGroup;
                                det.QtRealAmount = 0;
                                det.Status = true;
                                // maxItem 1 asks for at most one kardex row; its RemUnitPrice
                                // prices the line, or 0 when the product has no kardex row in that
                                // depot.
                                det.UnitPrice = tempKardex?.SingleOrDefault()?.RemUnitPrice ?? 0;
                                anbarItem.AddToDetList(det);
                            }
                        }
                    }
                }
                // Shown non-modally, so this handler returns while the user edits; saving the Guid
                // and rechecking happen in Frm_FormClosed.
                AccountingUi.Products.AnbarGardani.NewForms.frmAnbarGardaniDetailNew frm = new Products.AnbarGardani.NewForms.frmAnbarGardaniDetailNew(ContextGuid, anbarItem, Access,false);
                FormCustom.Utilities.CheckVisibility(this);

                frm.FormClosed += Frm_FormClosed;
                frm.Show(this);
            }
            catch (Exception ex) 
            {
                Log.Error(ex, "");
            }
        }

        private async void Frm_FormClosed(object? sender, FormClosedEventArgs e)
        {
            try
            {
                var frm = (AccountingUi.Products.AnbarGardani.NewForms.frmAnbarGardaniDetailNew)sender!;
                // Unsubscribing first keeps this form from holding a handler on the closed child.
                frm.FormClosed -= Frm_FormClosed;

                AccGlobalSettings Settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                // Saving the document's Guid makes the next click find it through GetAsync instead
                // of generating a new one.
                Settings.MaliYearSettings.AnbarGardaniEkhtetamiyeGuid = frm.AnbarGardaniItem.Guid;
                await LocalSettingBusiness.SetSettingAsync(ContextGuid, Settings);

                frm.Dispose();

                // Rerunning the checks lets DataIsValid and the buttons reflect any stock changes
                // the saved document made.
                CheckProductsNegativeAmounts();
                CheckProductsAmounts();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
