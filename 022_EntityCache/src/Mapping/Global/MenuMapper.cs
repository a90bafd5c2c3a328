/*
 * Copies menu data (Guid, Modified, Description, Status, RowCount, ColumnCount, Title) between
 * MenuBusiness and WebMenu, and from one MenuBusiness to another. A null source returns null.
 * Otherwise the given destination is updated in place, or a fresh object is created. Business
 * results also receive the caller's contextGuid as ContextGuid. The list overloads delegate to
 * MapperUtilities.MapListAsync, choosing the direction through an interface cast. Exceptions are
 * logged via Serilog and rethrown, and every result is wrapped in a completed task.
 */
using EntityCache.Business.Global;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Global
{
    public class MenuMapper : IItemAsyncMapper<MenuBusiness, WebMenu>
                      , IItemAsyncMapper<MenuBusiness, MenuBusiness>
                      , IItemAsyncMapper<WebMenu, MenuBusiness>
    {
        /// <summary>
        /// Shared instance; the private setter keeps it from being replaced from outside. The
        /// mapper holds no state, so sharing it across calls is fine.
        /// </summary>
        public static MenuMapper Instance { get; private set; } = new MenuMapper();
        /// <summary>
        /// Business to web. RowCount and ColumnCount are copied as they are, with no check or
        /// adjustment.
        /// </summary>
        public Task<WebMenu> MapAsync(string contextGuid, MenuBusiness source, WebMenu destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    // A null source returns null and leaves any supplied WebMenu as it was.
                    destination = null;
                }
                else
                {
                    if (destination == null)
                        destination = new WebMenu();

                    {
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Description = source.Description;
                        destination.Status = source.Status;
                        destination.RowCount = source.RowCount;
                        destination.ColumnCount = source.ColumnCount;
                        destination.Title = source.Title;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrown synchronously from the call, since the method is not async.
                throw;
            }
            // Completed task; there is nothing to await inside.
            return Task.FromResult(destination);
        }
        /// <summary>
        /// Business-to-business copy. When no destination is given, a new MenuBusiness is built
        /// with contextGuid.
        /// </summary>
        public Task<MenuBusiness> MapAsync(string contextGuid, MenuBusiness source, MenuBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                }
                else
                {
                    if (destination == null)
                        destination = new MenuBusiness(contextGuid);

                    {
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Description = source.Description;
                        destination.Status = source.Status;
                        destination.RowCount = source.RowCount;
                        destination.ColumnCount = source.ColumnCount;
                        destination.Title = source.Title;
                        // The caller's contextGuid replaces whatever context the source belonged
                        // to.
                        destination.ContextGuid = contextGuid;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }


        /// <summary>
        /// Web to business. The same seven fields are copied, and ContextGuid is set on both new
        /// and reused destinations.
        /// </summary>
        public Task<MenuBusiness> MapAsync(string contextGuid, WebMenu source, MenuBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                }
                else
                {
                    if (destination == null)
                        destination = new MenuBusiness(contextGuid);

                    {
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Description = source.Description;
                        destination.Status = source.Status;
                        destination.RowCount = source.RowCount;
                        destination.ColumnCount = source.ColumnCount;
                        destination.Title = source.Title;
                        destination.ContextGuid = contextGuid;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<WebMenu>> MapListAsync(string contextGuid, IEnumerable<MenuBusiness> source, List<WebMenu> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The cast hands the helper the business-to-web mapping. Note its argument order:
            // source, then contextGuid.
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<MenuBusiness, WebMenu>)this, destination, tranName);
        }

        public Task<List<MenuBusiness>> MapListAsync(string contextGuid, IEnumerable<MenuBusiness> source, List<MenuBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same helper, with business-to-business selected.
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<MenuBusiness, MenuBusiness>)this, destination, tranName);
        }
        public Task<List<MenuBusiness>> MapListAsync(string contextGuid, IEnumerable<WebMenu> source, List<MenuBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same helper, with web-to-business selected.
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<WebMenu, MenuBusiness>)this, destination, tranName);
        }
    }
}
