using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms.KOL;
using AccountingUi.Hesab.Forms.Moein;
using AccountingUi.Hesab.Forms.Tafsil;
using AccountingUi.Hesab.Forms.TafsilGroup;
using AccountingUi.Products.Product;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Business.Customers;
using EntityCache.Business.Products;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORSanad;
using SanadDet = EntityCache.Business.Sanad_DetBusiness;

namespace AccountingUi.SanadUi
{
    public partial class CLSEditSanad
    {
        /// <summary>
        /// Holds one pending completion per open edit window, keyed by that window's unique Name.
        /// Frm_FormClosed finds the entry by name and completes it, which ends the await in
        /// EditSanadAsync.
        /// </summary>
        private static Dictionary<string, TaskCompletionSource<DialogResult>> _dic = new Dictionary<string, TaskCompletionSource<DialogResult>>();

        public static async Task<DialogResult> EditSanadAsync(string ContextGuid, IWin32Window owner, PacketParser.Entities.Document type, Guid objectGuid, IMenuAccess _menu, int sanadNumber = 0, GardeshHesabBusiness gardesh = null, CancellationToken token = default)
        {
            // Document is turned into EnLog through its integer value. Both enums must therefore
            // give the same number to the same kind of document.
            return await EditSanadLogAsync(ContextGuid, owner, (PacketParser.Entities.EnLog)((int)type), objectGuid, _menu, sanadNumber, gardesh, token: token);
        }

        /// <summary>
        /// Re-saves a document so its voucher is rebuilt, after setting a new date when one is
        /// given. If the document is not found or its type is not listed, the result is empty and
        /// has no error.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> EditSanadAsync(string ContextGuid, EnSystem system, PacketParser.Entities.Document type, Guid objectGuid, DateTime? date = null, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                switch (type)
                {
                    case PacketParser.Entities.Document.Resid:
                    {
                        // A reception that belongs to an order is saved through the order. The
                        // early return keeps the reception from being saved a second time on its
                        // own.
                        OrderBusiness order_Reception = await OrderBusiness.GetAsyncByReceptionGuid(ContextGuid, objectGuid);
                        if (order_Reception != null)
                        {
                            if (date != null)
                            {
                                // An order takes its date through SetDateAsync. A bare reception
                                // or payment has its Date property set directly.
                                await order_Reception.SetDateAsync(date.Value, system);
                            }

                            res.AddReturnedValue(await order_Reception.SaveAsync(system));
                            return res;
                            
                        }

                        ReceptionBusiness reception = await ReceptionBusiness.GetAsync(ContextGuid, objectGuid, system);
                        if (reception != null)
                        {
                            if (date != null)
                            {
                                reception.Date = date.Value;
                            }

                            res.AddReturnedValue(await reception.SaveAsync(system, true, token: token));
                        }
                    }

                        break;
                    case PacketParser.Entities.Document.Pardakht:
                    {
                        // The same rule as for receptions applies here: a payment tied to an order
                        // is saved through that order and the method returns.
                        OrderBusiness order_Pardakht = await OrderBusiness.GetAsyncByPardakhtGuid(ContextGuid, objectGuid);
                        if (order_Pardakht != null)
                        {
                            if (date != null)
                            {
                                await order_Pardakht.SetDateAsync(date.Value, system);
                            }

                            res.AddReturnedValue(await order_Pardakht.SaveAsync(system));
                            return res;
                        }

                        PardakhtBusiness pardakht = await PardakhtBusiness.GetAsync(ContextGuid, objectGuid);
                        if (pardakht != null)
                        {
                            if (date != null)
                            {
                                pardakht.Date = date.Value;
                            }

                            res.AddReturnedValue(await pardakht.SaveAsync(system, token));
                        }
                    }
                        break;
                    case PacketParser.Entities.Document.Factor:
                    case PacketParser.Entities.Document.FactorBackM:
                    case PacketParser.Entities.Document.Invoice:
                    case PacketParser.Entities.Document.InvoiceReturn:
                    case PacketParser.Entities.Document.InvoiceBackMoney:
                    case PacketParser.Entities.Document.InvoiceReturnMoney:
                    case PacketParser.Entities.Document.TasviyeHesab:
                    case PacketParser.Entities.Document.SanadMaliMOrders:
                    case PacketParser.Entities.Document.SanadMaliShOrders:
                    {
                        OrderBusiness order = await OrderBusiness.GetAsync(ContextGuid, objectGuid, type);
                        if (order != null)
                        {
                            if (date != null)
                            {
                                await order.SetDateAsync(date.Value, system);
                            }

                            res.AddReturnedValue(await order.SaveAsync(system));
                        }
                    }

                        break;
                    case PacketParser.Entities.Document.SanadAnbarGardani:
                        var pAnbarGardani = await PrdAnbarGardaniBusiness.GetAsync(ContextGuid, objectGuid,token );
                        if (pAnbarGardani != null)
                        {
                            if (date != null)
                            {
                                pAnbarGardani.DateM = date.Value;
                            }

                            res.AddReturnedValue(await pAnbarGardani.SaveAsync(system));
                        }

                        break;
                    case PacketParser.Entities.Document.SanadTolid:
                    case PacketParser.Entities.Document.SanadMaliTolid:
                    case PacketParser.Entities.Document.SanadExMaliTolid:
                        var tolid = await TolidBusiness.GetAsync(ContextGuid, objectGuid);
                        if (tolid != null)
                        {
                            if (date != null)
                            {
                                tolid.DateM = date.Value;
                            }

                            // Balancing runs before the save, and the results of both steps are
                            // collected into res. Balancing uses EnSystem.Payamakgostar regardless
                            // of system.
                            res.AddReturnedValue(await tolid.SetTolidAdjustAsync(EnSystem.Payamakgostar, token));
                            res.AddReturnedValue(await tolid.SaveAsync(system));
                        }

                        break;
                    case PacketParser.Entities.Document.ReceptionCheck:
                        var receptionCheck = await ReceptionCheckBusiness.GetAsync(ContextGuid, objectGuid);
                        if (receptionCheck != null)
                        {
                            // Cheques are re-saved without the new date and always under
                            // EnSystem.Payamakgostar.
                            res.AddReturnedValue(await receptionCheck.SaveAsync(EnSystem.Payamakgostar));
                        }

                        break;
                    case PacketParser.Entities.Document.PardakhtCheckSh:
                        var pardakhtCheck = await PardakhtCheckShBusiness.GetAsync(ContextGuid, objectGuid);
                        if (pardakhtCheck != null)
                        {
                            res.AddReturnedValue(await pardakhtCheck.SaveAsync(EnSystem.Payamakgostar));
                        }

                        break;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Exceptions are logged and then returned inside the result, so the caller never
                // sees them thrown.
                res.AddReturnedValue(e, "", "EditSanadAsync", sourceLineNumber: 286);
            }

            return res;
        }

#if false // Another version's overload: nothing calls it and its windows (frmInstallment, FRMCustTitle, frmCouponMain...) exist nowhere.
        /// <summary>
        /// Opens the edit window that fits the entity and completes when that window closes. The
        /// method returns Cancel without opening anything when the token is cancelled, a required
        /// record is missing, or the entity type is not handled. Any exception, including one from
        /// the dictionary, also yields Cancel.
        /// </summary>
        public static async Task<DialogResult> EditSanadAsync(string ContextGuid, IWin32Window owner, EntityPart type, EnSystem system, Guid objectGuid, IMenuAccess _menu,
                                                              CancellationToken token = default)
        {
            try
            {
                // This completion is stored only once a window has been built. Every early return
                // leaves it unused.
                var tbs = new TaskCompletionSource<DialogResult>();
                var source = EntityCache.ClsCache.GetCache(ContextGuid).Source;
                Form frm;
                CashierBusiness currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                switch (type)
                {
                    case PacketParser.Entities.EntityPart.Resid:
                        // If a resid exists for the order Guid, the resid window is opened instead
                        // of the invoice.
                        var residI = await ResidBusiness.GetByOrderGuidAsync(ContextGuid, objectGuid);
                        if (residI != null)
                        {
                            frm = new AccountingUi.Resid.frmResidNew(ContextGuid, residI, _menu);
                            break;
                        }

                        var orderi = await OrderBusiness.GetAsync(ContextGuid, objectGuid, Document.Factor);
                        // Cancellation is checked after each await, so a cancelled call never
                        // shows a window or a message.
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        if (orderi == null)
                        {
                            // The value returned here is the message box result, not the result of
                            // an edit window.
                            return MessageBox.Show(owner, "فاکتور مورد نظر یافت نشد", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }

                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        // Viewing an invoice requires report access for the current cashier. The
                        // cashier may be null, which is why Name is read with ?.
                        if (!await orderi.CanReportAsync(currentCashier))
                        {
                            return MessageBox.Show(owner, $"کاربر گرامی({currentCashier?.Name}) شما سطح دسترسی مشاهده {orderi.FactorType.GetDisplay()} را ندارید.", "خطای دسترسی کاربر",
                                                   MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        
                        frm = new AccountingUi.factor.FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, orderi, _menu, false);
                        break;
                    case PacketParser.Entities.EntityPart.ResidR:

                        // For a reception the search order is: resid, then an order that owns the
                        // reception, then the bare reception in the treasury window.
                        var residR = await ResidBusiness.GetByReceptionGuidAsync(ContextGuid, objectGuid);
                        if (residR != null)
                        {
                            frm = new AccountingUi.Resid.frmResidNew(ContextGuid, residR, _menu);
                            break;
                        }

                        var orderr = await OrderBusiness.GetAsyncByReceptionGuid(ContextGuid, objectGuid);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        if (orderr != null)
                        {
                            frm = new AccountingUi.factor.FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, orderr, _menu, false);
                        }
                        else
                        {
                            var rec = await ReceptionBusiness.GetAsync(ContextGuid, objectGuid, source: source);
                            if (token.IsCancellationRequested) return DialogResult.Cancel;
                            if (rec == null)
                            {
                                return DialogResult.Cancel;
                            }

                            frm = new AccountingUi.Khazane.frmKhazane(ContextGuid, rec, _menu,false);
                        }

                        break;

                    case PacketParser.Entities.EntityPart.ResidP:
                        // For a payment the search order is: an order that owns the payment, then
                        // the bare payment in the treasury window.
                        var orderp = await OrderBusiness.GetAsyncByPardakhtGuid(ContextGuid, objectGuid);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        if (orderp != null)
                        {
                            frm = new AccountingUi.factor.FRM_Factor(await CashierBusiness.GetCurrentCashierAsync(ContextGuid), ContextGuid, orderp, _menu, false);
                        }
                        else
                        {
                            var pardakht = await PardakhtBusiness.GetAsync(ContextGuid, objectGuid, true);
                            if (token.IsCancellationRequested) return DialogResult.Cancel;
                            if (pardakht == null)
                            {
                                return DialogResult.Cancel;
                            }

                            frm = new AccountingUi.Khazane.frmKhazane(ContextGuid, pardakht, _menu,false);
                        }

                        break;

                    case PacketParser.Entities.EntityPart.Aghsat:
                        var md = await AghsatMBusiness.GetAsync(ContextGuid, objectGuid, token);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new AccountingUi.Aghsat.AghsatM.frmInstallment(ContextGuid, md, _menu);
                        break;

                    case PacketParser.Entities.EntityPart.AghsatSh:
                        var sh = await AghsatShBusiness.GetAsync(ContextGuid, objectGuid, token);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new AccountingUi.Aghsat.AghsatSh.frmPersonalInstallment(ContextGuid, sh, _menu);
                        break;

                    case PacketParser.Entities.EntityPart.TafsilGroup:
                        var tg = await TafsilGroupBusiness.GetAsync(ContextGuid, objectGuid, system, token);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new frmTafsilGroupNew(ContextGuid, tg);
                        break;

                    case PacketParser.Entities.EntityPart.Tafsil:
                        var tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, objectGuid, source: source);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new FrmTafsil(ContextGuid, tafsil);
                        break;

                    case PacketParser.Entities.EntityPart.Customer:
                        var cus = await CusBusiness.GetAsync(ContextGuid, system, objectGuid, token, source: source);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new AccountingUi.Customers.Customers.frmCustomerNewMaster(ContextGuid, cus);
                        break;

                    case PacketParser.Entities.EntityPart.CustomerGroup:
                        var cusg = await CusGroupBusiness.GetAsync(ContextGuid, objectGuid, token, source: source);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new AccountingUi.Customers.Group.FRMCustGroup(ContextGuid, cusg);
                        break;

                    case PacketParser.Entities.EntityPart.CustomerTitle:
                        var title = await CusTitleBusiness.GetAsync(ContextGuid, objectGuid, token, source: source);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new FRMCustTitle(ContextGuid, title);
                        break;

                    case PacketParser.Entities.EntityPart.CustomerRole:
                        var role = await CustomerRoleBusiness.GetAsync(ContextGuid, objectGuid, token);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new AccountingUi.Customers.Role.frmCustomerRole(ContextGuid, role);
                        break;

                    case PacketParser.Entities.EntityPart.Product:
                        var prd = await ProductBusiness.GetAsync(ContextGuid, objectGuid, token, source);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = await frmProductNew.GetFactoryAsync(ContextGuid, prd, _menu);
                        break;

                    case PacketParser.Entities.EntityPart.ProductGroup:
                        var group = await PrdGroupBusiness.GetAsync(ContextGuid, objectGuid, token, source);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new AccountingUi.Products.products_group.FRMProductsGroup(group);
                        break;

                    case PacketParser.Entities.EntityPart.ProductVahed:
                        var vahed = await PrdVahedBusiness.GetAsync(ContextGuid, objectGuid, token);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new AccountingUi.Products.Product.ProductsVahed.FRMProductsVahed(ContextGuid, vahed);
                        break;

                    case PacketParser.Entities.EntityPart.ProductTax:
                        var tax = await EntityCache.Business.Accounting.Tax.TaxBusiness.GetAsync(ContextGuid, objectGuid, token);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new AccountingUi.Products.Tax.frmTaxClassMaster(ContextGuid, tax);
                        break;

                    case PacketParser.Entities.EntityPart.Depot:
                        var dep = await DepotBusiness.GetAsync(ContextGuid, objectGuid, token, source);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new AccountingUi.Products.Depot.FRMAnbar(ContextGuid, dep);
                        break;

                    case PacketParser.Entities.EntityPart.Kol:
                        var kol = await KolBusiness.GetAsync(ContextGuid, objectGuid, token, source);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new FRMKol(ContextGuid, kol);
                        break;

                    case PacketParser.Entities.EntityPart.Moein:
                        var mo = await MoeinBusiness.GetAsync(ContextGuid, objectGuid, source: source, token);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new frmMoeinNew(ContextGuid, mo);
                        break;
                        
                    case PacketParser.Entities.EntityPart.DiscountCoupon:
                        var CouponDiscount = await EntityCache.Business.Accounting.DiscountCoupon.CouponDiscountBusiness.GetAsync(ContextGuid, objectGuid,token);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new AccountingUi.DiscountCoupon.frmCouponMain(ContextGuid, CouponDiscount);
                        break;
                        
                    case PacketParser.Entities.EntityPart.PriceLevel:
                        var ProductPriceLevel = await ProductPriceLevelBusiness.GetAsync(ContextGuid, objectGuid,token);
                        if (token.IsCancellationRequested) return DialogResult.Cancel;
                        frm = new AccountingUi.Products.ProductPriceLevel.frmProductPriceLevel(ContextGuid, ProductPriceLevel);
                        break;
                    
                    
                    // Entity types that are not handled are logged with their number and display
                    // name, and no window is opened.
                    default:
                        PacketParser.Entities.WebErrorLog.Instance.StartLog($"Document type({(short)type}-{type}) is :{type.GetDisplay()}",
                                                                          "", "EditSanadAsync", sourceLineNumber: 434);
                        return DialogResult.Cancel;
                }

                // Form names alone can repeat when the same window type is opened twice, and
                // Dictionary.Add throws on a duplicate key. A Guid is appended to make the name
                // unique, with its dashes turned into underscores so the name keeps only letters,
                // digits and underscores.
                frm.Name = frm.Name + "_" + Guid.NewGuid().ToString().Replace("-", "_");
                _dic.Add(frm.Name, tbs);

                // Show is non-modal and returns at once. The caller is held instead by awaiting
                // tbs.Task, which completes only when the window raises FormClosed.
                frm.Show(owner);
                frm.FormClosed += Frm_FormClosed;
                return await tbs.Task;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return DialogResult.Cancel;
            }
        }
#endif

        private static void Frm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                var frm = (Form) sender;
                // Unsubscribing here stops a second close notification from this window from
                // reaching the handler.
                frm.FormClosed -= Frm_FormClosed;
                _dic.TryGetValue(frm.Name, out TaskCompletionSource<DialogResult> tbs);
                // The caller receives the window's own DialogResult. TrySetResult does nothing if
                // the task has already completed, and a null tbs (name not in the dictionary) is
                // skipped.
                tbs?.TrySetResult(frm.DialogResult);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #region ReGenerateSanadAsync

        /// <summary>
        /// Re-saves the document so its voucher is written again. The voucher number is reset to 0
        /// only when validation reports an error on SanadNo or the stored number is zero or
        /// negative. Other validation errors do not stop the save. 0 is also the number a new
        /// voucher starts with in MapperAsync.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ReGenerateSanadAsync(string contextGuid, Guid asGuid,
                                                                            PacketParser.Entities.Document asType,
                                                                            EnSystem system, int sanadNo = 0,
                                                                            CancellationToken token = default)
        {
            ReturnedSaveFuncInfo validationResult = null;
            try
            {
                switch (asType)
                {
                    case PacketParser.Entities.Document.Factor:
                    case PacketParser.Entities.Document.FactorBackM:
                    case PacketParser.Entities.Document.Invoice:
                    case PacketParser.Entities.Document.InvoiceBackMoney:
                    case PacketParser.Entities.Document.TasviyeHesab:
                    case PacketParser.Entities.Document.SanadMaliMOrders:
                    case PacketParser.Entities.Document.SanadMaliShOrders:
                    {
                        var order = await  OrderBusiness.GetAsync(contextGuid, asGuid, asType);
                        if (order != null)
                        {
                            validationResult = await order.CheckValidationAsync(system, false, "", token);
                            if ((validationResult.HasError &&
                                 validationResult.Errors.Any(p => p.Item1 == nameof(SanadBusiness.SanadNo))) || order.SanadNo <= 0)
                            {
                                order.SanadNo = 0;
                            }

                            await order.SaveAsync(system);
                        }
                    }
                        break;
                    case PacketParser.Entities.Document.Resid:
                    {
                        var reception = await ReceptionBusiness.GetAsync(contextGuid, asGuid, system);
                        if (reception != null)
                        {
                            validationResult = await reception.CheckValidationAsync(system, false, token: token);
                            if ((validationResult.HasError &&
                                 validationResult.Errors.Any(p => p.Item1 == nameof(SanadBusiness.SanadNo))) || reception.SanadNo <= 0)
                            {
                                reception.SanadNo = 0;
                            }

                            // The reception's previous state is loaded right before the save that
                            // regenerates its voucher.
                            await reception.GetOldItemAsync(EnSystem.Payamakgostar, token);
                            await reception.SaveAsync(system, true, token: token);
                        }
                    }
                        break;
                    case PacketParser.Entities.Document.Pardakht:
                    {
                        var pardakht = await PardakhtBusiness.GetAsync(contextGuid, asGuid);
                        if (pardakht != null)
                        {
                            validationResult = await pardakht.CheckValidationAsync(system, false, token: token);
                            if ((validationResult.HasError &&
                                 validationResult.Errors.Any(p => p.Item1 == nameof(SanadBusiness.SanadNo))) || pardakht.SanadNo <= 0)
                            {
                                pardakht.SanadNo = 0;
                            }

                            await pardakht.SaveAsync(system, token);
                        }
                    }
                        break;
                    case PacketParser.Entities.Document.SanadTolid:
                    case PacketParser.Entities.Document.SanadMaliTolid:
                    case PacketParser.Entities.Document.SanadExMaliTolid:
                    {
                        var tolid = await TolidBusiness.GetAsync(contextGuid, asGuid);
                        validationResult = await tolid.CheckValidationAsync(system, false, token);
                        if ((validationResult.HasError && validationResult.Errors.Any(p => p.Item1 == nameof(SanadBusiness.SanadNo))) ||
                            tolid.SanadNo <= 0)
                        {
                            tolid.SanadNo = 0;
                        }

                        // Production documents are balanced before saving, always under
                        // EnSystem.Payamakgostar whatever system was passed.
                        await tolid.SetTolidAdjustAsync(EnSystem.Payamakgostar, token);
                        await tolid.SaveAsync(EnSystem.Payamakgostar);
                    }
                        break;
                    case PacketParser.Entities.Document.SanadAnbarGardani:
                    {
                        var anbarGardani = await PrdAnbarGardaniBusiness.GetAsync(contextGuid, asGuid, token);
                        validationResult = await anbarGardani.CheckValidationAsync(system, false, token: token);
                        if ((validationResult.HasError && validationResult.Errors.Any(p => p.Item1 == nameof(SanadBusiness.SanadNo))) ||
                            anbarGardani.SanadNo <= 0)
                        {
                            anbarGardani.SanadNo = 0;
                        }

                        await anbarGardani.SaveAsync(system);
                    }
                        break;
                    case PacketParser.Entities.Document.SanadNotMove:
                        var notMove = await SanadBusiness.GetAsync(contextGuid, asGuid);
                        // The voucher is looked up by Guid first. Its number is used only when the
                        // Guid finds nothing and a non-zero sanadNo was given.
                        if (notMove == null && sanadNo != 0)
                        {
                            notMove = await SanadBusiness.GetAsync(contextGuid, sanadNo);
                        }

                        if (notMove == null)
                        {
                            if (validationResult == null)
                            {
                                validationResult = new ReturnedSaveFuncInfo();
                            }

                            validationResult.AddError($"سند {PacketParser.Entities.Document.SanadNotMove.GetDisplay()} با شماره {sanadNo}  و با کلید {asGuid} یافت نشد");
                            return validationResult;
                        }

                        // The (asType, asGuid) pair goes to validation and later to SaveAsync, so
                        // both calls refer to the same source document.
                        validationResult = await notMove.CheckValidationAsync(system, false, "", false, default,
                                                                              new Tuple<PacketParser.Entities.Document, Guid>(asType, asGuid));
                        // Unlike the other cases, any validation error on a not-move voucher
                        // resets its number, not only an error on SanadNo.
                        if (validationResult.HasError || notMove.SanadNo <= 0)
                        {
                            notMove.SanadNo = 0;
                        }

                        // The cover list is read before saving and handed to SaveAsync together
                        // with the voucher.
                        var sanadCover = await notMove.GetSanadCoverListAsync(system);

                        await notMove.SaveAsync(system, default, false, "", sanadCover, true,
                                                new[] { new Tuple<PacketParser.Entities.Document, Guid>(asType, asGuid) });
                        
                        break;
                    case PacketParser.Entities.Document.SanadDocument:
                        // A cheque document is tried as a received cheque first and as a paid
                        // cheque only if none was found. Afterwards every cheque operation filed
                        // under sanadNo is fixed.
                        var chequeInfo = await ReceptionCheckBusiness.GetAsync(contextGuid, asGuid);
                        if (chequeInfo != null)
                        {
                            await chequeInfo.SaveAsync(EnSystem.Payamakgostar);
                        }
                        else
                        {
                            var ch = await PardakhtCheckShBusiness.GetAsync(contextGuid, asGuid);
                            if (ch != null)
                            {
                                await ch.SaveAsync(EnSystem.Payamakgostar);
                            }
                        }

                        var coperations = await ChequeMOperationBusiness.GetAllAsync(contextGuid, new ChequeMOperationFilter {SanadNO = sanadNo});
                        if (coperations != null && coperations.Any())
                        {
                            foreach (var chequeMOperationBusiness in coperations)
                            {
                                // Only the result of the last FixAsync is kept in
                                // validationResult. Results from earlier operations are
                                // overwritten.
                                validationResult = await ChequeMOperationBusiness.FixDataAsync(contextGuid, chequeMOperationBusiness.GuidCheque, EnSystem.Payamakgostar, chequeMOperationBusiness.NewState, "", token);
                                
                            }
                        }
                        break;
                    default:
                        // The handler below logs this and returns it to the caller in the result.
                        throw new NotSupportedException($"AsType({asType})");
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                // The exception reaches the caller in the result, whether or not validation
                // already produced one.
                validationResult ??= new ReturnedSaveFuncInfo();
                validationResult.AddReturnedValue(exception, sourceLineNumber: 545);
            }

            return validationResult ?? new ReturnedSaveFuncInfo();
        }

        #endregion

        /// <summary>
        /// Builds a draft not-move voucher from imported attendance postings. The method returns
        /// null when the source is null or has no rows. Exceptions are logged and rethrown, unlike
        /// the other methods here.
        /// </summary>
        public static async Task<SanadBusiness> MapperAsync(string contextGuid, Sanad source)
        {
            try
            {
                if (source == null)
                {
                    return null;
                }

                if (source.List == null || source.List.Count <= 0)
                {
                    return null;
                }

                // The voucher starts with number 0 and a fresh Guid, in the Movaghat state, and is
                // marked as new so that a later save inserts it.
                var dest = new SanadBusiness(contextGuid, 0) //new sandbusiness 
                               {
                                   ChangeStatus = EntityChangeSt.New,
                                   ContextGuid = contextGuid,
                                   DateM = source.DateM,
                                   Description = source.Description,
                                   Guid = Guid.NewGuid(),
                                   IsTemp = false,
                                   Modified = DateTime.Now,
                                   SanadNo = 0,
                                   SanadSt = SanadSt.Movaghat,
                                   SanadType = SanadType.NotMove,
                                   Source = ENSource.Karston,
                                   Status = true,
                                   UserGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid),
                               };

                foreach (var item in source.List)
                {
                    // Every row is tied to the new voucher through AsGuid and MasterGuid and takes
                    // the voucher's next ordinal. The numeric Moein and Tafsil codes are copied
                    // into the UI text fields as strings.
                    var det = new SanadDet(contextGuid, EnSystem.Payamakgostar, dest.Guid, Document.SanadNotMove, dest.NextOrdinal())
                                  {
                                      Guid = Guid.NewGuid(),
                                      AsGuid = dest.Guid,
                                      AsType = Document.SanadNotMove,
                                      CodeMoeinForUi = item.CodeMoein.ToString(),
                                      CodeTafsilForUi = item.CodeTafsil.ToString(),
                                      ContextGuid = contextGuid,
                                      Credit = item.Credit,
                                      Debit = item.Debit,
                                      RowDesc = item.Description,
                                      MasterGuid = dest.Guid,
                                      Modified = DateTime.Now,
                                      Status = true,
                                  };
                    // Rows are added through AddToListSanadAsync rather than placed in the list
                    // directly.
                    await dest.AddToListSanadAsync(det, EnSystem.Payamakgostar);
                }

                return dest;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }
    }
}
