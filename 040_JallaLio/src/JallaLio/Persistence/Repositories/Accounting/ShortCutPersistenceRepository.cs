/*
 * Reads and converts the shortcut definitions of forms, each keyed by form name and shortcut name.
 * Each definition carries a key, a Func value, a cashier, colours, an image, Enable and Visable
 * flags and sub-items. GetAsync takes an accounting context from the holder by transaction name
 * and reads the first matching ShortCut row. It converts that row to a ShortCutBusiness through
 * the nested mapper and returns null when nothing matches. One mapper instance serves both
 * conversion directions through MapFromDatabase and MapToDatabase until Dispose clears it, and
 * objects loaded through it come back marked as unchanged.
 */
namespace JallaLio.Persistence.Repositories.Accounting
{
    using JallaLio.Entities.Accounting;
    using JallaLio.Model;
    using EntityCache.Business.Accounting;
    using EntityCache.Core;
    using EntityCache.Core.Repository.Accounting;
    using Microsoft.EntityFrameworkCore;
    using PacketParser.Entities;
    using PacketParser.Mapping;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;


    /// <summary>
    /// <para>repository implementation for shortcuts</para>
    /// </summary>
    internal class ShortCutPersistenceRepository : PersistenceRepository<ShortCutBusiness, ShortCut>, IShortCutRepository, IDisposable
    {
        /// <summary>
        /// Shared by both mapping properties and set to null by Dispose, after which those
        /// properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();


        /// <summary>  
        /// ShortCutPersistenceRepository  
        /// </summary>  
        /// <param name="db">Database</param>  
        public ShortCutPersistenceRepository(ContextHolder db)
             : base(db)
        {
        }
        /// <summary>  
        /// IsHaveStatus  
        /// </summary>  
        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// HasModified
        /// </summary>
        public override bool HasModified
        {
            get => true;
        }

        /// <summary>
        /// دریافت میانبر
        /// </summary>
        /// <param name="formName">نام فرم</param>
        /// <param name="name">نام میانبر</param>
        /// <param name="token">توکن لغو</param>
        /// <param name="tranName">نام تراکنش</param>
        /// <returns>میانبر یا null</returns>
        public async Task<ShortCutBusiness?> GetAsync(string? formName, string name, CancellationToken token, string tranName)
        {
            using JaegerMonitor monitor = new();
            // The context is fetched before the try, so a failure here is not logged by this
            // method and does not reach the finally block.
            Acc_ModelContext dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);

            try
            {
                // formName may be null; the row must match both the form name and the shortcut
                // name, and a missing row leaves data null.
                ShortCut data = await dbContext.ShortCuts.FirstOrDefaultAsync(x => x.FormName == formName && x.Name == name, token);

                // A null row maps to a null result, which is how callers learn that no such
                // shortcut exists.
                return await MapFromDatabase.MapAsync(ContextGuid, data, tranName: tranName, token: token);
            }
            catch (ThreadAbortException)
            {
                // ThreadAbortException is passed on untouched and skips the error log that other
                // exceptions get.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // Disposes only a context obtained without a transaction name; a context belonging
                // to a named transaction is not disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }
        }

        /// <summary>
        /// Set on the first Dispose and never cleared.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// dispose object
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // A repeat call returns at once, so base.Dispose is reached at most once.
                if (this.IsDisposed == true)
                    return;
                // Marked before base.Dispose, so if that call throws, the exception is logged
                // below and no later call retries the disposal.
                this.IsDisposed = true;
                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Disposal errors are logged and not rethrown.
                Log.Error(ex, "");
            }
        }

        public override IItemAsyncMapper<ShortCut, ShortCutBusiness> MapFromDatabase => this.Mapper;

        public override IItemAsyncMapper<ShortCutBusiness, ShortCut> MapToDatabase => this.Mapper;

        /// <summary>
        /// No synchronous mapper exists; requesting one throws NotSupportedException.
        /// </summary>
        public override IItemMapper<ShortCut, ShortCutBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

        private class mapper : IItemAsyncMapper<ShortCutBusiness, ShortCut>,
                                    IItemAsyncMapper<ShortCut, ShortCutBusiness>
        {
            /// <summary>
            /// Business-to-entity direction: a null source gives null regardless of destination.
            /// Otherwise the fourteen properties are copied onto the passed destination or onto a
            /// new ShortCut.
            /// </summary>
            Task<ShortCut> IItemAsyncMapper<ShortCutBusiness, ShortCut>.MapAsync(string contextGuid, ShortCutBusiness source, ShortCut destination, string tranName, CancellationToken token)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new ShortCut();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.FormName = source.FormName;
                    destination.Name = source.Name;
                    destination.ShortCutKey = source.ShortCutKey;
                    destination.Func = source.Func;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Description = source.Description;
                    destination.BackColor = source.BackColor;
                    destination.ForeColor = source.ForeColor;
                    destination.ImageSrc = source.ImageSrc;
                    destination.Enable = source.Enable;
                    destination.Visable = source.Visable;
                    destination.SubItems = source.SubItems;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }
            /// <summary>
            /// Entity-to-business direction: builds or reuses a ShortCutBusiness bound to
            /// contextGuid and copies the same fourteen properties back.
            /// </summary>
            Task<ShortCutBusiness> IItemAsyncMapper<ShortCut, ShortCutBusiness>.MapAsync(string contextGuid, ShortCut source, ShortCutBusiness destination, string tranName, CancellationToken token)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new ShortCutBusiness(contextGuid: contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.FormName = source.FormName;
                    destination.Name = source.Name;
                    destination.ShortCutKey = source.ShortCutKey;
                    destination.Func = source.Func;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Description = source.Description;
                    destination.BackColor = source.BackColor;
                    destination.ForeColor = source.ForeColor;
                    destination.ImageSrc = source.ImageSrc;
                    destination.Enable = source.Enable;
                    destination.Visable = source.Visable;
                    destination.SubItems = source.SubItems;
                    // Reset after every copy, so a loaded object starts as unchanged even when a
                    // reused destination carried an earlier status.
                    destination.ChangeStatus = EntityChangeSt.None;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }
            Task<List<ShortCut>> IItemAsyncMapper<ShortCutBusiness, ShortCut>.MapListAsync(string contextGuid, IEnumerable<ShortCutBusiness> source, List<ShortCut> destination, string tranName, CancellationToken token)
            {
                // List conversion is delegated to MapperUtilities with this mapper as the per-item
                // converter.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            Task<List<ShortCutBusiness>> IItemAsyncMapper<ShortCut, ShortCutBusiness>.MapListAsync(string contextGuid, IEnumerable<ShortCut> source, List<ShortCutBusiness> destination, string tranName, CancellationToken token)
            {
                // The same delegation for the database-to-business direction.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
            }
        }
    }
}
