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
    /// Maps account groups in three directions: business to web, business to business, and web to
    /// business. Every item method fills the destination it is given, or a new one when none is
    /// given, and returns that same instance.
    /// </summary>
    public class HesabGroupMapper : IItemAsyncMapper<HesabGroupBusiness, WebHesabGroup>, IItemAsyncMapper<HesabGroupBusiness, HesabGroupBusiness>, IItemAsyncMapper<WebHesabGroup, HesabGroupBusiness>
    {
        #region Singleton
        /// <summary>
        /// One shared instance is used for every call. The class holds no state, so callers can
        /// reuse it from any thread.
        /// </summary>
        public static HesabGroupMapper Instance { get; private set; } = new HesabGroupMapper();

        #endregion

        #region Methodes

        #region MapAsync

        /// <summary>
        /// Converts a HesabGroupBusiness to a WebHesabGroup
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of HesabGroupBusiness</param>
        /// <param name="destination">An instance of WebHesabGroup, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>An instance of input WebHesabGroup, which its fields are filled from the corresponding HesabGroupBusiness's fields</returns>
        public Task<WebHesabGroup> MapAsync(string contextGuid, HesabGroupBusiness source, WebHesabGroup destination = null, string tranName = "", CancellationToken token = default)
        {
            // Any failure while copying is logged and then rethrown unchanged. Callers still see
            // the original exception and stack trace.
            try
            {
                // A null source gives a null result even when a destination was passed in. The
                // caller's destination object is left untouched and is not returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                #region InitialDestination

                // Only a missing destination is created here. A destination passed in is
                // overwritten field by field, and nothing is cleared first.
                if (destination == null)
                {
                    destination = new WebHesabGroup();
                }

                #endregion

                #region MapFields

                // No context is copied to the web object. WebHesabGroup carries only data fields,
                // and the context exists only on the business side.
                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Code = source.Code;
                destination.TypeGuid = source.TypeGuid;
                destination.Status = source.Status;
                destination.Modified = source.Modified;

                #endregion

            }
            catch (Exception exp)
            {
                // The empty message leaves all detail to the exception itself, so the log entry
                // shows only the exception text and trace.
                Log.Error(exp, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Converts a HesabGroupBusiness to a HesabGroupBusiness
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of HesabGroupBusiness</param>
        /// <param name="destination">An instance of HesabGroupBusiness, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>An instance of input HesabGroupBusiness, which its fields are filled from the corresponding HesabGroupBusiness's fields</returns>
        public Task<HesabGroupBusiness> MapAsync(string contextGuid, HesabGroupBusiness source, HesabGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    // A new business object gets the caller's context and not the source's. A copy
                    // can therefore move an item into another context.
                    destination = new HesabGroupBusiness(contextGuid);
                }

                #endregion

                #region MapFields

                // Context is set again even when the destination was passed in. After mapping, the
                // destination always belongs to the context of this call, whatever it held before.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Code = source.Code;
                destination.TypeGuid = source.TypeGuid;
                destination.Status = source.Status;
                // Modified is copied as it stands, so the copy keeps the source's state rather
                // than being marked as changed by this mapping.
                destination.Modified = source.Modified;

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
        /// Converts a WebHesabGroup to a HesabGroupBusiness
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of WebHesabGroup</param>
        /// <param name="destination">An instance of HesabGroupBusiness, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>An instance of input HesabGroupBusiness, which its fields are filled from the corresponding WebHesabGroup's fields</returns>
        public Task<HesabGroupBusiness> MapAsync(string contextGuid, WebHesabGroup source, HesabGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    // The web object has no context, so a created business object takes it only
                    // from the contextGuid argument.
                    destination = new HesabGroupBusiness(contextGuid);
                }

                #endregion

                #region MapFields

                // Context comes from the call, since the web source carries none.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Name = source.Name;
                destination.Code = source.Code;
                destination.TypeGuid = source.TypeGuid;
                destination.Status = source.Status;
                destination.Modified = source.Modified;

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
        /// Converts a HesabGroupBusiness list to a WebHesabGroup list
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of a HesabGroupBusiness list</param>
        /// <param name="destination">An instance of a WebHesabGroup list, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>A WebHesabGroup list, which its elements are filled from the correspondent HesabGroupBusiness elements</returns>
        public Task<List<WebHesabGroup>> MapListAsync(string contextGuid, IEnumerable<HesabGroupBusiness> source, List<WebHesabGroup> destination = null, string tranName = "", CancellationToken token = default)
        {
            // List mapping goes through the shared helper and reuses this class's item methods.
            // The token is not passed on, so cancelling it does not stop a list mapping. The
            // trailing 20 is handed over to the helper as it stands.
            return MapperUtilities.MapListAsync<HesabGroupBusiness, WebHesabGroup>(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Converts a HesabGroupBusiness list to a HesabGroupBusiness list
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of a HesabGroupBusiness list</param>
        /// <param name="destination">An instance of a HesabGroupBusiness list, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>A HesabGroupBusiness list, which its elements are filled from the correspondent HesabGroupBusiness elements</returns>
        public Task<List<HesabGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<HesabGroupBusiness> source, List<HesabGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same helper path as the business-to-web list. The overload chosen depends on the
            // declared element types of source and destination.
            return MapperUtilities.MapListAsync<HesabGroupBusiness, HesabGroupBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Converts a WebHesabGroup list to a HesabGroupBusiness list
        /// </summary>
        /// <param name="contextGuid">Context identifier, which should be passed the user identifier (if exists)</param>
        /// <param name="source">An instance of a WebHesabGroup list</param>
        /// <param name="destination">An instance of a HesabGroupBusiness list, which will be mapped</param>
        /// <param name="tranName">DbTransaction name which is used in current call, which if the main program is in the middle of a transaction, should be passed to this method</param>
        /// <param name="token">A CancellationToken, which can be used for terminating the Network properly</param>
        /// <returns>A HesabGroupBusiness list, which its elements are filled from the correspondent WebHesabGroup elements</returns>
        public Task<List<HesabGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<WebHesabGroup> source, List<HesabGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The token is not forwarded here either; only contextGuid and tranName reach the item
            // mapping.
            return MapperUtilities.MapListAsync<WebHesabGroup, HesabGroupBusiness>(source, contextGuid, this, destination, tranName, 20);
        }

        #endregion

        #endregion

    }

}
