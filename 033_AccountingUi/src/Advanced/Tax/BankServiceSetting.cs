/*
 * Keeps two kinds of bank template lists, Shaba templates and cheque QR parser templates, in step
 * between a web service and the local settings store for a given context guid. Each Update method
 * fetches the full list from the server and, if it is non-empty, writes it into the stored
 * setting's Templates before returning it. Each GetAll method serves the stored list when the
 * caller asks for the cache and it has entries, and otherwise falls back to the matching Update
 * method. Every method logs any exception and rethrows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Settings.Global;

namespace AccountingUi.Advanced.Tax
{
    public class BankServiceSetting
    {
        /// <summary>
        /// لیست شماره های شبا دریافت شدند و در کش ذخیره شددندذ.
        /// </summary>
        public static async Task<List<WebShabaTemplate>?> UpdateShabaFromServerAsync(string contextGuid, CancellationToken token = default)
        {
            try
            {
                List<WebShabaTemplate>? serverList = await WebShabaTemplate.GetAllAsync(token, 15000);

                // A null or empty server list leaves the stored setting unchanged and is returned
                // as is, so callers can get null or an empty list here.
                if (serverList?.Any() == true)
                {
                    ShabaNumberSetting setting = await
                        LocalSettingBusiness.GetShabaListAsync(contextGuid, isLoadCache: false, token: token);

                    // When nothing is stored yet a fresh setting is created; otherwise only
                    // Templates is replaced and the setting's other properties are kept.
                    setting ??= new();
                    setting.Templates = serverList;

                    var resultSetSetting = await LocalSettingBusiness.SetShabaSettingsAsync(contextGuid, setting);
                    if (resultSetSetting.HasError)
                    {
                        // Null here means the server list was fetched but could not be saved, so
                        // callers cannot tell it apart from a null server response.
                        return null;
                    }
                }

                return serverList;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // The bare throw keeps the original stack trace after logging; a cancelled token
                // also lands here, so cancellations are logged too.
                throw;
            }
        }

        /// <summary>
        /// لیست قالب های QR چک دریافت شدند و در کش ذخیره شدند.
        /// </summary>
        public static async Task<List<WebChequeQrParserTemplate>?> UpdateChequeQrFromServerAsync(string contextGuid, CancellationToken token = default)
        {
            try
            {
                List<WebChequeQrParserTemplate>? serverList = await WebChequeQrParserTemplate.GetAllAsync(token, 15000);

                if (serverList?.Any() == true)
                {
                    ChequeQrSetting setting = await
                        LocalSettingBusiness.GetChequeQrListAsync(contextGuid, isLoadCache: false, token: token);

                    // Same as the Shaba path: an existing setting keeps everything but its
                    // Templates.
                    setting ??= new();
                    setting.Templates = serverList;

                    var resultSetSetting = await LocalSettingBusiness.SetChequeQrSettingsAsync(contextGuid, setting);
                    if (resultSetSetting.HasError)
                    {
                        return null;
                    }
                }

                return serverList;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// The result can still be null: the Update call returns null when the server gives nothing
        /// or the save fails.
        /// </summary>
        public static async Task<List<WebShabaTemplate>> GetAllShabaAsync(string contextGuid, bool isLoadCache, CancellationToken token = default)
        {
            try
            {
                List<WebShabaTemplate> result = new();

                if (isLoadCache)
                {
                    var cacheList = (await LocalSettingBusiness.GetShabaListAsync(
                        contextGuid, isLoadCache: false, token: token))?.Templates;

                    // An empty stored list counts as missing, so an empty cache always triggers a
                    // server fetch.
                    if (cacheList?.Any() == true)
                    {
                        result = cacheList;
                    }
                    else
                    {
                        result = await UpdateShabaFromServerAsync(contextGuid, token);
                    }
                }
                else
                {
                    // Skipping the cache still overwrites the stored templates whenever the server
                    // returns entries.
                    result = await UpdateShabaFromServerAsync(contextGuid, token);
                }

                return result;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Works like GetAllShabaAsync for cheque QR templates, including the null result from a
        /// failed save.
        /// </summary>
        public static async Task<List<WebChequeQrParserTemplate>> GetAllChequeQrAsync(string contextGuid, bool isLoadCache, CancellationToken token = default)
        {
            try
            {
                List<WebChequeQrParserTemplate> result = new();

                if (isLoadCache)
                {
                    var cacheList = (await LocalSettingBusiness.GetChequeQrListAsync(
                        contextGuid, isLoadCache: false, token: token))?.Templates;

                    if (cacheList?.Any() == true)
                    {
                        result = cacheList;
                    }
                    else
                    {
                        result = await UpdateChequeQrFromServerAsync(contextGuid, token);
                    }
                }
                else
                {
                    result = await UpdateChequeQrFromServerAsync(contextGuid, token);
                }

                return result;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
