/*
 * Copies menu-item fields (Guid, Modified, Status, Type, TypeGuid, Ordinal, MasterGuid) between
 * MenuItemBusiness and WebMenuItem, and between two MenuItemBusiness objects. A null source
 * returns null. Otherwise the passed destination is filled, or a new object is created. The two
 * directions that produce a business object also set ContextGuid from the argument. There is no
 * static Instance here, so callers create their own mapper; since it holds no fields, any number
 * of instances behave alike. List mapping goes through MapperUtilities.MapListAsync. Errors are
 * logged and rethrown, and results come back as completed tasks.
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
    public class MenuItemMapper : IItemAsyncMapper<MenuItemBusiness, WebMenuItem>
                      , IItemAsyncMapper<MenuItemBusiness, MenuItemBusiness>
                      , IItemAsyncMapper<WebMenuItem, MenuItemBusiness>
    {
        /// <summary>
        /// Business to web. ContextGuid is not part of the web item, so only the seven listed
        /// fields travel.
        /// </summary>
        public Task<WebMenuItem> MapAsync(string contextGuid, MenuItemBusiness source, WebMenuItem destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    // Null source gives null even when a destination was supplied; that
                    // destination is not modified.
                    destination = null;
                }
                else
                {
                    if (destination == null)
                        destination = new WebMenuItem();

                    {
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Status = source.Status;
                        destination.Type = source.Type;
                        destination.TypeGuid = source.TypeGuid;
                        destination.Ordinal = source.Ordinal;
                        destination.MasterGuid = source.MasterGuid;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrown from the call itself, not as a faulted task, because the method is not
                // async.
                throw;
            }
            // Returns an already-completed task.
            return Task.FromResult(destination);
        }
        /// <summary>
        /// Business-to-business copy of the same seven fields.
        /// </summary>
        public Task<MenuItemBusiness> MapAsync(string contextGuid, MenuItemBusiness source, MenuItemBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                }
                else
                {
                    // A new MenuItemBusiness is built from contextGuid, with its second
                    // constructor argument passed as null.
                    if (destination == null)
                        destination = new MenuItemBusiness(contextGuid, null);

                    {
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Status = source.Status;
                        destination.Type = source.Type;
                        destination.TypeGuid = source.TypeGuid;
                        destination.Ordinal = source.Ordinal;
                        destination.MasterGuid = source.MasterGuid;
                        // The copy takes the caller's contextGuid, not source.ContextGuid.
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
        /// Web to business. It builds the same two-argument MenuItemBusiness when no destination is
        /// given, and it also overwrites ContextGuid on a reused destination.
        /// </summary>
        public Task<MenuItemBusiness> MapAsync(string contextGuid, WebMenuItem source, MenuItemBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new MenuItemBusiness(contextGuid, null);

                    {
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Status = source.Status;
                        destination.Type = source.Type;
                        destination.TypeGuid = source.TypeGuid;
                        destination.Ordinal = source.Ordinal;
                        destination.MasterGuid = source.MasterGuid;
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

        public Task<List<WebMenuItem>> MapListAsync(string contextGuid, IEnumerable<MenuItemBusiness> source, List<WebMenuItem> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The interface cast selects the business-to-web item mapping for the list helper.
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<MenuItemBusiness, WebMenuItem>)this, destination, tranName);
        }

        public Task<List<MenuItemBusiness>> MapListAsync(string contextGuid, IEnumerable<MenuItemBusiness> source, List<MenuItemBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same helper, with business-to-business selected.
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<MenuItemBusiness, MenuItemBusiness>)this, destination, tranName);
        }
        public Task<List<MenuItemBusiness>> MapListAsync(string contextGuid, IEnumerable<WebMenuItem> source, List<MenuItemBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same helper, with web-to-business selected.
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<WebMenuItem, MenuItemBusiness>)this, destination, tranName);
        }
    }
}
