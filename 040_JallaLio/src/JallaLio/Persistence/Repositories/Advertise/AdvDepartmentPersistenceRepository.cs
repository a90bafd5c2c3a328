/*
 * Looks up advertise departments and converts between the stored AdvDepartment entity and
 * AdvDepartmentBusiness objects. CheckNameAsync tests whether a title is free for a given
 * department, and GetAsync fetches a department by title. Both get a context for the transaction
 * name and query AdvDepartment. They dispose the context only when no transaction name is given.
 * One private mapper implements both mapping directions, copying title, description, status and
 * the chat fields one by one. It is set to null on Dispose.
 */
using JallaLio.Entities.Advertise;
using JallaLio.Model;
using EntityCache.Business.Advertise;
using EntityCache.Core.Mapping;
using EntityCache.Core.Repository.Advertise;
using Microsoft.EntityFrameworkCore;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Advertise;
internal class AdvDepartmentPersistenceRepository : Persistence.PersistenceRepository<AdvDepartmentBusiness, AdvDepartment>, IAdvDepartmentRepository
{
    /// <summary>
    /// True since the department entity carries Status and Modified, both copied by the mapper.
    /// </summary>
    public override bool HasStatus { get { return true; } }
    public override bool HasModified { get { return true; } }

    /// <summary>
    /// One instance backs both MapFromDatabase and MapToDatabase.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();

    public AdvDepartmentPersistenceRepository(ContextHolder db) : base(db)
    {

    }
    public async Task<bool> CheckNameAsync(string name, Guid guid, string tranName)
    {
        // The transaction name picks the context; with an empty name this call owns it and
        // disposes it in finally.
        var context1 = await dbContext.GetContextAsync(tranName);
        var db = (Adv_ModelContext)context1;
        using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor();
        try
        {
            // The department's own Guid is excluded so an unchanged name does not collide with
            // itself. Renaming G to Sales returns false if another department H already has that
            // title, and true if only G has it.
            var q = db.AdvDepartment.FirstOrDefault(p => p.Title == name && p.Guid != guid);
            // True means no other department uses the name.
            return q == null;
        }
        catch (Exception ex)
        {
            // Logged and rethrown so the original exception reaches the caller.
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            // A named transaction keeps its context for later calls, so only unnamed calls dispose
            // it here.
            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync("CheckNameAsync");
        }

    }
    public async Task<AdvDepartmentBusiness> GetAsync(string depName, string tranName)
    {
        var context1 = await dbContext.GetContextAsync(tranName);
        var db = (Adv_ModelContext)context1;
        using PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor();
        try
        {
            var q = db.AdvDepartment.FirstOrDefault(p => p.Title == depName);
            // When no title matches, q is null, and the mapper turns a null source into a null
            // result, so the caller gets null rather than an exception.
            return await MapFromDatabase.MapAsync(ContextGuid, q);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
        finally
        {
            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync("GetAsync");
        }
    }


    public bool IsDisposed { get; private set; }

    public override void Dispose()
    {
        try
        {
            // Repeated calls return early; the flag is set before base.Dispose, so a throwing base
            // still leaves the repository marked disposed.
            if (IsDisposed)
                return;

            IsDisposed = true;
            Mapper = null;
            base.Dispose();

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }

    /// <summary>
    /// Both mapping properties return the shared mapper, so they yield null once Dispose has run.
    /// </summary>
    public override IItemAsyncMapper<AdvDepartment, AdvDepartmentBusiness> MapFromDatabase
    {
        get { return Mapper; }
    }

    public override IItemAsyncMapper<AdvDepartmentBusiness, AdvDepartment> MapToDatabase
    {
        get { return Mapper; }
    }

    public override IItemMapper<AdvDepartment, AdvDepartmentBusiness> MapFromDatabaseNoneAsync
    {
        get { throw new NotImplementedException(); }
    }


    private class mapper :
        IItemAsyncMapper<AdvDepartmentBusiness, AdvDepartment>,
        IItemAsyncMapper<AdvDepartment, AdvDepartmentBusiness>
    {
        /// <summary>
        /// Business-to-entity direction: a null source gives null. A passed destination is updated
        /// in place; otherwise a new AdvDepartment is created. The chat fields are assigned
        /// directly from the source.
        /// </summary>
        public Task<AdvDepartment> MapAsync(string contextGuid, AdvDepartmentBusiness source, AdvDepartment destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }


                if (destination == null)
                    destination = new AdvDepartment();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Title = source.Title;
                destination.ChatList = source.ChatList;
                destination.ChatData = source.ChatData;
                destination.IsSendChat = source.IsSendChat;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.ChatCount = source.ChatCount;
                destination.ChatCity = source.ChatCity;
                destination.ChatCityData = source.ChatCityData;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);

        }
        /// <summary>
        /// Entity-to-business direction: mirrors the fields above and also writes ContextGuid, even
        /// into an existing destination.
        /// </summary>
        public Task<AdvDepartmentBusiness> MapAsync(string contextGuid, AdvDepartment source, AdvDepartmentBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }


                if (destination == null)
                    destination = new AdvDepartmentBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Title = source.Title;
                destination.ChatList = source.ChatList;
                destination.ChatData = source.ChatData;
                destination.IsSendChat = source.IsSendChat;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.ChatCount = source.ChatCount;
                destination.ChatCity = source.ChatCity;
                destination.ChatCityData = source.ChatCityData;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);

        }
        /// <summary>
        /// List mapping is delegated to MapperUtilities with this mapper, the context guid, any
        /// destination list and the transaction name.
        /// </summary>
        public Task<List<AdvDepartment>> MapListAsync(string contextGuid, IEnumerable<AdvDepartmentBusiness> source, List<AdvDepartment> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<AdvDepartmentBusiness>> MapListAsync(string contextGuid, IEnumerable<AdvDepartment> source, List<AdvDepartmentBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }


    }
}
