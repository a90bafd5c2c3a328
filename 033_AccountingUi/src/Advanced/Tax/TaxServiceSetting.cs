/*
 * Downloads tax reference lists (units, errors, currencies and custom info) from a server and
 * stores each in a per-context local settings record, returning what was downloaded. Each Update
 * method fetches its list, loads the context's current settings object, replaces that object's
 * list and saves it back; a failed save makes the method return null instead of the data. The
 * GetAll methods for units, currencies and custom info either read the cached list first and go to
 * the server only when it is missing or empty, or go straight to the server. Every method logs an
 * exception through WebErrorLog and then rethrows it, so callers still see the failure.
 */
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using static PacketParser.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;


namespace AccountingUi.Advanced.Tax
{
    public class TaxServiceSetting
    {
        #region Unit

        /// <summary>
        /// Refreshes the cached unit list for contextGuid and returns the downloaded list. A null
        /// result can mean the save failed, or that the server returned null.
        /// </summary>
        public static async Task<List<WebTaxUnit>> UpdateUnitFromServerAsync(string contextGuid,
            System.Threading.CancellationToken token = default)
        {
            try
            {
                var data = await WebTaxUnit.GetAllAsync(token);
                // Only this refresh checks for data before saving, so an empty or null download
                // leaves the cached units untouched. The other Update methods always overwrite
                // their cache, even with an empty list.
                if (data?.Any() == true)
                {
                    var taxUnit = await EntityCache.Business.LocalSettingBusiness.GetTaxUnitsAsync(contextGuid);
                    taxUnit.UnitList = data;
                    var resp = await EntityCache.Business.LocalSettingBusiness.SetTaxUnitsAsync(contextGuid, taxUnit);
                    if (resp.HasError)
                    {
                        // Here the download succeeded but the save did not, so null is returned
                        // and the downloaded list is dropped.
                        return null;
                    }
                }

                return data;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                // A bare throw rethrows the original exception with its stack trace intact after
                // logging.
                throw;
            }
        }

      /// <summary>
      /// With isLoadCache true the cached list is preferred. With false the server is always
      /// queried and the cache is overwritten as a side effect.
      /// </summary>
      public static async Task<List<WebTaxUnit>>  GetAllUnitAsync(string contextGuid,
            bool isLoadCache,
            System.Threading.CancellationToken token = default)
        {
            try
            {
                // Both branches replace this empty list, so the method can still return null when
                // the refresh fails to save.
                List<WebTaxUnit> data = new List<WebTaxUnit>();
                if (isLoadCache)
                {
                    var mt = await EntityCache.Business.LocalSettingBusiness.GetTaxUnitsAsync(contextGuid);
                    data = mt?.UnitList;
                    // An empty cached list counts as missing. A context whose server list is empty
                    // therefore queries the server again on every cached call.
                    if (data == null || !data.Any())
                    {
                        data = await UpdateUnitFromServerAsync(contextGuid, token);
                    }
                }
                else
                {
                    // Going through UpdateUnitFromServerAsync rather than the raw download keeps
                    // the cache in step with what is returned.
                    data = await TaxServiceSetting.UpdateUnitFromServerAsync(contextGuid, token);
                }

                return data;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }
        #endregion
        #region Error

        /// <summary>
        /// Error codes have no cache-first getter here, so callers reach the cache only through
        /// this refresh.
        /// </summary>
        public static async Task<List<PacketParser.Entities.Accounting.WebTaxErrors>> UpdateErrorsFromServerAsync(string contextGuid,
            System.Threading.CancellationToken token = default)
        {
            try
            {
                // Unlike the unit download, this call passes a second argument, 30000, to
                // GetAllAsync.
                var data = await PacketParser.Entities.Accounting.WebTaxErrors.GetAllAsync(token, 30000);
                var taxUnit = await EntityCache.Business.LocalSettingBusiness.GetTaxErrorsAsync(contextGuid);
                // The error list is replaced without checking the download, so a null or empty
                // result overwrites any cached errors.
                taxUnit.ErrorList = data;
                var resp = await EntityCache.Business.LocalSettingBusiness.SetTaxErrorsAsync(contextGuid, taxUnit);
                if (resp.HasError)
                {
                    return null;
                }

                return data;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

     

        #endregion
        #region Currency

       
        public static async Task<List<PacketParser.Entities.Accounting.TaxService.WebTaxCurrency>>
            UpdateCurrencyFromServerAsync(string contextGuid, System.Threading.CancellationToken token = default)
        {
            try
            {
                var data = await PacketParser.Entities.Accounting.TaxService.WebTaxCurrency.GetAllAsync(token, 30000);
                var currency =  await EntityCache.Business.LocalSettingBusiness.GetTaxCurrencyAsync(contextGuid);
                // The currency list is replaced unconditionally and then saved, following the same
                // pattern as errors.
                currency.Data = data;
               var resp =  await EntityCache.Business.LocalSettingBusiness.SetTaxCurrencySettingsAsync(contextGuid,
                    currency);
               if (resp.HasError)
               {
                   return null;
               }
               return data;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }
        /// <summary>
        /// Mirrors GetAllUnitAsync for currencies: the cache is used when it is allowed and not
        /// empty, and the server otherwise.
        /// </summary>
        public static async Task<List<PacketParser.Entities.Accounting.TaxService.WebTaxCurrency>>
    GetAllCurrencyAsync(string contextGuid,
        bool isLoadCache,
        System.Threading.CancellationToken token = default)
        {
            try
            {
                List<PacketParser.Entities.Accounting.TaxService.WebTaxCurrency> data =
                    new List<PacketParser.Entities.Accounting.TaxService.WebTaxCurrency>();
                if (isLoadCache)
                {
                    var mt = await EntityCache.Business.LocalSettingBusiness.GetTaxCurrencyAsync(contextGuid);
                    data = mt?.Data;
                    // As with units, a null settings object, a null list and an empty list all
                    // fall through to a server refresh.
                    if (data == null || !data.Any())
                    {
                        data = await UpdateCurrencyFromServerAsync(contextGuid, token);
                    }
                }
                else
                {
                    // Forcing a refresh also rewrites the cached currency settings for this
                    // context.
                    data = await TaxServiceSetting.UpdateCurrencyFromServerAsync(contextGuid, token);
                }

                return data;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }
        #endregion
        #region CustomInfo

        public static async Task<List<PacketParser.Entities.Accounting.TaxService.WebTaxCustomInfo>>
            UpdateCustomInfoFromServerAsync(string contextGuid, System.Threading.CancellationToken token = default)
        {
            try
            {
                var data = await PacketParser.Entities.Accounting.TaxService.WebTaxCustomInfo.GetAllAsync(token, 30000);
                var taxUnit = await EntityCache.Business.LocalSettingBusiness.GetTaxCustomInfoAsync(contextGuid);
                // The custom info list is overwritten even when the download is empty, which sends
                // later cached reads back to the server.
                taxUnit.Data = data;
                var resp = await EntityCache.Business.LocalSettingBusiness.SetTaxCustomInfoSettingsAsync(contextGuid,
                    taxUnit);
                if (resp.HasError)
                {
                    return null;
                }

                return data;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Same cache-then-server flow as the unit and currency getters. A null return comes from a
        /// failed save during the fallback refresh.
        /// </summary>
        public static async Task<List<PacketParser.Entities.Accounting.TaxService.WebTaxCustomInfo>>
GetAllCustomInfoAsync(string contextGuid,
    bool isLoadCache,
    System.Threading.CancellationToken token = default)
        {
            try
            {
                List<PacketParser.Entities.Accounting.TaxService.WebTaxCustomInfo> data =
                    new List<PacketParser.Entities.Accounting.TaxService.WebTaxCustomInfo>();
                if (isLoadCache)
                {
                    var mt = await EntityCache.Business.LocalSettingBusiness.GetTaxCustomInfoAsync(contextGuid);
                    data = mt?.Data;
                    if (data == null || !data.Any())
                    {
                        data = await UpdateCustomInfoFromServerAsync(contextGuid, token);
                    }
                }
                else
                {
                    data = await TaxServiceSetting.UpdateCustomInfoFromServerAsync(contextGuid, token);
                }

                return data;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }


        #endregion
    }
}
