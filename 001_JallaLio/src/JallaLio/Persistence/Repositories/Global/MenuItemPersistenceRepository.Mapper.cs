/*
 * Builds a menu item business object from its stored entity, copying identity, status, type and
 * master link onto the caller's object or onto a new one bound to the given context, and returns
 * it as a completed task; a null source yields null.
 */
using EntityCache.Business.Global;
using JallaLio.Entities.Global;
using EntityCache.Core;
using EntityCache.Core.Repository.Global;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Global;

internal partial class MenuItemPersistenceRepository : PersistenceMasterRepository<MenuItemBusiness, MenuItem>
    , IMenuItemRepository
{

	#region classes

	private partial class mapper : IItemAsyncMapper<MenuItemBusiness, MenuItem>, IItemAsyncMapper<MenuItem, MenuItemBusiness>
	{
		public Task<MenuItemBusiness> MapAsync(string contextGuid, MenuItem? source, MenuItemBusiness? destination = null, string tranName = "", CancellationToken token = default)
		{
			
			try
			{
				if (source is null)
				{
					destination = null;
					return Task.FromResult(destination);
				}

				destination ??= new MenuItemBusiness(contextGuid);

				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.Status = source.Status;
				destination.Type = source.Type;
				destination.TypeGuid = source.TypeGuid;
				// Ordinal is not assigned directly but passed through SetOrdinalChange, with
				// EnSystem.AccountingWeb and this mapper as the other arguments.
				destination.SetOrdinalChange(EnSystem.AccountingWeb, source.Ordinal, this);
				destination.MasterGuid = source.MasterGuid;

			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}

			return Task.FromResult(destination);
		}
	}

	#endregion

}
