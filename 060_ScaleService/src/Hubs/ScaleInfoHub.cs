/*
 * A SignalR hub for scale records stored in the database. Each method passes the connection string
 * from ConnectionStringOptions.Default to a static ClsScaleInfo call. When that call throws, the
 * method logs the exception and returns a result object carrying the message, so clients get an
 * error value instead of a hub exception. Save also rejects a scale that claims the server's own
 * port, and it resets the background service after storing the record. GetStatus answers whether a
 * scale is connected: bank connection types count as connected, and any other scale is looked up
 * in the shared connection manager.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using ScaleDal_CSharp.Classes;
using Serilog;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.Entities;
using System.Collections.Generic;
using PacketParser;
using System.Runtime.CompilerServices;

namespace ScaleService.Hubs
{
    public class ScaleInfoHub: Hub<IScaleInfoHubClient>
    {
        /// <summary>
        /// Read once per hub instance; every data call in this hub uses this same string.
        /// </summary>
        readonly string connectionString;
        readonly ILogger logger;
        readonly CalmeniaBackgroundService service;
        readonly ScaleConnectionManager connectionManager;
        readonly ServerEffectiveConfig effectiveConfig;

        public ScaleInfoHub(ConnectionStringOptions conProvider, CalmeniaBackgroundService service, ScaleConnectionManager connectionManager, ServerEffectiveConfig effectiveConfig, LogCache loggerFactory)
        {
            connectionString = conProvider.Default;
            // The "scale" log is the same one ScaleMemoryHub requests, so errors from both hubs
            // land together.
            logger = loggerFactory.Get("scale");
            this.service = service;
            this.connectionManager = connectionManager;
            this.effectiveConfig = effectiveConfig;
        }
        /// <summary>
        /// Get, GetByIp and GetByScaleNumber differ only in the key handed to
        /// ClsScaleInfo.LoadData. Each catch writes to the logger and to WebErrorLog before
        /// wrapping ex.Message.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<IScaleInfo>> Get(int id)
        {
            try
            {
                return ClsScaleInfo.LoadData(id, connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                return new ReturnedSaveFuncInfoWithValue<IScaleInfo>().AddError(ex.Message);
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<IScaleInfo>> GetByIp(string ip)
        {
            try
            {
                return ClsScaleInfo.LoadData(ip, connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                return new ReturnedSaveFuncInfoWithValue<IScaleInfo>().AddError(ex.Message);
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<IScaleInfo>> GetByScaleNumber(string scaleNo)
        {
            try
            {
                // The false argument is what selects this overload over the string-by-IP one; it
                // is passed unchanged.
                return ClsScaleInfo.LoadData(scaleNo, false, connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                return new ReturnedSaveFuncInfoWithValue<IScaleInfo>().AddError(ex.Message);
            }

        }

        public async Task<ReturnedSaveFuncInfo> Delete(ClsScaleInfo item)
        {
            try
            {
                return ClsScaleInfo.Delete(item, connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                // The catch builds a typed ReturnedSaveFuncInfoWithValue and returns it through
                // the ReturnedSaveFuncInfo signature, as CheckValidation and Save also do.
                return new ReturnedSaveFuncInfoWithValue<IScaleInfo>().AddError(ex.Message);
            }
        }

        /// <summary>
        /// Ignores its argument and always returns true, so a client can confirm the hub answers
        /// without touching the database.
        /// </summary>
        public bool PingPong(string message)
        {
            return true;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<IScaleInfo>>> GetAll()
        {
            try
            {
                return ClsScaleInfo.ListAll(connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                return new ReturnedSaveFuncInfoWithValue<List<IScaleInfo>>().AddError(ex.Message);
            }
        }

        /// <summary>
        /// Only validates the item through ClsScaleInfo.CheckValidationAsync; nothing is stored
        /// here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidation(ClsScaleInfo item)
        {
            try
            {
                return await ClsScaleInfo.CheckValidationAsync(item, connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                return new ReturnedSaveFuncInfoWithValue<IScaleInfo>().AddError(ex.Message);
            }
        }
        public async Task<ReturnedSaveFuncInfoWithValue<List<IScaleInfo>>> GetAllKarins()
        {
            try
            {
                return await ClsScaleInfo.ListAllKarins(connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                return new ReturnedSaveFuncInfoWithValue<List<IScaleInfo>>().AddError(ex.Message);
            }
        }
        public async Task<ReturnedSaveFuncInfo> Save(ClsScaleInfo info)
        {
            try
            {
                // The check compares text: with server port 5000, an IpSerialPortName of "5000" is
                // rejected before any save, while "COM3" or "5001" passes.
                if (info.IpSerialPortName == effectiveConfig.Port.ToString())
                {
                    return new ReturnedSaveFuncInfo().AddError("ترازو با پورت برابر با پورت سرور نامعتبر است.");
                }

                var res = await ClsScaleInfo.SaveAsync(info, connectionString);
                // Runs only after SaveAsync returns without throwing. The return value res is not
                // inspected, so a result that carries errors still triggers the reset.
                service.ResetService();

                return res;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                return new ReturnedSaveFuncInfoWithValue<IScaleInfo>().AddError(ex.Message);
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<bool>> GetStatus(ClsScaleInfo info)
        {
            // Created before the try so the catch can add its error to the same object. In that
            // case value is left at whatever the constructor set.
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                // Scales of type Bank or OnlineBank report true without consulting the connection
                // manager.
                if (info.ConnetcionType == ConnectionType.Bank || info.ConnetcionType == ConnectionType.OnlineBank)
                {
                    ret.value = true;
                    return ret;
                }
                // The scale counts as connected only if its micro-info key is present in the
                // manager, so a saved scale with no live connection reports false.
                ret.value = connectionManager.ContainsKey(info.ToMicroScaleInfo());
            }
            catch (Exception ex)
            {
                // This catch logs with a message but does not call WebErrorLog, unlike the other
                // methods here.
                logger.Error(ex, "Could not read status of scale");
                ret.AddError(ex.Message);
            }
            return ret;
        }
    }
}
