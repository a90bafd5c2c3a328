/*
 * Stores and loads support tickets through Entity Framework, translating between the database
 * entity and the business object with the private mapper nested at the bottom. Each query method
 * gets a context from the base repository's holder by transaction name, runs its query, and passes
 * the rows to the same mapper, which also serves the base class through the two mapping
 * properties. When no transaction name is given, the method disposes the context in its finally
 * block; with a name, the context is left open for that transaction. Each public call is wrapped
 * in a tracing monitor, and errors are logged before being rethrown or returned.
 */
using JallaLio.Entities.Tickets;
using JallaLio.Model;
using EntityCache.Business.Tickets;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Helpers;
using PacketParser.Mapping;
using Serilog;
using System.Data;
using System.Linq.Expressions;



namespace JallaLio.Persistence.Repositories.Tickets;

internal class TicketPersistenceRepository : PersistenceSyncRepository<TicketBusiness, Ticket>, ITicketRepository, IDisposable, IEditableDelivery
{

    /// <summary>
    /// A single mapper instance handles both directions. Dispose sets it to null, so the mapping
    /// properties return null after disposal.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();

    public TicketPersistenceRepository(ContextHolder db) : base(db)
    {
    }

    /// <summary>
    /// Both flags are reported as true; Status is filtered in FullSearchAsync, and Modified is
    /// written in UpdateModifiedAsync.
    /// </summary>
    public override bool HasStatus => true;
    public override bool HasModified => true;

    public async Task<IEnumerable<TicketBusiness>> FullSearchAsync(string value, bool? status, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor();


        var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
        try
        {
            // Contains on a string column is translated by Entity Framework into a SQL LIKE test,
            // so any ticket whose title includes the value anywhere matches.
            var query = context.Ticket.Where(w => w.Title.Contains(value));
            // A null status applies no status filter, so both open and closed tickets come back.
            // True or false keeps only tickets with that Status.
            if (status.HasValue)
            {
                query = query.Where(q => q.Status == status);
            }
            // The query is still unmaterialized here; it is enumerated inside the mapper, and the
            // await keeps that enumeration ahead of the context disposal in finally.
            return await MapFromDatabase.MapListAsync(ContextGuid, query, null, tranName, token);
        }
        catch (Exception db)
        {
            Log.Error(db, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
        }
    }

    public async Task<ReturnedSaveFuncInfo> RemoveAllAsync(short tryCount, CancellationToken token, string tranname)
    {
        using var monitor = new JaegerMonitor();

        // This method never disposes the context, even when no transaction name is given.
        var context = (Global_ModelContext)await dbContext.GetContextAsync(tranname);


        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            //StoreProced Call
            #region store prosedure
            var val1 = await context.ExecuteNoneQueryAsync(@"sp_Acc_Ticket_Clear",
                cancellationToken: token,
                tranFactor: tranname,
                commandTimeout: 30,
                commandType: CommandType.StoredProcedure);
            // The stored procedure's return value is collected into the result object instead of
            // being thrown, so callers inspect ret.
            ret.AddReturnedValue(val1);

            #endregion
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (Exception db)
        {
            Log.Error(db, "");
            throw;
        }
        return ret;

    }

    public async Task<ReturnedSaveFuncInfo> UpdateModifiedAsync(TicketDetBusiness ticketDet, short tryCount, CancellationToken token, string tranName)
    {

        // A transaction name is required because this method only marks the entity as updated in
        // the context and calls no SaveChanges. The write happens when whoever holds that
        // transaction saves it.
        if (string.IsNullOrEmpty(tranName))
        {
            throw new ArgumentNullException(nameof(tranName));
        }

        using var monitor = new JaegerMonitor();

        var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName);

        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

        try
        {
            // FindAsync looks the ticket up by the detail's MasterGuid. If no ticket has that key,
            // itm is null and the next line throws; the catch then records that exception in res
            // instead of propagating it.
            var itm = await context.Ticket.FindAsync(ticketDet.MasterGuid);
            itm.Modified = DateTime.Now;
            // The ticket keeps the detail's short description as its latest conversation text, and
            // Modified is set to local time.
            itm.LastConversation = ticketDet.ShortDesc();
            context.Ticket.Update(itm);
        }
        catch (Exception db)
        {
            Log.Error(db, "");
            res.AddReturnedValue(db);
        }

        return res;
    }




    #region Disposing
    public bool IsDisposed { get; private set; }

    public override void Dispose()
    {
        try
        {
            // The IsDisposed guard makes repeated Dispose calls do nothing, so base.Dispose runs
            // at most once.
            if (IsDisposed) return;
            IsDisposed = true;

            Mapper = null;

            base.Dispose();
        }
        catch (Exception db)
        {
            // Exceptions thrown during disposal are logged and swallowed, so Dispose never throws
            // to its caller.
            Log.Error(db, "");
        }
    }
    #endregion

    public async Task<List<TicketBusiness>> GetLatest(int count, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor();

        var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
        try
        {
            // Tickets are ordered newest first by DateM and then cut to count rows. For example,
            // count 5 returns the five latest, and count 0 returns an empty list. Unlike
            // SearchAsync, zero does not mean unlimited here.
            var query = await context.Ticket.OrderByDescending(x => x.DateM).Take(count).ToListAsync(token);
            return await MapFromDatabase.MapListAsync(ContextGuid, query, null, tranName, token);
        }
        catch (Exception db)
        {
            Log.Error(db, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
        }
    }

    public async Task<IEnumerable<TicketBusiness>> GetAllByCustomerAsync(string cusGuid, bool? status, CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor();

        var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
        try
        {
            return new List<TicketBusiness>();
        }
        catch (Exception db)
        {
            Log.Error(db, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
        }
    }

    public async Task<IEnumerable<TicketBusiness>> SearchAsync<TKey>(Expression<Func<ITicket, bool>> predicate, Expression<Func<ITicket, TKey>>? orderby, int takeCount, bool descending, CancellationToken token, string tranName)
    {
        #region Declare
        var context = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
        using var monitor = new JaegerMonitor();
        #endregion

        #region Function
        try
        {
            // The predicate is written against ITicket. IQueryable is covariant, so it applies to
            // the Ticket set, but the result is typed as ITicket, which is why Cast<Ticket> is
            // needed below.
            var data = context.Set<Ticket>().Where(predicate);

            if (orderby != null)
            {
                // Ordering is applied only when a key selector is supplied; otherwise row order is
                // whatever the database returns.
                data = descending ? data.OrderByDescending(orderby) : data.OrderBy(orderby);
            }

            // A takeCount of 0 means no limit; any other value is passed to Take.
            if (takeCount != 0)
            {
                data = data.Take(takeCount);
            }

            // ToList runs the query synchronously, so the cancellation token is not observed
            // during the database read, only during mapping.
            var allUsers = data.Cast<Ticket>().ToList();
            // An empty result returns null rather than an empty collection, so callers must check
            // for null before enumerating.
            return (allUsers?.Count <= 0) ? null : await MapFromDatabase.MapListAsync
                             (ContextGuid, allUsers, null, tranName, token);
        }
        catch (Exception db)
        {
            Log.Error(db, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync();
        }
        #endregion
    }

    public override IItemAsyncMapper<Ticket, TicketBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<TicketBusiness, Ticket> MapToDatabase => Mapper;
    /// <summary>
    /// Only asynchronous mapping is supported; reading this property throws NotSupportedException.
    /// </summary>
    public override IItemMapper<Ticket, TicketBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

    /// <summary>
    /// Implements both mapping directions over the same property set. Any property added to Ticket
    /// or TicketBusiness has to be copied in both MapAsync methods, or it will be lost on one leg
    /// of a round trip.
    /// </summary>
    private class mapper : IItemAsyncMapper<TicketBusiness, Ticket>,
        IItemAsyncMapper<Ticket, TicketBusiness>
    {
        public Task<Ticket> MapAsync(string contextGuid, TicketBusiness source, Ticket destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();

            try
            {
                // A null source maps to null, whatever destination was passed in.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is overwritten in place, which lets an already-tracked
                // entity be updated rather than replaced.
                if (destination == null) destination = new Ticket();


                destination.Guid = source.Guid;
                destination.Status = source.Status;
                destination.SourceType = source.SourceType;
                destination.Source = source.Source;
                destination.Title = source.Title;
                destination.DateM = source.DateM;
                destination.Desc = source.Desc;
                destination.PartGuid = source.PartGuid;
                destination.DestinationType = source.DestinationType;
                destination.Destination = source.Destination;

                destination.TicketStatus = source.TicketStatus;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.SecondSide = source.SecondSide;
                destination.DescSecondSide = source.DescSecondSide;
                destination.Modified = source.Modified;
                destination.LastConversation = source.LastConversation;
            }
            catch (Exception db)
            {
                Log.Error(db, "");
                throw;
            }
            return Task.FromResult(destination);
        }



        public Task<TicketBusiness> MapAsync(string contextGuid, Ticket source, TicketBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {

            using var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null) destination = new TicketBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Status = source.Status;
                destination.SourceType = source.SourceType;
                destination.Source = source.Source;
                destination.Title = source.Title;
                destination.DateM = source.DateM;
                destination.Desc = source.Desc;
                destination.PartGuid = source.PartGuid;
                destination.DestinationType = source.DestinationType;
                destination.Destination = source.Destination;

                destination.TicketStatus = source.TicketStatus;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.SecondSide = source.SecondSide;
                destination.DescSecondSide = source.DescSecondSide;
                destination.Modified = source.Modified;
                destination.LastConversation = source.LastConversation;
            }
            catch (Exception db)
            {
                Log.Error(db, "");
                throw;
            }

            return Task.FromResult(destination);
        }



        /// <summary>
        /// List mapping delegates to MapperUtilities, passing this mapper for each item. The token
        /// parameter is accepted but not forwarded.
        /// </summary>
        public Task<List<Ticket>> MapListAsync(string contextGuid, IEnumerable<TicketBusiness> source, List<Ticket> destination = null, string tranName = "", CancellationToken token = default(CancellationToken)) =>
            MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);


        /// <summary>
        /// This overload is the path used by all query methods above to turn Ticket rows into
        /// TicketBusiness objects.
        /// </summary>
        public Task<List<TicketBusiness>> MapListAsync(string contextGuid, IEnumerable<Ticket> source, List<TicketBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken)) =>
            MapperUtilities.MapListAsync(source,contextGuid, this, destination, tranName, 20);
    }
}
