/*
 * Polls a Dibal sales database for sale rows not yet sent and turns the rows from each read into
 * one ClsScale_Sales record, saved through the scale connection. It then hands that record to the
 * message aggregator for the record's scale number. The public ReadSalesAsync first runs
 * StartDibalFendadorAsync on the Dibal connection, then calls the private ReadSalesAsync in a loop
 * until the token is cancelled or IsDisposed is true. The private overload finds the scale from
 * the first row's scale number and each row's product from its item code, falling back to a
 * default product Guid. It also finds each product's memory slot on that scale. CheckRunScript
 * separately runs the DibalSqlScript resource against the Dibal connection.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using ScaleDal_CSharp.Classes;
using ScaleDal_CSharp.Properties;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using static System.Net.Mime.MediaTypeNames;

namespace ScaleDal_CSharp.Dibal
{
    public class DibalScale
    {

        /// <summary>
        /// Checked on each pass of the polling loop; once it is true, the loop returns without
        /// logging.
        /// </summary>
        private bool _IsDisposed = false;
        public bool IsDisposed { get { return _IsDisposed; } }
        /// <summary>
        /// _dibalCn is the connection used to read sales and run scripts. _scaleConnection is used
        /// for scale info, products, scale memory and saved sales.
        /// </summary>
        private string _dibalCn = "";
        private string _scaleConnection = "";
            
        private BaseScaleSettings _setting;
        /// <summary>
        /// Guid of the product used instead when a sale's item code matches no product.
        /// </summary>
        private Guid _defPrdGuid;

        public DibalScale(string dibalCn,string scaleConnection,BaseScaleSettings setting,Guid defPrdGuid)
        {
            _dibalCn = dibalCn;
            _scaleConnection = scaleConnection;

            _setting = setting;
            _defPrdGuid = defPrdGuid;
        }

        #region Api


        /// <summary>
        /// Runs until the token is cancelled. An error from StartDibalFendadorAsync is thrown, so
        /// the general catch ends the method before any polling starts. After a read that returns
        /// data, the next read follows at once. An error or empty result waits one second first,
        /// and a cancel during that wait raises OperationCanceledException, which is logged as the
        /// finish.
        /// </summary>
        public async Task ReadSalesAsync(ILogger logger,CancellationToken token)
        {
            logger.Information("start read");

            try
            {

                //runscript:
                (await Classes.RunScript.StartDibalFendadorAsync(_dibalCn)).throwExceptionIfError();


                while (!token.IsCancellationRequested)
                {

                    if (IsDisposed)
                        return;

                    var dataRet = await ReadSalesAsync(logger);
                    if (!dataRet.HasError && dataRet.value != null)
                    {
                        // A new FactorModel is passed on, together with scale info loaded again by
                        // the saved record's ScaleId. NewFactor is skipped when GetInstance
                        // returns null for the parsed scale number.
                        FactorModel sl = new FactorModel();
                        var scaleRet =ClsScaleInfo.LoadData(dataRet.value.ScaleId, _scaleConnection);
                        MessageAggregatorInstance.GetInstance(dataRet.value.ScaleNo.ParseToInt(0))?.NewFactor(sl, scaleRet.value.ToMicroScaleInfo());

                    }
                    else
                    {
                        await Task.Delay(1000,token);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                logger.Error("finished because of token has been cancelled!!!");
                Log.Error("finished because of token has been cancelled!!!");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "Error in DibalScale.ReadSales");
            }

        }

        /// <summary>
        /// Builds and saves one sales record from all rows pending at this moment. An empty result
        /// is reported as an error, which the caller treats as a reason to wait. Any lookup error
        /// stops the whole batch and returns that error, and no record is saved.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<ClsScale_Sales>> ReadSalesAsync(ILogger logger)
        {
            ReturnedSaveFuncInfoWithValue<ClsScale_Sales> res = new ReturnedSaveFuncInfoWithValue<ClsScale_Sales>();
            try
            {
                var ret = ClsDibalSales.GetNextNotSent2NPScale(_dibalCn);
                if (ret.HasError)
                {
                    res.AddReturnedValue(ret);
                    return res;
                }
                if (ret.value == null || ret.value.Count == 0)
                {
                    logger.Error("no data / lst is null or empty");
                    Log.Error("no data / lst is null or empty");
                    res.AddError("داده ای وجود ندارد");
                    return res;
                }
                else
                {
                    logger.Information($"data exists count:{ret.value?.Count ?? 0}");
                }

                List<ClsScale_SaleDet> lstSalesDets = new List<ClsScale_SaleDet>();
                // The first row's scale number is used to load the scale for every row in the
                // batch.
                int scaleNo = ret.value[0].ScaleNO;
                var scale = ClsScaleInfo.LoadData(scaleNo.ToString(), true, _scaleConnection);
                if (scale.HasError)
                {
                    res.AddReturnedValue(scale);
                    return res;
                }
                logger.Information($"ScaleInfo:{scale?.value?.Name}//ScaleNo:{scaleNo}");


                foreach (var item in ret.value)
                {
                    var pro = ClsProduct.Get(item.ItemCode.ToString(), _scaleConnection);
                    if (pro.HasError)
                    {
                        res.AddReturnedValue(pro);
                        return res;
                    }
                    // When the lookup succeeds but finds no product, the default product is used,
                    // so an unknown item code still produces a line.
                    if (pro.value == null)
                    {
                        var defPrdGuid = _defPrdGuid;
                        pro = ClsProduct.LoadData(defPrdGuid, _scaleConnection);
                    }
                    int productId = pro.value.Id;
                    var dataRet = await ClsScaleMemory.GetAsync(scale.value.Id, pro.value.Guid, null, _scaleConnection);
                    if (dataRet.HasError)
                    {
                        res.AddReturnedValue(dataRet);
                        return res;
                    }
                    string barcode = pro.value.Code;
                    string productName = pro.value.Name;
                    // The memory number found for this product on this scale fills both IM and
                    // PluNo.
                    int plu = dataRet.value.MemoryNumber;

                    var fct = new ClsScale_SaleDet()
                    {
                        IM = plu,
                        Qt = item.Amount,
                        UnitPriceOnScale = item.UnitPrice,
                        TotalPriceOnScale = item.RowFinalPrice,
                        PrdCode = barcode,
                        PrdName = productName,
                        PluNo = plu,
                        Order = (Int16)item.ReceipLine,
                        UnitName = ""
                    };

                    lstSalesDets.Add(fct);

                }
                // The header values come from the first row: vendor, receipt, VAT, total discount,
                // DateM and ID, with ID cast to int. DateTime.Now is passed next to DateM.
                res.value = new ClsScale_Sales(lstSalesDets, scaleNo.ToString(), ret.value[0].VendorNO.ToString(),
                    ret.value[0].Receipt, scale.value.IpSerialPortName,
                    ret.value[0].Vat, ret.value[0].TotalDiscount, ret.value[0].DateM, DateTime.Now,(int)ret.value[0].ID, "",_scaleConnection);


                var ip = await ClsScale_Sales.SaveAsync(res.value, _scaleConnection);
                // The save result is merged into ret, which held no error at this point. A
                // HasError here can therefore only come from the save, and it is copied into res.
                // res.value is returned in either case.
                ret.AddReturnedValue(ip);
                if (ret.HasError)
                {
                    res.AddReturnedValue(ret);
                }

              
            }
            catch(OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled("token is Cancelled!");
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, "Error in DibalScale.Readsales_ function");
            }

            return res;
        }

        /// <summary>
        /// Runs the DibalSqlScript resource against the Dibal connection with integrated security,
        /// passing 30 as the last argument. Errors are logged and returned, not thrown.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RunScriptsAsync()
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await JallaLio.AssistanceClasses.RunScript.Instance.RunAsync(null, "ScaleDalScripts", false,
                   ENSource.IntegratedSecuirty, Resources.DibalSqlScript, _dibalCn, 30));

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "Error in DibalScale.RunScripts function");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        #endregion

        /// <summary>
        /// Public entry to RunScriptsAsync. It wraps the call in a second result, so an exception
        /// that escapes it is also logged and returned.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckRunScript()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                res.AddReturnedValue(await RunScriptsAsync());
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }


    }

}
