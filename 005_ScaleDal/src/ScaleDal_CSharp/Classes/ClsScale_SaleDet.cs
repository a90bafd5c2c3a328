/*
 * Loads, saves and resolves products for sale detail lines recorded by a scale. GetAll runs a
 * select procedure for one sale and builds each line from the reader row through LoadData.
 * LoadData fills both the on-scale amounts and the accounting amounts, and uses the on-scale
 * amount wherever an accounting column is empty. FillProductsInfo fills the product fields from
 * the scale memory slot that the line's IM points to, falling back to the default product from
 * settings. Save converts the on-scale amounts with a rate from settings, writes both sets inside
 * the caller's transaction and stores the new id on the passed line. ToFactorModelDet projects a
 * loaded line into a FactorItemModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Data.SqlClient;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using System.Data;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.Entities.Interfaces.Reports;

namespace ScaleDal_CSharp.Classes
{
    /// <summary>
    /// One sale detail line holds two sets of amounts: the values the scale reported (the OnScale
    /// fields) and the values used for accounting.
    /// </summary>
    public class ClsScale_SaleDet : BaseScaleReportSalesDet
    {
        /// <summary>
        /// The reader must already be positioned on a row by Read. ScaleId is not part of the row,
        /// so callers set it afterwards.
        /// </summary>
        public ClsScale_SaleDet(SqlDataReader dr, string connectionString)
        {
            LoadData(dr, connectionString);
        }
        public ClsScale_SaleDet()
        {
        }

        private bool UsedDefaultProduct { get; set; }

        /// <summary>
        /// Problems do not throw out of this method. An exception is logged and stored in the
        /// result, and a missing memory product only adds a warning. With the default tryCount of
        /// 1, a line whose product cannot be resolved is checked at most twice.
        /// </summary>
        internal async Task<ReturnedSaveFuncInfo> FillProductsInfo(string connectionString, short tryCount = 1)
        {
            var retVal = new ReturnedSaveFuncInfo();

            try
            {
                IScaleProduct _prd = null;
                StringBuilder sb = new StringBuilder();
                var memid = IM;

                // IM values from 11001 to 17000 are offset into memory numbers, so IM 11025 looks
                // up memory 25. Values outside that range are used unchanged.
                if (memid >= 11001 && memid <= 17000)
                {
                    memid -= 11000;
                }

                var scaleMemory = await ClsScaleMemory.GetAsync(ScaleId, null, memid, connectionString);
                scaleMemory.throwExceptionIfError();

                var errDefaultPrdGuid = CLSSettings.GetDefaultProductGuid(connectionString);
                var defaultPrdGuid = errDefaultPrdGuid.value;

                // With no memory record, the product fields are left untouched for a scale whose
                // connection type is DoNotSynchData. Otherwise they are filled from the default
                // product, and code and name become empty if that product cannot be loaded.
                if (scaleMemory?.value == null)
                {
                    // When ScaleId is zero or negative, the connection-type check is skipped and
                    // the default product is used directly.
                    if (ScaleId > 0)
                    {
                        var info = ClsScaleInfo.LoadData(ScaleId, connectionString);
                        info.throwExceptionIfError();

                        if ((info.value?.ConnetcionType ?? ConnectionType.None) == ConnectionType.DoNotSynchData)
                        {
                            return retVal;
                        }
                    }

                    _prd = ClsProduct.LoadData(defaultPrdGuid, connectionString).value;
                    PrdGuid = defaultPrdGuid;
                    PrdCode = _prd?.Code ?? "";
                    PrdName = _prd?.Name ?? "";

                    return retVal;
                }
                else
                {
                    var mem = scaleMemory.value.GetProduct(connectionString);
                    // The memory slot exists but yields no product, so the line keeps whatever
                    // product fields it already had.
                    if (mem == null)
                    {
                        retVal.AddWarning("There is not such product. scale is sending invalid products");
                        return retVal;
                    }
                    // A valid memory product is loaded by the memory record's PrdGuid. Otherwise
                    // the default product is used when settings supply a non-empty guid.
                    if (scaleMemory != null &&
                        mem != null &&
                        mem.Id > 0)
                    {
                        _prd = ClsProduct.LoadData(scaleMemory.value.PrdGuid, connectionString).value;
                    }
                    else if (defaultPrdGuid != Guid.Empty)
                    {
                        _prd = ClsProduct.LoadData(defaultPrdGuid, connectionString).value;
                        sb.AppendLine("used default prd because cannot find prd!!!");
                    }

                    // Reaching the default product or an unusable product counts as a failed
                    // lookup. A diagnostic report is sent to the error log and the message
                    // channel, and then the whole lookup is retried.
                    if (_prd == null || _prd.Id <= 0 || _prd.Guid == defaultPrdGuid)
                    {

                        // This product, fetched by the memory's id, only feeds the report and
                        // never the line's fields.
                        var prd = ClsProduct.Get(mem.Id, connectionString).value;
                        sb.AppendLine("#کالا_در_ترازو_یافت_نشد#");
                        sb.AppendLine($"Im:{IM}//MemNo:{memid}//ScaleId:{ScaleId}");
                        sb.AppendLine($"ScaleMemExists:{scaleMemory?.value!=null}//MemNo:{scaleMemory?.value?.MemoryNumber??-1}//PrdGuid:{scaleMemory?.value?.PrdGuid.ToString()??""}");
                        sb.AppendLine($"PrdGuidOnScaleMem:{scaleMemory?.value?.PrdGuid??Guid.Empty}");
                        sb.AppendLine($"PrdIdOnScaleMem:{mem?.Id??-1}");
                        sb.AppendLine($"_prdIsNull:{_prd == null}");
                        sb.AppendLine($"_prd.Id:{_prd?.Id??-1}");
                        sb.AppendLine($"_prd.name:{_prd?.Name??""}");
                        sb.AppendLine($"_prd.Guid:{_prd?.Guid ?? Guid.Empty}");
                        sb.AppendLine($"TryCount:{tryCount}");
                        sb.AppendLine($"PrdGetById Guid:{prd?.Guid ?? Guid.Empty}//Name:{prd?.Name ?? "Null!!"}//Id:{prd?.Id ?? -1}");

                        WebErrorLog.ErrorLogInstance.StartLog(sb.ToString());
                        WebTelegramMessage.GetNp_Lk_bot().Sent2web(sb.ToString());

                        // The retried call's result is returned as is, so this call's field
                        // assignments below are skipped. Once tryCount reaches 0, the code falls
                        // through and assigns whatever was resolved.
                        if (tryCount > 0)
                        {
                            return await FillProductsInfo(connectionString, --tryCount);
                        }
                    }
                    // If no product was loaded, the guid falls back to the default and code and
                    // name become empty.
                    PrdGuid = _prd?.Guid ?? defaultPrdGuid;
                    PrdCode = _prd?.Code ?? "";
                    PrdName = _prd?.Name ?? "";
                    _prd = null;
                    sb = null;
                    return retVal;
                }
            }
            catch (Exception ex)
            {
                // Fields may already be partly assigned when the exception is caught.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                retVal.AddReturnedValue(ex);
            }
            return retVal;
        }



        /// <summary>
        /// Maps one reader row onto this line. Any cast failure, such as a DBNull in a non-nullable
        /// column, is logged and rethrown to the caller.
        /// </summary>
        private void LoadData(SqlDataReader dr, string connectionString)
        {
            try
            {
                // A closed reader leaves every field at its initial value.
                if (dr.IsClosed)
                {
                    return;
                }

                Id = (int)dr["ID"];

                // A DBNull converts to an empty string, so a null PrdGuid column leaves PrdGuid
                // empty until the default check at the end.
                if (!string.IsNullOrEmpty(dr["PrdGuid"].ToString()))
                {
                    PrdGuid = (Guid)dr["PrdGuid"];
                }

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
                // Null accounting columns copy the matching on-scale value. For example, a null
                // AccountingTax with Tax 90 gives AccountingTax 90. The on-scale values must
                // therefore be read first.
                if (!string.IsNullOrEmpty(dr["AccountingDiscount"].ToString()))
                {
                    AccountingDiscount = (decimal)dr["AccountingDiscount"];
                }
                else
                {
                    AccountingDiscount = DiscountOnScale;
                }

                if (!string.IsNullOrEmpty(dr["AccountingTax"].ToString()))
                {
                    AccountingTax = (decimal)dr["AccountingTax"];
                }
                else
                {
                    AccountingTax = TaxOnScale;
                }
                if (!string.IsNullOrEmpty(dr["AccountingTotalPrice"].ToString()))
                {
                    AccountingTotalPrice = (decimal)dr["AccountingTotalPrice"];
                }
                else
                {
                    AccountingTotalPrice = TotalPriceOnScale;
                }
                if (!string.IsNullOrEmpty(dr["AccountingUnitPrice"].ToString()))
                {
                    AccountingUnitPrice = (decimal)dr["AccountingUnitPrice"];
                }
                else
                {
                    AccountingUnitPrice = UnitPriceOnScale;
                }



                // A line without a product guid is attached to the default product from settings.
                if (PrdGuid == Guid.Empty)
                {
                    PrdGuid = CLSSettings.GetDefaultProductGuid(connectionString).value;
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                throw;
            }

        }






        public static ReturnedSaveFuncInfoWithValue<List<ClsScale_SaleDet>> GetAll(int sellId, int scaleId, string connectionString)
        {
            var retVal = new ReturnedSaveFuncInfoWithValue<List<ClsScale_SaleDet>>();

            try
            {
                // With no connection string, the result carries an error and its value stays null.
                if (String.IsNullOrEmpty(connectionString))
                {
                    retVal.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return retVal;
                }

                using SqlConnection cn = new SqlConnection(connectionString);
                using SqlCommand cmd = new SqlCommand("sp_Scale_SaleDetail_SelectRowBySellID", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@SaleID", sellId);
                cn.Open();

                using SqlDataReader dr = cmd.ExecuteReader();

                // The list is created only after the reader opens. A failure before this point
                // leaves value null, while a sale with no rows yields an empty list.
                retVal.value ??= new List<ClsScale_SaleDet>();

                while (dr.Read())
                {
                    // ScaleId comes from the caller because the detail row does not carry it.
                    ClsScale_SaleDet det = new ClsScale_SaleDet(dr, connectionString)
                    { ScaleId = scaleId };

                    retVal.value.Add(det);
                }
                dr.Close();
                cn.Close();
            }
            catch (Exception ex)
            {
                retVal.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);

            }

            return retVal;
        }

        /// <summary>
        /// Runs inside the caller's transaction and neither commits nor rolls back, so the caller
        /// decides the outcome based on the returned info.
        /// </summary>
        internal static ReturnedSaveFuncInfo Save(SqlTransaction tr, int masterId, IReportSaleDet det, string connectionString)
        {
            var retVal = new ReturnedSaveFuncInfo();
            try
            {
                if (String.IsNullOrEmpty(tr.Connection.ConnectionString))
                {
                    retVal.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + tr.Connection.ConnectionString);
                    return retVal;
                }

                // The accounting amounts are the on-scale amounts divided by the settings rate. A
                // rate of 0 throws a divide-by-zero exception, which ends up in the result as an
                // error.
                var retValDol = CLSSettings.GetZaribRial(connectionString);
                decimal zarib = 1 / retValDol.value;

                SqlCommand cmd = new SqlCommand("sp_Scale_SaleDetail_InsertByPrdGuid", tr.Connection, tr);
                cmd.CommandType = CommandType.StoredProcedure;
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




                // Math.Round with no mode rounds halves to even. With rate 10, a unit price of
                // 12345 becomes 1234.5 and then 1234. These values are written onto the passed
                // line before the insert runs, so they stay changed even if the insert fails.
                det.AccountingUnitPrice = Math.Round((det.UnitPriceOnScale * zarib), 0);
                det.AccountingDiscount = Math.Round((det.DiscountOnScale * zarib), 0);
                det.AccountingTax = Math.Round((det.TaxOnScale * zarib), 0);
                det.AccountingTotalPrice = Math.Round((det.TotalPriceOnScale * zarib), 0);




                cmd.Parameters.AddWithValue("@AccountingUnitPrice", det.AccountingUnitPrice);
                cmd.Parameters.AddWithValue("@AccountingDiscount", det.AccountingDiscount);
                cmd.Parameters.AddWithValue("@AccountingTax", det.AccountingTax);
                cmd.Parameters.AddWithValue("@AccountingTotalPrice", det.AccountingTotalPrice);



                // The procedure's first column of the first row is taken as the new detail id.
                var num = cmd.ExecuteScalar();

                // If no row comes back, det.Id is left unchanged. A non-int value makes the cast
                // throw, and that is recorded as an error.
                if (num != null)
                {
                    det.Id = (int)num;
                }
            }
            catch (Exception ex)
            {
                retVal.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }



            return retVal;
        }



        /// <summary>
        /// The accounting amounts stay decimal, while the on-scale amounts and the quantity are
        /// formatted with the current culture. The memory number shown is the PLU number, not IM.
        /// </summary>
        public FactorItemModel ToFactorModelDet()
        {
            return new FactorItemModel()
            {

                MemoryNumber = PluNo.ToString(),
                UnitPriceOnAccounting = AccountingUnitPrice,
                UnitPriceOnScale = UnitPriceOnScale.ToString(),

                RowSumOnAccounting = AccountingTotalPrice,
                RowSumOnScale = TotalPriceOnScale.ToString(),

                ProductCode = PrdCode,

                WeightOrCount = Qt.ToString()
            };
        }
    }
}
