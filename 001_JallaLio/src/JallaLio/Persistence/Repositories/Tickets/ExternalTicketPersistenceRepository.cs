/*
 * Backs the ticket repository contract with calls to TicketClient rather than direct database
 * access. Read methods call the client, run throwExceptionIfError on the returned wrapper, then
 * map its value into business objects through the TicketMapper singleton, passing ContextGuid and
 * tranName; any failure is logged to WebErrorLog and rethrown. ChangeStatusAsync and SaveAsync
 * instead catch every exception, log it, add it to a ReturnedSaveFuncInfo and return that result,
 * so their callers get no throw from inside the try. The ContextHolder given to the constructor is
 * the only state, read each time ContextGuid is needed.
 */
using JallaLio.Persistence.Repositories;
using EntityCache.Business.Global.Tickets;
using EntityCache.Business.Tickets;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Tickets;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Ticket;
using PacketParser.DepartmentApiModel.Ticket;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Tickets
{
    partial class ExternalTicketPersistenceRepository : ITicketRepository
    {

        #region Fields

        /// <summary>
        /// Source of Context and ContextGuid; the Guid is looked up through it on each access
        /// rather than stored.
        /// </summary>
        private ContextHolder _dbContext;

        #endregion

        #region Properties

        public WebContextHolder Context { get { return _dbContext.Context; } }
        public string ContextGuid { get { return _dbContext.Context.Guid; } }


        #endregion

        #region Constructors

        public ExternalTicketPersistenceRepository(ContextHolder dbContext)
        {
            _dbContext = dbContext;
        }


        #endregion

        #region Methods

        /// <summary>
        /// Returns the client's result folded into a fresh ReturnedSaveFuncInfo; a thrown exception
        /// is folded in the same way instead of propagating.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(System.Guid guid, short statusId, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                res.AddReturnedValue(await TicketClient.ChangeStatusAsync(guid, statusId).ConfigureAwait(false));
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); res.AddReturnedValue(ex); }
            return res;
        }

        public async Task<IEnumerable<TicketReportBusiness>> GetAllAsync(TicketFilter filter, CancellationToken token, string tranName)
        {
            try
            {
                // The wrapper is checked before its value is mapped, so an error reply ends in the
                // catch block and is rethrown after logging.
                ReturnedSaveFuncInfoWithValue<List<WebTicketReport>> res = await TicketClient.GetAllAsync(filter).ConfigureAwait(false); res.throwExceptionIfError();
                return await EntityCache.Mapping.BusinessMappers.Crm.Ticket.TicketMapper.Instance.MapListAsync(ContextGuid, res.value, new List<TicketReportBusiness>(), tranName, token).ConfigureAwait(false);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }
        public async Task<TicketBusiness> GetAsync(System.Guid guid, CancellationToken token, string tranName)
        {
            try
            {
                ReturnedSaveFuncInfoWithValue<WebTicket> res = await TicketClient.GetAsync(guid).ConfigureAwait(false); res.throwExceptionIfError();
                // The mapping target is a new TicketBusiness built with ContextGuid, so the
                // returned object carries the current context.
                return await EntityCache.Mapping.BusinessMappers.Crm.Ticket.TicketMapper.Instance.MapAsync(ContextGuid, res.value, new TicketBusiness(ContextGuid), tranName, token).ConfigureAwait(false);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }
        /// <summary>
        /// Looks a ticket up by its number rather than its Guid; otherwise it follows GetAsync step
        /// for step.
        /// </summary>
        public async Task<TicketBusiness> GetByNumberAsync(int number, CancellationToken token, string tranName)
        {
            try
            {
                ReturnedSaveFuncInfoWithValue<WebTicket> res = await TicketClient.GetByNumberAsync(number).ConfigureAwait(false); res.throwExceptionIfError();
                return await EntityCache.Mapping.BusinessMappers.Crm.Ticket.TicketMapper.Instance.MapAsync(ContextGuid, res.value, new TicketBusiness(ContextGuid), tranName, token).ConfigureAwait(false);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }

        /// <summary>
        /// Has no separate database path here: it returns the same task that GetAsync produces for
        /// the Guid.
        /// </summary>
        public Task<TicketBusiness> GetFromDatabaseAsync(System.Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, token, tranName);
        }

        public async Task<List<TicketTitleSuggest>> GetSuggestTitelsAsync(CancellationToken token, string tranName)
        {
            try
            {
                // Once the error check passes, the client's value is returned as is, with no
                // mapping.
                var x = await TicketClient.GetAllSuggestTitelsAsync().ConfigureAwait(false); x.throwExceptionIfError();
                return x.value;
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }
        public async Task<int> NextNumberAsync(CancellationToken token, string tranName)
        {
            try
            {
                // An error result throws after being logged, so callers never receive a number
                // from a failed call.
                var res = await TicketClient.GetNextNumberAsync().ConfigureAwait(false); res.throwExceptionIfError();
                return res.value;
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }

        /// <summary>
        /// Forwards to the overload below without tryCount.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(TicketBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, token, tranName);
        public async Task<ReturnedSaveFuncInfo> SaveAsync(TicketBusiness item, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                // The business ticket is mapped into a new WebTicket before sending; a mapping
                // failure is caught below in the same way as a client failure.
                var x = await EntityCache.Mapping.BusinessMappers.Crm.Ticket.TicketMapper.Instance.MapAsync(ContextGuid, item, new WebTicket(), tranName, token).ConfigureAwait(false);
                res.AddReturnedValue(await TicketClient.SaveAsync(x).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public void Dispose()
        {
        }
        #endregion

    }
}
