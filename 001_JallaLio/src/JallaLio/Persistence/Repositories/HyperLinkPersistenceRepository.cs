/*
 * Reads hyperlink rows from the EF Core model context and converts them between the database
 * `HyperLink` entity and `HyperLinkBusiness` objects. `GetByCategoryAsync` gets a context from the
 * holder for a transaction name, filters the rows and hands them to the nested mapper. One mapper
 * instance converts in both directions, and both `MapFromDatabase` and `MapToDatabase` return that
 * instance. The context is disposed here only when no transaction name is given. After `Dispose`
 * the mapper is set to null, so both map properties then return null.
 */
using JallaLio.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using PacketParser.Entities;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System;
using JallaLio.Model;

namespace JallaLio.Persistence.Repositories
{
    internal class HyperLinkPersistenceRepository : PersistenceRepository<HyperLinkBusiness, HyperLink>,
        IHyperLinkRepository
    {
        #region Constructors
        #region HyperLinkPersistenceRepository - داده سازنده کلاس جهت مقدار دهی اولیه

        /// <summary>
        /// داده سازنده کلاس جهت مقدار دهی اولیه
        /// </summary>
        internal HyperLinkPersistenceRepository(ContextHolder db)
            : base(db)
        {
        }

        #endregion
        #endregion

        #region Properties
        #region HasStatus - مشخص کننده مختار بودن
        /// <summary>
        /// مشخص کننده مختار بودن
        /// </summary>
        public override bool HasStatus => true;
        #endregion

        #region HasModified - مشخص کننده نگهداری تاریخچه سطرها
        /// <summary>
        /// مشخص کننده نگهداری تاریخچه سطرها
        /// </summary>
        public override bool HasModified => true;
        #endregion

        #endregion

        #region Methods
        #region Mapper - نگاشت مجموعه نهاد از لایه مدل داده به سبک متمرکز
        /// <summary>
        /// نگاشت مجموعه نهاد از لایه مدل داده به سبک متمرکز
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        #endregion

        #region GetByCategoryAsync - واکشی پیوندها بر اساس دسته
        /// <summary>
        /// واکشی پیوندها بر اساس دسته
        /// </summary>
        public async Task<IEnumerable<HyperLinkBusiness>> GetByCategoryAsync(string category, int top,
            bool? status, CancellationToken token, string tranName)
        {
            // The context is tied to `tranName` and requested with the value 60000. With a null or
            // empty `tranName` the finally block below disposes it; otherwise it stays open for
            // the caller's transaction.
            var baseContext = await dbContext.GetContextAsync(
                tranName,
                60000).ConfigureAwait(false);

            // The holder's context is cast to `Global_ModelContext`. A failed cast goes to the
            // general catch, where it is logged and rethrown.
            var db = (Global_ModelContext)baseContext;

            using (new JaegerMonitor(nameof(GetByCategoryAsync)))
            {
                try
                {
                    // Only rows that are enabled and whose `Category` equals the argument exactly
                    // are kept. If the `HyperLink` set is null, the null-conditional leaves
                    // `queryable` null and the method returns null.
                    var queryable = db.HyperLink
                        ?.Where(w => w.Category == category && w.Enable);
                    // A null `status` keeps rows of either status. For example, `status` = false
                    // keeps only rows whose `Status` is false.
                    if (status.HasValue)
                        queryable = queryable?.Where(q => q.Status == status);
                    // `Any()` runs its own query before the rows are fetched. When nothing
                    // matches, callers get null rather than an empty collection and must check for
                    // it.
                    if (queryable == null ||
                        !queryable.Any())
                        return null;

                    // `Take(top)` limits how many filtered rows are loaded. Each mapped business
                    // object receives this repository's `ContextGuid`.
                    return await MapFromDatabase.MapListAsync(ContextGuid,
                            await queryable.Take(top).ToListAsync(token).ConfigureAwait(false),
                            tranName: tranName, token: token)
                        .ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown untouched and is not logged.
                    throw;
                }
                catch (Exception ex)
                {
                    // Errors whose message contains either of these texts are turned into
                    // `OperationCanceledException` without being logged, so callers see them as
                    // cancellation.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    // Any other error is logged and then rethrown with its original stack.
                    ex.StartLog();

                    throw;
                }

                finally
                {
                    // When a transaction name is given, the context belongs to that transaction
                    // and is left open here. Disposing it would break the later calls in the same
                    // transaction.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await baseContext.DisposeAsync(nameof(GetByCategoryAsync)).ConfigureAwait(false);
                    }
                }
            }
        }
        #endregion
        #endregion

        #region Disposable

        /// <summary>
        /// Set on the first `Dispose` call so that later calls do nothing.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Release allocated resources.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // Repeated `Dispose` calls return here, so `base.Dispose` runs at most once.
                if (IsDisposed)
                    return;

                IsDisposed = true;

                // From here on, `MapFromDatabase` and `MapToDatabase` return null.
                Mapper = null;
                // Exceptions from the base dispose are logged by the catch below and are not
                // rethrown.
                base.Dispose();
            }
            catch (Exception ex) { ex.StartLog(); }
        }

        #endregion

        #region MapFromDatabase - نگاشت مجموعه نهاد از لایه مدل داده به سبک متمرکز
        /// <summary>
        /// MapFromDatabase - نگاشت مجموعه نهاد از لایه مدل داده به سبک متمرکز
        /// </summary>
        public override IItemAsyncMapper<HyperLink, HyperLinkBusiness> MapFromDatabase => Mapper;
        #endregion

        #region MapToDatabase - نگاشت مجموعه نهاد از لایه محیط به لایه مدل داده به سبک متمرکز
        /// <summary>
        /// MapToDatabase - نگاشت مجموعه نهاد از لایه محیط به لایه مدل داده به سبک متمرکز
        /// </summary>
        public override IItemAsyncMapper<HyperLinkBusiness, HyperLink> MapToDatabase => Mapper;
        #endregion

        #region mapper - نگاشت مجموعه نهاد از لایه مدل داده به سبک متمرکز
        /// <summary>
        /// Implements both mapping directions in one class, so the same instance can serve as the
        /// mapper for reading and for writing.
        /// </summary>
        private class mapper : IItemAsyncMapper<HyperLinkBusiness, HyperLink>,
            IItemAsyncMapper<HyperLink, HyperLinkBusiness>
        {

            #region HyperLinkBusiness=>HyperLink
            /// <summary>
            /// Copies a business object onto a database entity. A null source gives a task whose
            /// result is null. The work is synchronous, and the result is wrapped with
            /// `Task.FromResult`.
            /// </summary>
            public Task<HyperLink> MapAsync(string contextGuid, HyperLinkBusiness source, HyperLink destination = null,
                string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor(nameof(MapAsync)))
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        // If a destination is passed in, it is filled in place and returned;
                        // otherwise a new entity is created. The same 12 fields are copied here as
                        // in the reverse direction.
                        destination ??= new HyperLink();
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Category = source.Category;
                        destination.Enable = source.Enable;
                        destination.Icon = source.Icon;
                        destination.Order = source.Order;
                        destination.ParentGuid = source.ParentGuid;
                        destination.Style = source.Style;
                        destination.Target = source.Target;
                        destination.Title = source.Title;
                        destination.Url = source.Url;
                        destination.Status = source.Status;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Uses the same message checks as `GetByCategoryAsync`, so
                        // cancellation-like failures during mapping also come out as
                        // `OperationCanceledException`.
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        ex.StartLog();

                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }

            #region Map - متد نگاشت نهاد
            /// <summary>
            /// متد نگاشت نهاد
            /// </summary>
            /// <param name="source">داده منبع</param>
            /// <param name="destination">داده مورد نظر</param>
            public Task<HyperLinkBusiness> MapAsync(string contextGuid, HyperLink source,
                HyperLinkBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using (new JaegerMonitor(nameof(MapAsync)))
                {
                    try
                    {
                        // A null entity maps to a null business object instead of throwing.
                        if (source == null)
                        {
                            destination = null;

                            return Task.FromResult(destination);
                        }

                        // Creates a new business object only when none is supplied.
                        destination ??= new HyperLinkBusiness(contextGuid);

                        // `ContextGuid` is set again because a supplied destination may carry a
                        // different context; a freshly built one already has it from its
                        // constructor.
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Category = source.Category;
                        destination.Enable = source.Enable;
                        destination.Icon = source.Icon;
                        destination.Order = source.Order;
                        destination.ParentGuid = source.ParentGuid;
                        destination.Style = source.Style;
                        destination.Target = source.Target;
                        destination.Title = source.Title;
                        destination.Url = source.Url;
                        destination.Status = source.Status;
                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        ex.StartLog();

                        throw;
                    }

                    return Task.FromResult(destination);
                }
            }
            #endregion
            #endregion

            #region HyperLinkBusiness=>HyperLink
            /// <summary>
            /// Converts a list of business objects to entities. It delegates to the `MapListAsync`
            /// extension, passing this instance as the item mapper together with the destination
            /// list, `tranName` and the value 20.
            /// </summary>
            public Task<List<HyperLink>> MapListAsync(string contextGuid, IEnumerable<HyperLinkBusiness> source,
                List<HyperLink> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync<HyperLinkBusiness, HyperLink>(contextGuid, this, destination, tranName, 20);
            }

            #endregion

            #region HyperLink=>HyperLinkBusiness
            /// <summary>
            /// Converts a list of entities to business objects in the same way as the method above.
            /// `GetByCategoryAsync` reaches this overload through `MapFromDatabase`.
            /// </summary>
            public Task<List<HyperLinkBusiness>> MapListAsync(string contextGuid, IEnumerable<HyperLink> source,
                List<HyperLinkBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync<HyperLink, HyperLinkBusiness>(contextGuid, this, destination, tranName, 20);
            }

            #endregion
        }

        #endregion
    }
}
