/*
 * Converts AI prompt records between the business objects cached by the application and the Entity
 * Framework rows stored in the database, and finds the next free ordinal for a new prompt. The
 * repository hands a single nested mapper to its base class for both directions of conversion.
 * That mapper copies the scalar fields one by one and turns Query, ApplicationVersion and
 * UiAppearance into JSON strings for storage, then parses them back when loading.
 * GetMaxOrdinalAsync queries the database directly, using the context that belongs to the named
 * transaction.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using Microsoft.EntityFrameworkCore;
using EntityCache.Business.AI;
using PacketParser;
using PacketParser.AI.Records;
using EntityCache.Core.Repository.AI;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.AI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.AI
{
    /// <summary>
    /// Repository for AIPrompt rows, built on the synchronising base repository, which receives the
    /// shared context holder through the constructor.
    /// </summary>
    internal class AIPromptPersistenceRepository : PersistenceSyncRepository<EntityCache.Business.AI.AIPromptBusiness, AIPrompt>, IAIPromptRepository
    {
        #region private properties
        /// <summary>
        /// A single instance implements both mapping interfaces, so the MapFromDatabase and
        /// MapToDatabase properties return the same object, each typed by a different interface.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        #endregion

        #region public properties
        public override IItemAsyncMapper<AIPrompt, AIPromptBusiness> MapFromDatabase => this.Mapper;
        public override IItemAsyncMapper<AIPromptBusiness, AIPrompt> MapToDatabase => this.Mapper;
        public bool IsDisposed { get; private set; }
        #endregion

        #region override
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #endregion

        public AIPromptPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        #region Override Function

        /// <summary>
        /// Dispose can be called more than once: later calls return at once because IsDisposed is
        /// set before the mapper is dropped and the base is disposed. Any exception is logged and
        /// swallowed rather than passed to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (this.IsDisposed)
                    return;
                this.IsDisposed = true;
                // From here on, MapFromDatabase and MapToDatabase both return null.
                this.Mapper = null!;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion

        /// <summary>
        /// Returns the highest stored Ordinal plus one, or 1 when the table has no rows. For
        /// example, if the stored ordinals are 3, 7 and 5, the method returns 8.
        /// </summary>
        public async Task<short> GetMaxOrdinalAsync(CancellationToken token, string tranName)
        {
            // When tranName names a transaction, the context belongs to that transaction and stays
            // open; when it is empty, the finally block disposes the context after the query.
            var bmc = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext context = (Acc_ModelContext)bmc;
            using (new JaegerMonitor())
            {
                try
                {
                    // Sorting by Ordinal in descending order and taking the first row reads only
                    // the row with the largest ordinal, so the whole table is never loaded.
                    var obj = await context.AIPrompts.OrderByDescending(x => x.Ordinal).Take(1).FirstOrDefaultAsync(token).ConfigureAwait(false);

                    if (obj == null)
                        return 1;
                    return (short)(obj.Ordinal + 1);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exk)
                {
                    // Provider errors whose messages show a cancelled operation or a closed
                    // connection are rethrown as OperationCanceledException, so callers handle
                    // them the same way as token cancellation. Every other error is logged and
                    // rethrown unchanged.
                    if (exk.Message.Contains("Operation cancelled by user.") || exk.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(exk);
                    throw;
                }
                finally
                {
                    // Only a context created for this single call is disposed here; a context
                    // shared with a transaction is left open for the transaction to use.
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Stateless two-way mapper: one MapAsync overload produces entities and the other produces
        /// business objects, and the list overloads delegate to MapperUtilities.
        /// </summary>
        private class mapper : IItemAsyncMapper<EntityCache.Business.AI.AIPromptBusiness, SharedAccEntityFramworkPersistence.Entities.AI.AIPrompt>, IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.AI.AIPrompt, EntityCache.Business.AI.AIPromptBusiness>
        {
            /// <summary>
            /// Business to entity. A null source gives null. Otherwise the given destination is
            /// updated, or a new entity is created when none is passed, and the work completes
            /// synchronously.
            /// </summary>
            public Task<SharedAccEntityFramworkPersistence.Entities.AI.AIPrompt> MapAsync(string contextGuid, EntityCache.Business.AI.AIPromptBusiness source,
                SharedAccEntityFramworkPersistence.Entities.AI.AIPrompt? destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new SharedAccEntityFramworkPersistence.Entities.AI.AIPrompt();

                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.FormName = source.FormName;
                    destination.Ordinal = source.Ordinal;
                    destination.ModelEconomic = source.ModelEconomic;  
                    destination.ModelProfessional = source.ModelProfessional;
                    destination.Temperature = source.Temperature;
                    destination.Prompt = source.Prompt;
                    destination.PrompVersion = source.PrompVersion;
                    destination.Description = source.Description;
                    destination.IsSystem = source.IsSystem;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.HostRefrenced = source.HostRefrenced;
                    // The JSON columns are written only when the source has a value. An existing
                    // destination therefore keeps its old Query text when source.Query is null or
                    // an empty list, and keeps its old ApplicationVersion and UiAppearance text
                    // when those are null.
                    if (source.Query?.Any() == true)
                    {
                        destination.Query = source.Query.ToStringJson();
                    }
                    if (source.ApplicationVersion != null)
                    {
                        destination.ApplicationVersion = source.ApplicationVersion.ToStringJson();
                    }

                    if (source.UiAppearance != null)
                    {
                        destination.UiAppearance = source.UiAppearance.ToStringJson();
                    }

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// Entity to business. The destination comes from the business factory for contextGuid
            /// unless one is supplied, and the JSON columns are parsed back into objects.
            /// </summary>
            public async Task<EntityCache.Business.AI.AIPromptBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.AI.AIPrompt source,
                EntityCache.Business.AI.AIPromptBusiness? destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    destination ??= await EntityCache.Business.AI.AIPromptBusiness.GetFactoryAsync(contextGuid);

                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.FormName = source.FormName;
                    destination.Ordinal = source.Ordinal;
                    destination.ModelEconomic = source.ModelEconomic;
                    destination.ModelProfessional = source.ModelProfessional;
                    destination.Temperature = source.Temperature;
                    destination.Prompt = source.Prompt;
                    destination.PrompVersion = source.PrompVersion;
                    destination.Description = source.Description;
                    destination.IsSystem = source.IsSystem;
                    // An object just loaded from the database is marked as having no pending
                    // change, so copying the fields does not count as an edit.
                    destination.ChangeStatus = PacketParser.Entities.EntityChangeSt.None;

                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.HostRefrenced = source.HostRefrenced;

                    // A null or empty column leaves the destination's current Query untouched; it
                    // is not cleared. The same holds for ApplicationVersion and UiAppearance
                    // below.
                    if (!string.IsNullOrEmpty(source.Query))
                    {
                        destination.Query = source.Query.FromJson<List<AIQuery>>();
                    }


                    if (!string.IsNullOrEmpty(source.ApplicationVersion))
                    {
                        destination.ApplicationVersion = source.ApplicationVersion.FromJson<PacketParser.BusinessLayer.Models.ApplicationVersions>();
                    }
                    if (!string.IsNullOrEmpty(source.UiAppearance))
                    {
                        destination.UiAppearance = source.UiAppearance.FromJson<PacketParser.BusinessLayer.Models.UIAppearance>();
                    }


                    return destination;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            public async Task<List<SharedAccEntityFramworkPersistence.Entities.AI.AIPrompt>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.AI.AIPromptBusiness> source,
                List<SharedAccEntityFramworkPersistence.Entities.AI.AIPrompt>? destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                // Maps each item through this mapper, with at most 20 item mappings running at
                // once.
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
            }
            public async Task<List<EntityCache.Business.AI.AIPromptBusiness>> MapListAsync(string contextGuid, IEnumerable<SharedAccEntityFramworkPersistence.Entities.AI.AIPrompt> source,
                List<EntityCache.Business.AI.AIPromptBusiness>? destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                // Same batching in the loading direction, capped at 20 parallel mappings,
                // producing business objects from entities.
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
            }
        }
    }
}
