/*
 * Exposes product group operations to SignalR clients. Each hub method makes one static
 * ClsPrdGroup call inside a JaegerMonitor scope, and data calls get the connection string the
 * constructor read. No method lets an exception reach the client. The catch blocks log it to the
 * "scale" Serilog logger and to the WebErrorLog singleton, then return a new result object whose
 * only content is the exception message. Get, Delete and GetAll await asynchronous data calls.
 * GetByName, CheckValidation and Save call members whose results are returned directly, so those
 * finish before their Task is handed back.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces;
using ScaleDal_CSharp.Classes;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ScaleService.Hubs
{
    public class ProductGroupHub : Hub
    {
        /// <summary>
        /// Filled in the constructor. SignalR creates a hub instance for each invocation, so every
        /// call reads the current injected options.
        /// </summary>
        private readonly string connectionString;
        private readonly ILogger logger;

        /// <summary>
        /// Both values come from dependency injection; the logger is the one registered under the
        /// name "scale".
        /// </summary>
        public ProductGroupHub(ConnectionStringOptions connectionProvider, LogCache loggerFactory)
        {
            using (new JaegerMonitor())
            {
                connectionString = connectionProvider.Default;
                logger = loggerFactory.Get("scale");
            }
        }

        /// <summary>
        /// Returns true whatever message holds, so a client can confirm the hub answers; the
        /// argument is never read.
        /// </summary>
        public bool PingPong(string message)
        {
            return true;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<IScaleProductGroup>> Get(short id)
        {
            // A using declaration, so the monitor is disposed only when the method returns, after
            // either the awaited load or the catch path.
            using var monitor = new JaegerMonitor();
            try
            {
                // Awaiting here is what lets an exception from the asynchronous load be caught by
                // this try instead of faulting the returned Task.
                var res = await ClsPrdGroup.LoadData(id, connectionString);
                return res;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                // The client gets only the exception message; the stack trace goes only to the two
                // logs above.
                ReturnedSaveFuncInfoWithValue<IScaleProductGroup> result = new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();
                result.AddError(ex.Message);
                return result;
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<IScaleProductGroup>> GetByName(string name)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // This LoadData overload takes the name and returns its result directly, with
                    // no await.
                    return ClsPrdGroup.LoadData(name, connectionString);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "");
                    WebErrorLog.Instance.StartLog(ex);
                    ReturnedSaveFuncInfoWithValue<IScaleProductGroup> result = new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();
                    result.AddError(ex.Message);
                    return result;
                }
            }
        }

        public async Task<ReturnedSaveFuncInfo> CheckValidation(ClsPrdGroup productGroup)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Receives only the object, no connection string, and its result is passed
                    // back unchanged.
                    return ClsPrdGroup.CheckValidation(productGroup);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "");
                    WebErrorLog.Instance.StartLog(ex);
                    // A value-carrying result is returned through the declared
                    // ReturnedSaveFuncInfo type, which compiles only because it is assignable to
                    // that type.
                    ReturnedSaveFuncInfoWithValue<IScaleProductGroup> result = new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();
                    result.AddError(ex.Message);
                    return result;
                }
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<IScaleProductGroup>> Delete(short id)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Whatever the data layer reports, including its own errors, is returned to the
                // client unchanged.
                var res = await ClsPrdGroup.Delete(id, connectionString);
                return res;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                ReturnedSaveFuncInfoWithValue<IScaleProductGroup> result = new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();
                result.AddError(ex.Message);
                return result;
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<IScaleProductGroup>>> GetAll()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                // Context.ConnectionAborted is cancelled when the calling client disconnects, so
                // the load can stop early. Any exception that follows goes through the same catch
                // as other failures.
                var res = await ClsPrdGroup.GetAll(connectionString, Context.ConnectionAborted);
                return res;
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                WebErrorLog.Instance.StartLog(ex);
                ReturnedSaveFuncInfoWithValue<List<IScaleProductGroup>> result = new ReturnedSaveFuncInfoWithValue<List<IScaleProductGroup>>();
                result.AddError(ex.Message);
                return result;
            }
        }

        public async Task<ReturnedSaveFuncInfo> Save(ClsPrdGroup item)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Save is handed the client's object as received, with no CheckValidation call
                    // before it; clients that want validation must call that method first.
                    return ClsPrdGroup.Save(item, connectionString);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "");
                    WebErrorLog.Instance.StartLog(ex);
                    ReturnedSaveFuncInfoWithValue<IScaleProductGroup> result = new ReturnedSaveFuncInfoWithValue<IScaleProductGroup>();
                    result.AddError(ex.Message);
                    return result;
                }
            }
        }
    }
}
