/*
 * A SignalR hub for scale memory entries, which are keyed by scale id, product and memory number.
 * Most methods forward to a ClsScaleMemory call with the configured connection string. They catch
 * exceptions, log them to the "scale" log and WebErrorLog, and return an error result. DeleteAsync
 * and the two save methods pass Context.ConnectionAborted, so the database work can be cancelled
 * when the client disconnects. SaveAsync also reloads the owning scale; if that scale is of
 * CalmeniaVirtualType, it asks the CalmeniaManagerStore to write the memory to the device.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using ScaleDal_CSharp.Classes;
using Serilog;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces;
using System.Collections.Generic;
using PacketParser;
using ScaleService.Services;

namespace ScaleService.Hubs
{
    public class ScaleMemoryHub: Hub
    {
        readonly string connectionString;
        readonly ILogger logger;
        /// <summary>
        /// Used only by SaveAsync, to push memory to CalmeniaVirtualType scales.
        /// </summary>
        private readonly CalmeniaManagerStore managerStore;

        public ScaleMemoryHub(ConnectionStringOptions conProvider, LogCache loggerFactory, CalmeniaManagerStore managerStore)
        {
            connectionString = conProvider.Default;
            logger = loggerFactory.Get("scale");
            this.managerStore = managerStore;
        }

        public bool PingPong(string message)
        {
            return true;
        }

        /// <summary>
        /// prdGuid and memNo may be null and are passed through unchanged.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ClsScaleMemory>> GetAsync(int scaleId, Guid? prdGuid, int? memNo)
        {
            try
            {
                return await ClsScaleMemory.GetAsync(scaleId, prdGuid, memNo, connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                return new ReturnedSaveFuncInfoWithValue<ClsScaleMemory>().AddError(ex.Message);
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<ClsScaleMemory>>> GetAll()
        {
            try
            {
                return await ClsScaleMemory.GetAllAsync(connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                return new ReturnedSaveFuncInfoWithValue<List<ClsScaleMemory>>().AddError(ex.Message);
            }
        }

        /// <summary>
        /// Synchronous despite the Task signature. The two scale ids are short, unlike the int
        /// scaleId taken by GetAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CopyMem(short scaleId1, short scaleId2)
        {
            try
            {
                return ClsScaleMemory.CopyMem(scaleId1, scaleId2, connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                return new ReturnedSaveFuncInfo().AddError(ex.Message);
            }
        }

        public async Task<ReturnedSaveFuncInfo> DeleteAsync(short scaleId, int prdId, int memNo)
        {
            try
            {
                // Disconnecting the client cancels this token, which can end the delete early; the
                // resulting exception is caught and returned as an error.
                return await ClsScaleMemory.DeleteAsync(scaleId, prdId, memNo, connectionString, Context.ConnectionAborted);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                return new ReturnedSaveFuncInfo().AddError(ex.Message);
            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveAsync(ClsScaleMemory item)
        {
            // Results are accumulated into this one object, so errors from the save and from the
            // scale lookup both show in ret.HasError.
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // The memory row is written first so that the later device push sends already
                // stored data.
                ret.AddReturnedValue(await item.SaveAsync(connectionString, Context.ConnectionAborted));
                // The owning scale is reloaded by ScaleId to find its connection type; the memory
                // item itself does not provide it.
                var scale = ClsScaleInfo.LoadData(item.ScaleId, connectionString);
                ret.AddReturnedValue(scale);
                // The device push happens only when nothing failed so far, the scale was found and
                // its type is CalmeniaVirtualType. For any other scale the save touches only the
                // database.
                if (!ret.HasError && scale.value != null && scale.value.ConnetcionType == ConnectionType.CalmeniaVirtualType)
                {
                    // Inner try: if the device write fails, the failure is logged but not added to
                    // ret, so the caller still sees the successful database save.
                    try
                    {
                        managerStore.Force2WriteMem(scale.value.ToMicroScaleInfo());
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex, "");
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is added to the existing ret rather than a new result, keeping
                // whatever values were accumulated before the failure.
                ret.AddReturnedValue(ex);
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
            }
            return ret;
        }

        /// <summary>
        /// Saves the memory entry together with product data and a default price type. Unlike
        /// SaveAsync, it does not reload the scale or push to a device.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveWithProductAsync(ClsScaleMemory item, WebProduct prd, EnPriceType defultPriceType)
        {
            try
            {
                return await item.SaveAsync(prd, defultPriceType, connectionString, Context.ConnectionAborted);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                return new ReturnedSaveFuncInfo().AddError(ex.Message);
            }
        }

        /// <summary>
        /// Asks ClsScaleMemory whether memNo is acceptable for the scale and returns that result
        /// unchanged.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ValidMemoryNumber(short scaleId, int memNo)
        {
            try
            {
                return ClsScaleMemory.ValidMemoryNumber(scaleId, memNo, connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                return new ReturnedSaveFuncInfo().AddError(ex.Message);
            }
        }

        /// <summary>
        /// productId arrives as a string here, while GetAsync takes the product as a Guid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<int>> SuggestNextMemoryNoAsync(int scaleId, string productId)
        {
            try
            {
                return await ClsScaleMemory.SuggestNextMemoryNoAsync(scaleId, productId, connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                // On failure, value is set to -1 so it cannot pass for a suggested memory number
                // even if the caller ignores the error.
                return new ReturnedSaveFuncInfoWithValue<int>() { value = -1 }.AddError(ex.Message);// also that will return -1
            }
        }
    }
}
