/*
 * Base for ticket detail repositories that persist TicketDet entities. It fixes HasStatus and
 * HasModified to false and uses one mapper instance for both conversion directions. Dispose can be
 * called more than once: the IsDisposed flag makes later calls return early, and the first call
 * drops the mapper before the base class disposes.
 */
using JallaLio.Entities.Tickets;
using EntityCache.Business.Tickets;
using EntityCache.Core.Repository.Tickets;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using PacketParser.Mapping;
using System;

namespace JallaLio.Persistence.Repositories.Tickets
{
    public abstract partial class TicketDetPersistenceRepositoryBase : PersistenceRepository<TicketDetBusiness, TicketDet>,
        ITicketDetRepository
    {
        // Written by the repository that derives from this base.
        public abstract System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<EntityCache.Business.Global.Tickets.TicketReportBusiness>> GetAllAsync(PacketParser.Filters.TicketDetFilter filter, System.Threading.CancellationToken token, string tranName = "");
        private mapper Mapper { get; set; } = new mapper();
        public override bool HasStatus => false;
        public override bool HasModified => false;
        /// <summary>
        /// Both properties return the same Mapper object, so once Dispose sets it to null, both
        /// yield null.
        /// </summary>
        public override IItemAsyncMapper<TicketDet, TicketDetBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TicketDetBusiness, TicketDet> MapToDatabase => Mapper;
        public bool IsDisposed { get; private set; } = false;

        #region constructors

        public TicketDetPersistenceRepositoryBase(ContextHolder db) : base(db) { }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                // The flag is set before cleanup, so even if base.Dispose throws, the exception is
                // only logged and a second call still returns early.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            { WebErrorLog.Instance.StartLog(ex); }
        }
        #endregion

    }
}
