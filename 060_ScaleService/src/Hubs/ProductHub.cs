/*
 * Exposes product lookups, conversion and persistence to SignalR clients. Each method makes one
 * static ClsProduct call inside a JaegerMonitor scope, and data calls get the connection string
 * read in the constructor. Every call returns its result directly, with no await, so the work
 * finishes before the method's Task completes. On any exception the method logs to the "scale"
 * logger and WebErrorLog, then returns a fresh result of the declared type that holds only the
 * exception message. The client therefore always receives a result object, never a hub error.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities.Interfaces;
using ScaleDal_CSharp.Classes;
using Serilog;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;

namespace ScaleService.Hubs
{
    public class ProductHub : Hub
    {
        private readonly string connectionString;
        private readonly ILogger logger;

        /// <summary>
        /// Runs once per hub instance, and SignalR makes one instance per invocation; it only
        /// copies the default connection string and fetches the named logger.
        /// </summary>
        public ProductHub(ConnectionStringOptions conProvider, LogCache loggerFactory)
        {
            using (new JaegerMonitor())
            {
                connectionString = conProvider.Default;
                logger = loggerFactory.Get("scale");
            }
        }

        /// <summary>
        /// Returns true for any message so clients can check the connection; the argument is
        /// ignored.
        /// </summary>
        public bool PingPong(string message)
        {
            return true;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<IScaleProduct>> Delete(int id)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Product ids are int here, unlike the short ids of product groups, and the
                    // data layer's result is passed back as is.
                    return ClsProduct.Delete(id, connectionString);
                }
                catch (Exception ex)
                {
                    // The empty message template leaves the exception itself as the only content
                    // of the Serilog event.
                    logger.Error(ex, "");
                    WebErrorLog.Instance.StartLog(ex);
                    ReturnedSaveFuncInfoWithValue<IScaleProduct> result = new ReturnedSaveFuncInfoWithValue<IScaleProduct>();
                    result.AddError(ex.Message);
                    return result;
                }
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<IScaleProduct>> Get(int id)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Looks up a single product by its numeric id.
                    return ClsProduct.Get(id, connectionString);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "");
                    WebErrorLog.Instance.StartLog(ex);
                    ReturnedSaveFuncInfoWithValue<IScaleProduct> result = new ReturnedSaveFuncInfoWithValue<IScaleProduct>();
                    result.AddError(ex.Message);
                    return result;
                }
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<IScaleProduct>> GetByCode(string code)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Overload resolution picks the string LoadData for a code; GetByGuid below
                    // reaches the Guid overload with the same method name.
                    return ClsProduct.LoadData(code, connectionString);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "");
                    WebErrorLog.Instance.StartLog(ex);
                    ReturnedSaveFuncInfoWithValue<IScaleProduct> result = new ReturnedSaveFuncInfoWithValue<IScaleProduct>();
                    result.AddError(ex.Message);
                    return result;
                }
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<IScaleProduct>> GetByGuid(Guid guid)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // A Guid argument selects the other LoadData overload; both return the same
                    // result type.
                    return ClsProduct.LoadData(guid, connectionString);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "");
                    WebErrorLog.Instance.StartLog(ex);
                    ReturnedSaveFuncInfoWithValue<IScaleProduct> result = new ReturnedSaveFuncInfoWithValue<IScaleProduct>();
                    result.AddError(ex.Message);
                    return result;
                }
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<IScaleProduct>>> GetAll()
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Takes no cancellation token, so the query runs to its end even if the client
                    // has already disconnected.
                    return ClsProduct.GetAll(connectionString);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "");
                    WebErrorLog.Instance.StartLog(ex);
                    ReturnedSaveFuncInfoWithValue<List<IScaleProduct>> result = new ReturnedSaveFuncInfoWithValue<List<IScaleProduct>>();
                    result.AddError(ex.Message);
                    return result;
                }
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<int>> GetIdByName(string name, int id)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Both the name and the id are passed through unchanged; what the id changes
                    // about the lookup is decided in ClsProduct.
                    return ClsProduct.GetIdByName(name, id, connectionString);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "");
                    WebErrorLog.Instance.StartLog(ex);
                    ReturnedSaveFuncInfoWithValue<int> result = new ReturnedSaveFuncInfoWithValue<int>();
                    result.AddError(ex.Message);
                    return result;
                }
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<short>> GetIdByCode(string code)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // The data method is spelled GetIdbyCode and yields a short, while other
                    // product ids in this hub are int.
                    return ClsProduct.GetIdbyCode(code, connectionString);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "");
                    WebErrorLog.Instance.StartLog(ex);
                    // The error result's type matches the short value type so the method's
                    // declared return type holds on the failure path too.
                    ReturnedSaveFuncInfoWithValue<short> result = new ReturnedSaveFuncInfoWithValue<short>();
                    result.AddError(ex.Message);
                    return result;
                }
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<ClsProduct>> Convert(WebProduct prd, EnPriceType defultPriceType)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Turns the client's WebProduct into a ClsProduct using the given price type,
                    // and also receives the connection string; the converted product is returned,
                    // not saved.
                    return ClsProduct.Convert(prd, defultPriceType, connectionString);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "");
                    WebErrorLog.Instance.StartLog(ex);
                    ReturnedSaveFuncInfoWithValue<ClsProduct> result = new ReturnedSaveFuncInfoWithValue<ClsProduct>();
                    result.AddError(ex.Message);
                    return result;
                }
            }
        }

        public async Task<ReturnedSaveFuncInfo> Save(ClsProduct prd)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // To persist a converted product, the client calls this after Convert, passing
                    // the ClsProduct it got back.
                    return ClsProduct.Save(prd, connectionString);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "");
                    WebErrorLog.Instance.StartLog(ex);
                    // Unlike the other catch blocks, this builds a plain ReturnedSaveFuncInfo and
                    // uses the two-argument AddError, with an empty second argument.
                    ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
                    result.AddError(ex.Message, "");
                    return result;
                }
            }
        }
    }
}
