using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// Maps prize draws in three directions. All three item methods copy the same eight data
    /// fields, and only the two that end in a business object also set a context.
    /// </summary>
    public class LotteryMapper : IItemAsyncMapper<LotteryBusiness, WebLottery>, IItemAsyncMapper<LotteryBusiness, LotteryBusiness>, IItemAsyncMapper<WebLottery, LotteryBusiness>
    {
        #region Singleton
        /// <summary>
        /// One shared instance is used for every call.
        /// </summary>
        public static LotteryMapper Instance { get; private set; } = new LotteryMapper();

        #endregion

        #region Methodes

        #region MapAsync

        /// <summary>
        /// Converts a LotteryBusiness to a LotteryBusiness
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of LotteryBusiness</param>
        /// <param name="destination">An instance of LotteryBusiness, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>An instance of input LotteryBusiness, which its fields are filled from the corresponding LotteryBusiness's fields</returns>
        public Task<LotteryBusiness> MapAsync(string contextGuid, LotteryBusiness source, LotteryBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            // Errors are logged and rethrown unchanged.
            try
            {
                // A null source gives a null result whatever destination was passed.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                #region InitialDestination

                if (destination == null)
                {
                    // A new destination takes the context of this call, not of the source.
                    destination = new LotteryBusiness(contextGuid);
                }

                #endregion

                #region MapFields

                // Context is reset on a reused destination as well.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.TafsilGuid = source.TafsilGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.DateM = source.DateM;
                destination.Status = source.Status;
                destination.Description = source.Description;

                #endregion

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Converts a WebLottery to a LotteryBusiness
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of WebLottery</param>
        /// <param name="destination">An instance of LotteryBusiness, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>An instance of input LotteryBusiness, which its fields are filled from the corresponding WebLottery's fields</returns>
        public Task<LotteryBusiness> MapAsync(string contextGuid, WebLottery source, LotteryBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                #region InitialDestination

                if (destination == null)
                {
                    // The web source has no context, so it comes from the argument.
                    destination = new LotteryBusiness(contextGuid);
                }

                #endregion

                #region MapFields

                // Context always comes from the call.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.TafsilGuid = source.TafsilGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.DateM = source.DateM;
                destination.Status = source.Status;
                destination.Description = source.Description;

                #endregion

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Converts a LotteryBusiness to a WebLottery
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of LotteryBusiness</param>
        /// <param name="destination">An instance of WebLottery, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>An instance of input WebLottery, which its fields are filled from the corresponding LotteryBusiness's fields</returns>
        public Task<WebLottery> MapAsync(string contextGuid, LotteryBusiness source, WebLottery destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                #region InitialDestination

                if (destination == null)
                {
                    // A web destination is created without a context, since that type has none.
                    destination = new WebLottery();
                }

                #endregion

                #region MapFields

                // This is the same field set as the business paths, minus the context.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.TafsilGuid = source.TafsilGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.DateM = source.DateM;
                destination.Status = source.Status;
                destination.Description = source.Description;

                #endregion

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Converts a WebLottery list to a LotteryBusiness list
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of a WebLottery list</param>
        /// <param name="destination">An instance of a LotteryBusiness list, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>A LotteryBusiness list, which its elements are filled from the correspondent WebLottery elements</returns>
        public Task<List<LotteryBusiness>> MapListAsync(string contextGuid, IEnumerable<WebLottery> source, List<LotteryBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The list helper reuses the item methods here. The token is not forwarded.
            return MapperUtilities.MapListAsync<WebLottery, LotteryBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Converts a LotteryBusiness list to a LotteryBusiness list
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of a LotteryBusiness list</param>
        /// <param name="destination">An instance of a LotteryBusiness list, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>A LotteryBusiness list, which its elements are filled from the correspondent LotteryBusiness elements</returns>
        public Task<List<LotteryBusiness>> MapListAsync(string contextGuid, IEnumerable<LotteryBusiness> source, List<LotteryBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Business-to-business lists use the same helper.
            return MapperUtilities.MapListAsync<LotteryBusiness, LotteryBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Converts a LotteryBusiness list to a WebLottery list
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of a LotteryBusiness list</param>
        /// <param name="destination">An instance of a WebLottery list, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>A WebLottery list, which its elements are filled from the correspondent LotteryBusiness elements</returns>
        public Task<List<WebLottery>> MapListAsync(string contextGuid, IEnumerable<LotteryBusiness> source, List<WebLottery> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Business-to-web lists use the same helper, and the token is dropped here too.
            return MapperUtilities.MapListAsync<LotteryBusiness, WebLottery>(source, contextGuid, this, destination, tranName, 20);
        }

        #endregion

        #endregion

    }

}
