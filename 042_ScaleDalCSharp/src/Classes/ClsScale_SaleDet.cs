/*
 * Represents one line of a scale sale. GetAll reads the lines of a sale through a stored procedure
 * and builds one object per row, falling back to the on-scale amounts when the accounting columns
 * are empty. FillProductsInfo later resolves the line's product from the scale memory number
 * derived from IM and ScaleId, logging diagnostics and retrying when no product, or only the
 * default product, is found. Save inserts a line inside the caller's transaction, after deriving
 * the accounting amounts by dividing the on-scale amounts by a factor from settings. Errors are
 * logged and returned in result objects rather than thrown, except in LoadData, which rethrows.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.Entities.Interfaces.Reports;
using PacketParser.Scale.Entities.Reports;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using System.Threading.Tasks;

namespace ScaleDal_CSharp.Classes
{
    public class ClsScale_SaleDet : BaseScaleReportSalesDet
    {
        private bool UsedDefaultProduct { get; set; }

        /// <summary>
        /// Builds the line from the reader's current row, so the caller must already have called
        /// Read; an exception from LoadData propagates out of this constructor.
        /// </summary>
        public ClsScale_SaleDet(SqlDataReader dr, string connectionString)
        {
            LoadData(dr, connectionString);
        }

        public ClsScale_SaleDet()
        {
        }

        /// <summary>
        /// Sets PrdGuid, PrdCode and PrdName from the product that the scale memory entry points
        /// to. ScaleId must already be set, because it selects the memory entry. With the default
        /// tryCount of 1, this method runs at most twice in total.
        /// </summary>
        internal async Task<ReturnedSaveFuncInfo> FillProductsInfo(string connectionString, short tryCount = 1)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                IScaleProduct prd = null;
                StringBuilder stInfo = new StringBuilder();

                int memNo = IM;
                // IM values from 11001 to 17000 are shifted down to a memory number, for example
                // IM 11005 becomes memNo 5; any other IM is used unchanged.
                if (IM >= 11001 && IM <= 17000) memNo = IM - 11000;

                ReturnedSaveFuncInfoWithValue<ClsScaleMemory> res = await ClsScaleMemory.GetAsync(ScaleId, null, memNo, connectionString);

                IScaleProduct prdIdScaleMem = res.value.GetProduct(connectionString);
                // When the memory entry yields no product, the method returns with only a warning,
                // and the product fields keep their earlier values.
                if (prdIdScaleMem == null)
                {
                    ret.AddWarning("There is not such product. scale is sending invalid products");
                    return ret;
                }

                Guid defGuid = CLSSettings.GetDefaultProductGuid(connectionString).value;

                // Prefers the product loaded by the memory entry's PrdGuid when the memory product
                // has a positive Id. Otherwise it uses the configured default product, if there is
                // one, and notes that choice in the diagnostic text.
                if (res != null && res.value != null && prdIdScaleMem != null && prdIdScaleMem.Id > 0)
                {
                    prd = ClsProduct.LoadData(res.value.PrdGuid, connectionString).value;
                }
                else if (defGuid != Guid.Empty)
                {
                    prd = ClsProduct.LoadData(defGuid, connectionString).value;
                    stInfo.AppendLine("used default prd because cannot find prd!!!");
                }

                // This path is taken when no usable product was found, or when the resolved
                // product is the default one. It builds a diagnostic report, including a lookup by
                // the memory product's Id for comparison, then logs the report and also sends it
                // through WebTelegramMessage.
                if (prd == null || prd.Id < 1 || prd.Guid == defGuid)
                {
                    IScaleProduct prdByPrdIdOnScaleMem = ClsProduct.Get(prdIdScaleMem.Id, connectionString).value;

                    stInfo.AppendLine("#کالا_در_ترازو_یافت_نشد#");
                    stInfo.AppendLine($"Im:{IM}//MemNo:{memNo}//ScaleId:{ScaleId}");
                    stInfo.AppendLine($"ScaleMemExists:{res?.value != null}//MemNo:{res?.value?.MemoryNumber ?? -1}//PrdGuid:{res?.value?.PrdGuid}");
                    stInfo.AppendLine($"PrdGuidOnScaleMem:{res?.value?.PrdGuid ?? new Guid()}");
                    stInfo.AppendLine($"PrdIdOnScaleMem:{prdIdScaleMem?.Id ?? -1}");
                    stInfo.AppendLine($"_prdIsNull:{prd == null}");
                    stInfo.AppendLine($"_prd.Id:{prd?.Id ?? -1}");
                    stInfo.AppendLine($"_prd.name:{prd?.Name}");
                    stInfo.AppendLine($"_prd.Guid:{prd?.Guid ?? new Guid()}");
                    stInfo.AppendLine($"TryCount:{tryCount}");
                    stInfo.AppendLine($"PrdGetById Guid:{prdByPrdIdOnScaleMem?.Guid ?? new Guid()}//Name:{prdByPrdIdOnScaleMem?.Name ?? "Null!!"}//Id:{prdByPrdIdOnScaleMem?.Id ?? -1}");

                    WebErrorLog.ErrorLogInstance.StartLog(stInfo.ToString());

                    WebTelegramMessage.GetNp_Lk_bot().Sent2web(stInfo.ToString());

                    // Retries with a decremented count, and the retry's result is returned as is.
                    // For example, a call with 1 retries with 0, and that retry skips this branch
                    // and falls through to the assignments below.
                    if (tryCount > 0)
                    {
                        ret = await FillProductsInfo(connectionString, --tryCount);
                        return ret;
                    }
                }

                // If no product was found, the line gets the default product Guid with an empty
                // code and name.
                PrdGuid = prd?.Guid ?? defGuid;
                PrdCode = prd?.Code ?? "";
                PrdName = prd?.Name ?? "";
                prd = null;
                stInfo = null;
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
                ret.AddReturnedValue(exp);
            }

            return ret;
        }

        /// <summary>
        /// Maps one reader row onto the properties. A closed reader leaves every property at its
        /// default. Required columns are cast directly, so a NULL or a differently typed value
        /// throws.
        /// </summary>
        private void LoadData(SqlDataReader dr, string connectionString)
        {
            try
            {
                if (dr.IsClosed)
                {
                    return;
                }

                Id = (Int32)dr["ID"];

                if (!string.IsNullOrEmpty(dr["PrdGuid"].ToString())) PrdGuid = (Guid)dr["PrdGuid"];
                PrdCode = dr["PrdCode"].ToString();
                PrdName = dr["prdName"].ToString();
                PluNo = (int)dr["pluNO"];
                UnitName = dr["UnitName"].ToString();

                UnitPriceOnScale = (decimal)dr["UnitPrice"];
                DiscountOnScale = (decimal)dr["Discount"];
                TaxOnScale = (decimal)dr["Tax"];
                TotalPriceOnScale = (decimal)dr["TotalPrice"];



                Qt = (double)dr["QT"];
                IM = (int)dr["IM"];
                Order = (short)dr["Order"];

                // A NULL accounting column reads as an empty string through ToString, so the
                // on-scale amount is copied instead. For example, a NULL AccountingTax gives
                // AccountingTax equal to TaxOnScale. The three blocks that follow apply the same
                // rule to their own columns.
                if (!string.IsNullOrEmpty(dr["AccountingDiscount"].ToString()))
                    AccountingDiscount = (decimal)dr["AccountingDiscount"];
                else
                    AccountingDiscount = DiscountOnScale;

                if (!string.IsNullOrEmpty(dr["AccountingTax"].ToString()))
                    AccountingTax = (decimal)dr["AccountingTax"];
                else
                    AccountingTax = TaxOnScale;

                if (!string.IsNullOrEmpty(dr["AccountingTotalPrice"].ToString()))
                    AccountingTotalPrice = (decimal)dr["AccountingTotalPrice"];
                else
                    AccountingTotalPrice = TotalPriceOnScale;



                if (!string.IsNullOrEmpty(dr["AccountingUnitPrice"].ToString()))
                    AccountingUnitPrice = (decimal)dr["AccountingUnitPrice"];
                else
                    AccountingUnitPrice = UnitPriceOnScale;


                // Rows without a product Guid get the default product Guid from settings, which
                // may also be empty.
                if (PrdGuid == Guid.Empty)
                {
                    PrdGuid = CLSSettings.GetDefaultProductGuid(connectionString).value;
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
                // Rethrows after logging, so the constructor fails and GetAll records the error.
                throw;
            }
        }

        /// <summary>
        /// Returns the lines of one sale. The scaleId argument is not sent to the database; it is
        /// stored on each line after construction, so LoadData cannot use it.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<List<ClsScale_SaleDet>> GetAll(int sellId, int scaleId, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<List<ClsScale_SaleDet>> ret = new ReturnedSaveFuncInfoWithValue<List<ClsScale_SaleDet>>();

            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }

                using (SqlConnection con = new SqlConnection(connectionString))
                using (SqlCommand cmd = new SqlCommand("sp_Scale_SaleDetail_SelectRowBySellID", con) { CommandType = System.Data.CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@SaleID", sellId);

                    con.Open();

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        // The list is created before reading, so a sale with no rows returns an
                        // empty list rather than null.
                        if (ret.value == null)
                        {
                            ret.value = new List<ClsScale_SaleDet>();
                        }
                        while (dr.Read())
                        {
                            // The object initializer runs after the constructor, so ScaleId is
                            // assigned only after LoadData has finished.
                            ClsScale_SaleDet e = new ClsScale_SaleDet(dr, connectionString) { ScaleId = scaleId };
                            ret.value.Add(e);
                        }

                        dr.Close();

                        con.Close();
                    }
                }
            }
            catch (Exception exp)
            {
                // On failure, the returned list may already hold the lines that were read before
                // the error.
                ret.AddReturnedValue(exp);
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }

            return ret;
        }

        /// <summary>
        /// Inserts one line on the transaction's connection, so the insert commits or rolls back
        /// with the caller's transaction. The settings lookup uses the separate connectionString
        /// argument.
        /// </summary>
        internal static ReturnedSaveFuncInfo Save(SqlTransaction tr, int masterId, IReportSaleDet det, string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (string.IsNullOrEmpty(tr.Connection.ConnectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + tr.Connection.ConnectionString);
                    return ret;
                }

                // The factor is used as the divisor for every accounting amount. A factor of zero
                // throws DivideByZeroException, which the catch below records in the result.
                decimal zarib = CLSSettings.GetZaribRial(connectionString).value;

                using (SqlCommand cmd = new SqlCommand("sp_Scale_SaleDetail_InsertByPrdGuid", tr.Connection, tr) { CommandType = System.Data.CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@SaleID", masterId);
                    cmd.Parameters.AddWithValue("@PrdGuid", det.PrdGuid);
                    cmd.Parameters.AddWithValue("@PrdCode", det.PrdCode ?? "");
                    cmd.Parameters.AddWithValue("@prdName", det.PrdName ?? "");
                    cmd.Parameters.AddWithValue("@PluNO", det.PluNo);
                    cmd.Parameters.AddWithValue("@UnitName", det.UnitName ?? "");
                    cmd.Parameters.AddWithValue("@QT", det.Qt);
                    cmd.Parameters.AddWithValue("@IM", det.IM);
                    cmd.Parameters.AddWithValue("@Order", det.Order);


                    cmd.Parameters.AddWithValue("@UnitPrice", det.UnitPriceOnScale);
                    cmd.Parameters.AddWithValue("@Discount", det.DiscountOnScale);
                    cmd.Parameters.AddWithValue("@tax", det.TaxOnScale);
                    cmd.Parameters.AddWithValue("@TotalPrice", det.TotalPriceOnScale);

                    // Accounting amounts are recalculated here and overwrite any values already on
                    // det, even if the insert fails later. Math.Round with no mode rounds halves
                    // to even, so 125005 divided by 10 gives 12500.5, which rounds to 12500.
                    det.AccountingUnitPrice = Math.Round(det.UnitPriceOnScale / zarib, 0);
                    det.AccountingDiscount = Math.Round(det.DiscountOnScale / zarib, 0);
                    det.AccountingTax = Math.Round(det.TaxOnScale / zarib, 0);
                    det.AccountingTotalPrice = Math.Round(det.TotalPriceOnScale / zarib, 0);
                    cmd.Parameters.AddWithValue("@AccountingUnitPrice", det.AccountingUnitPrice);
                    cmd.Parameters.AddWithValue("@AccountingDiscount", det.AccountingDiscount);
                    cmd.Parameters.AddWithValue("@AccountingTax", det.AccountingTax);
                    cmd.Parameters.AddWithValue("@AccountingTotalPrice", det.AccountingTotalPrice);

                    // The procedure's scalar result becomes the new line Id. When it returns
                    // nothing, det.Id keeps its earlier value.
                    object res = cmd.ExecuteScalar();

                    if (res != null)
                    {
                        det.Id = (int)res;
                    }
                }
            }
            catch (Exception exp)
            {
                ret.AddReturnedValue(exp);
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }

            return ret;
        }
    }
}
