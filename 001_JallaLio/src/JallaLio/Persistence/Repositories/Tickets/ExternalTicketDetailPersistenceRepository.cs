/*
 * Serves ticket detail reads and saves through TicketDetailClient rather than a database,
 * converting between web models and business objects with mappers from EntityCache. The read path
 * calls the client, checks the result with throwExceptionIfError and only then maps the list, so a
 * failed call surfaces as an exception. The save path maps first and then folds the client's
 * result into a ReturnedSaveFuncInfo. Both paths log failures to WebErrorLog, and every mapper
 * call receives the context Guid read from the held ContextHolder.
 */
using JallaLio.Persistence.Repositories;
using EntityCache.Business.Global.Tickets;
using EntityCache.Business.Tickets;
using EntityCache.Core.Repository.Tickets;
using PacketParser.BusinessLayer;
using PacketParser.DepartmentApiModel.Ticket;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Tickets
{
    partial class ExternalTicketDetailPersistenceRepository : ITicketDetRepository
    {

        #region Fields

        /// <summary>
        /// Set by the constructor; both properties below read through it on each access, so they
        /// follow whatever context it currently holds.
        /// </summary>
        private ContextHolder _dbContext;

        #endregion

        #region Properties

        public WebContextHolder Context { get { return _dbContext.Context; } }
        public string ContextGuid { get { return _dbContext.Context.Guid; } }


        #endregion

        #region Constructors

        public ExternalTicketDetailPersistenceRepository(ContextHolder dbContext)
        {
            _dbContext = dbContext;
        }

        #endregion

        #region Methods

        public async Task<IEnumerable<TicketReportBusiness>> GetAllAsync(TicketDetFilter filter, CancellationToken token, string tranName)
        {
            try
            {
                // throwExceptionIfError runs before mapping, so an error result goes to the catch
                // block, where it is logged and rethrown instead of being mapped.
                ReturnedSaveFuncInfoWithValue<List<WebTicketReport>> res = await TicketDetailClient.GetAllAsync(filter).ConfigureAwait(false); res.throwExceptionIfError();
                return await EntityCache.Mapping.BusinessMappers.Crm.Ticket.TicketMapper.Instance.MapListAsync(ContextGuid, res.value, new List<TicketReportBusiness>(), tranName, token).ConfigureAwait(false);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }
        /// <summary>
        /// Forwards to the overload below without tryCount.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(TicketDetBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, token, tranName);
        public async Task<ReturnedSaveFuncInfo> SaveAsync(TicketDetBusiness item, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                var x = await EntityCache.Mapping.BusinessMappers.Crm.Ticket.TicketDetMapper.Instance.MapAsync(ContextGuid, item, new WebTicketDet(), tranName, token).ConfigureAwait(false);
                res.AddReturnedValue(await TicketDetailClient.SaveAsync(x).ConfigureAwait(false));

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Errors are not rethrown here: the exception is added to the result, so callers
                // must inspect the returned value to learn that the save failed.
                res.AddReturnedValue(ex);
            }
            return res;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

    }
}
