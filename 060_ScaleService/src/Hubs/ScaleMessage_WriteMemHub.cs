/*
 * Exposes scale write-memory messages to SignalR clients through thin wrappers over static
 * ClsScaleMessage_WriteMem calls. These use the connection string read at construction. Each
 * method turns an exception into an error result, which the read methods tag with their own name,
 * so clients receive a result object rather than a hub exception. GetAllAsync and SaveAsync pass
 * Context.ConnectionAborted, which is cancelled when the client disconnects. After a save, the hub
 * loads the item's scale info and, if it is found, calls Force2WriteMem on the shared
 * CalmeniaManagerStore for that scale.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities.Interfaces;
using ScaleDal_CSharp.Classes;
using ScaleService.Services;
using Serilog;

namespace ScaleService.Hubs
{
    /// <summary>
    /// SignalR builds a fresh instance of this hub for every invocation, so the injected fields
    /// hold no state from one call to the next.
    /// </summary>
    public class ScaleMessage_WriteMemHub : Hub
    {
        private readonly string connectionString;
        private readonly ILogger logger;
        private readonly CalmeniaManagerStore managerStore;

        public ScaleMessage_WriteMemHub(ConnectionStringOptions conProvider, CalmeniaManagerStore managerStore, LogCache loggerFactory)
        {
            using JaegerMonitor j = new();
            connectionString = conProvider.Default;
            logger = loggerFactory.Get("scale");
            this.managerStore = managerStore;
        }

        /// <summary>
        /// Returns true whatever the message is, including null; the argument is not read.
        /// </summary>
        public bool PingPong(string message)
        {
            return true;
        }

        public async Task<ReturnedSaveFuncInfo> Delete(int id, bool writeInScaleMemoryHistory)
        {
            using JaegerMonitor jg = new();
            try
            {
                throw new NotImplementedException("این تابع نباید رکوردی از دیتابیس حذف کند بلکه باید در دیتابیس درج کند که برای این ترازو و این حافظه کالایی در نظر گرفته نشده که در ترازو هم حذف بشه.");
            }
            catch (Exception ex)
            {
                // The exception thrown in the try block is caught right here, so callers always
                // receive an error result carrying its message.
                logger.Error(ex, "");
                ex.StartLog();
                ReturnedSaveFuncInfo r = new();
                r.AddError(ex.Message);
                return r;
            }
        }

        public async Task<ReturnedSaveFuncInfo> DeleteAll()
        {
            using JaegerMonitor jg = new();
            try
            {

                // Only the connection string is passed, with no scale or filter argument. The
                // manager store is not forced afterwards.
                return ClsScaleMessage_WriteMem.DeleteAll(connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                ex.StartLog();
                ReturnedSaveFuncInfo r = new();
                r.AddError(ex.Message);
                return r;
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<IScaleMessage_WriteMem>>> GetAll(ConnectionType type, int max)
        {
            using JaegerMonitor jg = new();
            try
            {
                // Here type and max are passed through unchanged, and no cancellation token is
                // given, unlike GetAllAsync below.
                return ClsScaleMessage_WriteMem.GetAll(type, max, connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                ex.StartLog();
                ReturnedSaveFuncInfoWithValue<List<IScaleMessage_WriteMem>> r = new();
                r.AddError(ex.Message, nameof(GetAll));
                return r;
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<IScaleMessage_WriteMem>>> GetAllAsync(short? scaleId, int max, bool updateTryCount)
        {
            using JaegerMonitor jg = new();
            try
            {
                // The nullable short is widened to int? with null kept as null, so a scaleId of 7
                // arrives as 7 and a missing one as null. If the client disconnects,
                // ConnectionAborted is cancelled, and any exception raised from that is caught
                // below like any other.
                return await ClsScaleMessage_WriteMem.GetAllAsync(
                    scaleId == null ? null : (int)scaleId, max, updateTryCount, connectionString, Context.ConnectionAborted);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                ex.StartLog();
                ReturnedSaveFuncInfoWithValue<List<IScaleMessage_WriteMem>> r = new();
                r.AddError(ex.Message, nameof(GetAllAsync));
                return r;
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<ClsScaleMessage_WriteMem?>> GetAsync(int id)
        {
            using JaegerMonitor jg = new();
            try
            {
                // Like GetAll, this read passes no cancellation token. The value type is the
                // concrete ClsScaleMessage_WriteMem? rather than the interface.
                return await ClsScaleMessage_WriteMem.GetAsync(id, connectionString);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                ex.StartLog();
                ReturnedSaveFuncInfoWithValue<ClsScaleMessage_WriteMem?> r = new();
                r.AddError(ex.Message, nameof(GetAsync));
                return r;
            }
        }


        public async Task<ReturnedSaveFuncInfo> SaveAsync(ClsScaleMessage_WriteMem item)
        {
            using JaegerMonitor j = new();
            try
            {
                // The save finishes first, and the scale lookup runs only if it completed without
                // throwing.
                var r = await ClsScaleMessage_WriteMem.SaveAsync(item, connectionString, Context.ConnectionAborted);
                // If LoadData returns null, the ?. operator leaves ml null and Force2WriteMem is
                // skipped. If the lookup or conversion throws, the catch returns an error result
                // even though the item is already saved.
                var ml = ClsScaleInfo.LoadData(item.ScaleId, connectionString)?.value.ToMicroScaleInfo();
                if (ml != null)
                    managerStore.Force2WriteMem((MicroScaleInfo)ml);
                return r;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                ex.StartLog();
                ReturnedSaveFuncInfo r = new();
                r.AddError(ex.Message);
                return r;
            }
        }
    }
}
