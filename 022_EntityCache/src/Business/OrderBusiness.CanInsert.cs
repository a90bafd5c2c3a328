/*
 * Decides, for the current user, whether an order may be inserted and which of its parts may be
 * edited: discount, tax, avarez, CalcSood, keraye, row discount, date, depot and price. It also
 * totals quantities, row sums and discounts per product from ListKala. Each permission method
 * loads the current cashier by ContextGuid and then its user, and picks a flag from
 * user.UserAccess by FactorType. Document types a method does not list return true. Several
 * methods first await CanUpdateAsync, either always or only when ChangeStatus is Deleted. Every
 * permission method logs any exception through Serilog and returns false.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Interfaces;
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.Utilities;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class OrderBusiness : BaseSanadBusiness<OrderBusiness>, IOrder, IOrderV5
    {
        #region Method7s

        /// <summary>
        ///     بررسی اضافه کردن
        /// </summary>
        /// <returns></returns>
        public async Task<bool> CanInsertAsync(CancellationToken token = default)
        {
            // The monitor is declared with using, so it is disposed whichever return or catch path
            // the method leaves by.
            using var j = new JaegerMonitor();
            try
            {
                // Without a current cashier for this ContextGuid there is no user to check, so
                // insertion is refused outright.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                if (cashier == null) return false;
                // The user is not null-checked; if it is null, the first UserAccess access throws
                // and the catch below turns that into false.
                var user = await cashier.GetUserAsync(token);
                BaseSanadStatusAccess statusAccess = null;
                var statusWasNull = false;
                // Each listed document type combines two checks: the type-wide Insert flag, and
                // the entry in that type's SanadStatusAccess list whose StatusId matches this
                // order's StatusId.
                switch (FactorType)
                {
                    case Document.Buy:
                        // SingleOrDefault throws if two entries share the same StatusId; the
                        // exception is caught and the method returns false.
                        statusAccess =
                            user.UserAccess.Buy.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                        // Despite its name, the variable is true when no entry exists for the
                        // status or when the entry allows Add. With no entry for StatusId it is
                        // true, so Buy_Insert alone decides. With an entry whose Add is false it
                        // is false, whatever Buy_Insert says.
                        statusWasNull = statusAccess == null || statusAccess.Add;
                        // Insertion needs both the type-level permission and the status-level
                        // result; either being false denies it.
                        return user.UserAccess.Buy.Buy_Insert && statusWasNull;

                    case Document.Sell:
                        statusAccess =
                            user.UserAccess.Sell.SanadStatusAccess.SingleOrDefault(q => q.StatusId == StatusId);
                        statusWasNull = statusAccess == null || statusAccess.Add;
                        return user.UserAccess.Sell.Sell_Insert && statusWasNull;

                    case Document.ReturnkalaSale:
                        statusAccess = user.UserAccess.BackSell.SanadStatusAccess
                            .SingleOrDefault(q => q.StatusId == StatusId);
                        statusWasNull = statusAccess == null || statusAccess.Add;
                        return user.UserAccess.BackSell.BackSell_Insert && statusWasNull;
                    case Document.ReturnkalaBuy:
                        statusAccess = user.UserAccess.BackBuy.SanadStatusAccess
                            .SingleOrDefault(q => q.StatusId == StatusId);
                        statusWasNull = statusAccess == null || statusAccess.Add;
                        return user.UserAccess.BackBuy.BackBuy_Insert && statusWasNull;

                    case Document.PrePrintFactor:
                        statusAccess = user.UserAccess.PishFacotr.SanadStatusAccess
                            .SingleOrDefault(q => q.StatusId == StatusId);
                        statusWasNull = statusAccess == null || statusAccess.Add;
                        return user.UserAccess.PishFacotr.PishFactor_Insert && statusWasNull;

                    case Document.PreBuy:
                        statusAccess = user.UserAccess.PreBuy.SanadStatusAccess
                            .SingleOrDefault(q => q.StatusId == StatusId);
                        statusWasNull = statusAccess == null || statusAccess.Add;
                        return user.UserAccess.PreBuy.PreBuy_Insert && statusWasNull;

                    case Document.Zayeat:
                        statusAccess = user.UserAccess.Zayeat.SanadStatusAccess
                            .SingleOrDefault(q => q.StatusId == StatusId);
                        statusWasNull = statusAccess == null || statusAccess.Add;
                        return user.UserAccess.Zayeat.Zayeat_Insert && statusWasNull;

                    case Document.AmaniKhoroj:
                        statusAccess = user.UserAccess.AmaniSadere.SanadStatusAccess
                            .SingleOrDefault(q => q.StatusId == StatusId);
                        statusWasNull = statusAccess == null || statusAccess.Add;
                        return user.UserAccess.AmaniSadere.AmaniSadere_Insert && statusWasNull;

                    case Document.AmaniVorod:
                        statusAccess = user.UserAccess.AmaniVarede.SanadStatusAccess
                            .SingleOrDefault(q => q.StatusId == StatusId);
                        statusWasNull = statusAccess == null || statusAccess.Add;
                        return user.UserAccess.AmaniVarede.AmaniVarede_Insert && statusWasNull;
                    // Types outside the nine listed cases, for example ProductionOrderFactor, are
                    // allowed without any user or status check, though a cashier must still exist.
                    default:
                        return true;
                }
            }
            catch (Exception e)
            {
                // Any failure in the lookups is logged with an empty message and treated as "not
                // allowed".
                Log.Error(e, "");
                return false;
            }
        }

        /// <summary>
        /// بررسی فعال بودن تغییر تخفیف
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task<bool> EnableDiscount(CancellationToken token = default, string tranName = "")
        {
            using var j = new JaegerMonitor();
            // Records the last step reached so the catch can report where a failure happened; both
            // the PrePrintFactor and PreBuy cases set 8.
            int line = 0;
            CashierBusiness cashier = null;
            UserAccBusiness user = null;
            try
            {
                // Because of the short-circuit, CanUpdateAsync is awaited only when the order is
                // marked Deleted; in every other state this check is skipped.
                if (ChangeStatus == EntityChangeSt.Deleted &&
                    !(await CanUpdateAsync(token, tranName))) return false;

                line = 1;
                cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                line = 2;
                // A missing cashier leaves user null. The listed cases then throw when reading
                // UserAccess and end in false, while the default case returns true without
                // touching user.
                user = cashier == null ? null : await cashier.GetUserAsync(token, tranName);
                line = 3;
                switch (FactorType)
                {
                    case Document.Sell:
                        line = 4;
                        return user.UserAccess.Sell.Sell_Discount;
                    case Document.Buy:
                        line = 5;
                        return user.UserAccess.Buy.Buy_EditDiscount;
                    case Document.ReturnkalaBuy:
                        line = 6;
                        return user.UserAccess.BackBuy.BackBuy_EditDiscount;
                    case Document.ReturnkalaSale:
                        line = 7;
                        return user.UserAccess.BackSell.BackSell_EditDiscount;
                    case Document.PrePrintFactor:
                        line = 8;
                        return user.UserAccess.PishFacotr.PishFactor_EditDiscount;
                    case Document.PreBuy:
                        line = 8;
                        return user.UserAccess.PreBuy.PreBuy_EditDiscount;
                    default:
                        line = 9;
                        return true;
                }
            }
            catch (Exception e)
            {
                // The log line carries the step number, FactorType, Guid and whether the user or
                // cashier was null, which tells a missing cashier apart from a missing flag.
                Log.Error(e, $"#Line_{line}/FactorTypr:{FactorType}/Guid:{Guid}/UserIsNull:{user == null}/CashierIsNull:{cashier == null}");
                return false;
            }

        }

        /// <summary>
        /// بررسی فعال بودن تغییر مالیات
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public async Task<bool> EnableTax(CancellationToken token = default, string tranName = "")
        {
            using var j = new JaegerMonitor();
            try
            {
                // Unlike EnableDiscount, editing tax always requires CanUpdateAsync to pass,
                // whatever ChangeStatus is.
                if (!(await CanUpdateAsync(token, tranName))) return false;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var user = cashier == null ? null : await cashier.GetUserAsync(token, tranName);
                // Only the four buy and sell types consult a tax flag; PrePrintFactor, PreBuy and
                // every other type fall to the default and return true.
                switch (FactorType)
                {
                    case Document.Sell:
                        return user.UserAccess.Sell.Sell_EditTax;
                    case Document.Buy:
                        return user.UserAccess.Buy.Buy_EditTax;
                    case Document.ReturnkalaBuy:
                        return user.UserAccess.BackBuy.BackBuy_EditTax;
                    case Document.ReturnkalaSale:
                        return user.UserAccess.BackSell.BackSell_EditTax;
                    default:
                        return true;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return false;
            }
        }

        /// <summary>
        ///     بررسی فعال بودن تغییر عوارض
        /// </summary>
        /// <returns></returns>
        public async Task<bool> EnableAvarez(CancellationToken token = default, string tranName = "")
        {
            using var j = new JaegerMonitor();
            try
            {
                // Avarez follows the same rule as tax: CanUpdateAsync must pass first, whatever
                // ChangeStatus is.
                if (!(await CanUpdateAsync(token, tranName))) return false;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var user = cashier == null ? null : await cashier.GetUserAsync(token, tranName);
                // Same four-type mapping as EnableTax, with the Avarez flag of each type's access
                // group.
                switch (FactorType)
                {
                    case Document.Sell:
                        return user.UserAccess.Sell.Sell_EditAvarez;
                    case Document.Buy:
                        return user.UserAccess.Buy.Buy_EditAvarez;
                    case Document.ReturnkalaBuy:
                        return user.UserAccess.BackBuy.BackBuy_EditAvarez;
                    case Document.ReturnkalaSale:
                        return user.UserAccess.BackSell.BackSell_EditAvarez;
                    default:
                        return true;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return false;
            }
        }

        /// <summary>
        /// Unlike its neighbours, this permission never calls CanUpdateAsync, and only Sell
        /// consults a user flag (Sell_CalcSood).
        /// </summary>
        public async Task<bool> EnableCalcSood(CancellationToken token = default, string tranName = "")
        {
            using var j = new JaegerMonitor();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                // A null cashier gives a null user, so a Sell order then throws in the switch and
                // returns false, while any other type returns true.
                var user = cashier == null ? null : await cashier.GetUserAsync(token, tranName);
                switch (FactorType)
                {
                    case Document.Sell:
                        return user.UserAccess.Sell.Sell_CalcSood;
                    default:
                        return true;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return false;
            }
        }

        /// <summary>
        ///     بررسی فعال بودن تغییر کرایه
        /// </summary>
        /// <returns></returns>
        public async Task<bool> EnableKeraye(CancellationToken token = default, string tranName = "")
        {
            using var j = new JaegerMonitor();
            try
            {
                // As in EnableDiscount, CanUpdateAsync is only consulted for orders whose
                // ChangeStatus is Deleted.
                if (ChangeStatus == EntityChangeSt.Deleted &&
                    !(await CanUpdateAsync(token, tranName))) return false;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var user = cashier == null ? null : await cashier.GetUserAsync(token, tranName);
                // Only Sell depends on the user (Sell_Keraye). Both return types are always
                // refused, and every other type is allowed.
                switch (FactorType)
                {
                    case Document.Sell:
                        return user.UserAccess.Sell.Sell_Keraye;
                    // These two cases never read user, so they return false even when the cashier
                    // or user is null.
                    case Document.ReturnkalaSale:
                        return false;
                    case Document.ReturnkalaBuy:
                        return false;
                    default:
                        return true;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return false;
            }
        }

        /// <summary>
        /// Unlike most permission methods, token and tranName have no defaults, so callers must
        /// pass both.
        /// </summary>
        public async Task<bool> EnableAghlamDiscount(CancellationToken token, string tranName)
        {
            using var j = new JaegerMonitor();
            try
            {
                // CanUpdateAsync gates the result only for Deleted orders, as in EnableDiscount.
                if (ChangeStatus == EntityChangeSt.Deleted &&
                    !(await CanUpdateAsync(token, tranName))) return false;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var user = cashier == null ? null : await cashier.GetUserAsync(token, tranName);
                // Covers the same six types as EnableDiscount, reading each type's
                // EditAghlamDiscount flag instead.
                switch (FactorType)
                {
                    case Document.Sell:
                        return user.UserAccess.Sell.Sell_EditAghlamDiscount;
                    case Document.Buy:
                        return user.UserAccess.Buy.Buy_EditAghlamDiscount;
                    case Document.ReturnkalaBuy:
                        return user.UserAccess.BackBuy.BackBuy_EditAghlamDiscount;
                    case Document.ReturnkalaSale:
                        return user.UserAccess.BackSell.BackSell_EditAghlamDiscount;
                    case Document.PrePrintFactor:
                        return user.UserAccess.PishFacotr.PishFactor_EditAghlamDiscount;
                    case Document.PreBuy:
                        return user.UserAccess.PreBuy.PreBuy_EditAghlamDiscount;
                    default:
                        return true;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return false;
            }
        }

        /// <summary>
        /// بررسی فعال بودن تغیر تاریخ
        /// </summary>
        /// <returns></returns>
        public async Task<bool> EnableEditDate(CancellationToken token = default, string tranName = "")
        {
            using var j = new JaegerMonitor();

            try
            {
                // Changing the date always requires CanUpdateAsync to pass first.
                if (!(await CanUpdateAsync(token, tranName))) return false;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var user = cashier == null ? null : await cashier.GetUserAsync(token, tranName);
                // Only Sell orders consult Sell_EditDate; for any other type the short-circuit
                // skips user, so even a null user yields true.
                return (FactorType != Document.Sell || user.UserAccess.Sell.Sell_EditDate);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return false;
            }
        }

        /// <summary>
        ///     بررسی فعال بودن تغییر انبار
        /// </summary>
        /// <returns></returns>
        public async Task<bool> EnableEditDepot(CancellationToken token = default, string tranName = "")
        {
            using var j = new JaegerMonitor();
            try
            {
                // Changing the depot always requires CanUpdateAsync to pass; after that only Sell
                // consults a user flag.
                if (!(await CanUpdateAsync(token, tranName))) return false;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var user = cashier == null ? null : await cashier.GetUserAsync(token, tranName);
                switch (FactorType)
                {
                    case Document.Sell:
                        return user.UserAccess.Sell.Sell_EditDepote;
                    default:
                        return true;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return false;
            }
        }

        /// <summary>
        ///     بررسی فعال بودن تغییر قیمت
        /// </summary>
        /// <returns></returns>
        public async Task<bool> EnableEditPrice(CancellationToken token, string tranName)
        {
            using var j = new JaegerMonitor();
            try
            {
                // CanUpdateAsync gates price editing only for Deleted orders.
                if (ChangeStatus == EntityChangeSt.Deleted &&
                    !(await CanUpdateAsync(token, tranName))) return false;
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                var user = cashier == null ? null : await cashier.GetUserAsync(token, tranName);
                switch (FactorType)
                {
                    case Document.Sell:
                        return user.UserAccess.Sell.Sell_EditPrice;
                    case Document.Buy:
                        return user.UserAccess.Buy.Buy_EditPrice;
                    case Document.ReturnkalaBuy:
                        return user.UserAccess.BackBuy.BackBuy_EditPrice;
                    case Document.ReturnkalaSale:
                        return user.UserAccess.BackSell.BackSell_EditPrice;
                    case Document.PrePrintFactor:
                        return user.UserAccess.PishFacotr.PishFactor_EditPrice;
                    case Document.PreBuy:
                        return user.UserAccess.PreBuy.PreBuy_EditPrice;
                    // The three production-related types share one flag, Tolid.EditPriceMahsul,
                    // rather than a flag per type.
                    case Document.ProductionOrderFactor:
                    case Document.MaliyatPardakht:
                    case Document.MaliyatFactor:
                        return user.UserAccess.Tolid.EditPriceMahsul;
                    default:
                        return true;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return false;
            }
        }

        /// <summary>
        /// Sums Quantity over every row. A null ListKala gives 0, and null rows count as 0; rows of
        /// 2, null and 3.5 give 5.5.
        /// </summary>
        public decimal CountOfProduct()
        {
            return ListKala?.Sum(p => p?.Quantity ?? 0.0m) ?? 0.0m;
        }

        public decimal CountOfProduct(Guid prdGuid)
        {
            try
            {
                // Only the first row is checked for null. A null row further on makes
                // p.ProductGuid throw, which is logged and rethrown.
                if (ListKala == null || ListKala.Count == 0 || ListKala[0] == null) return 0;
                // Sums Quantity of the rows matching prdGuid. Rows A:2, B:1, A:3 give 5 for A, and
                // a product with no rows gives 0.
                return ListKala.Where(p => p.ProductGuid == prdGuid).ToList().Sum(x => x.Quantity);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Returns the DiscountPercent of the last row of the product. Rows of 10 and 5 give 5, and
        /// no matching row gives 0.
        /// </summary>
        public decimal LastDiscountPercent(Guid prdGuid)
        {
            try
            {
                if (ListKala == null || ListKala.Count == 0 || ListKala[0] == null) return 0;
                // Rows are searched from the end, so only the most recent row for the product
                // supplies the value, and a null DiscountPercent falls back to 0.
                return ListKala.LastOrDefault(p => p.ProductGuid == prdGuid)?.DiscountPercent ?? 0;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Like the CountOfProduct overload, a failure is logged and rethrown rather than
                // returned as 0.
                throw;
            }
        }

        public decimal TotalSumOfProduct(Guid prdGuid)
        {
            try
            {
                if (ListKala == null || ListKala.Count == 0 || ListKala[0] == null) return 0;
                // Adds RowSum over the product's rows; rows with RowSum 100 and 250 give 350.
                return ListKala.Where(p => p.ProductGuid == prdGuid).ToList().Sum(x => x.RowSum);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Unlike the two methods above, a failure is logged and reported as 0, so callers
                // cannot tell an error from an empty total.
                return 0;
            }
        }

        #endregion

    }

}
