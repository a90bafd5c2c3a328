/*
 * Builds a menu business object from a stored menu entity, copying identity, description, status,
 * grid size and title onto the caller's object or onto a new one created with the given context;
 * the result is returned as an already completed task.
 */
using JallaLio.Entities.Global;
using EntityCache.Business.Global;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Core;
using EntityCache.Core.Repository.Global;
using PacketParser;
using Serilog;

namespace JallaLio.Persistence.Repositories.Global;

internal class MenuPersistenceRepository : PersistenceRepository<MenuBusiness, Menu>, IMenuRepository
{
	#region classes

	private class mapper : IItemAsyncMapper<MenuBusiness, Menu>, IItemAsyncMapper<Menu, MenuBusiness>
	{


		public Task<MenuBusiness> MapAsync(string contextGuid, Menu? source, MenuBusiness? destination = null, string tranName = "", CancellationToken token = default)
		{
			try
			{
				// With no source, the returned task holds null and any passed destination is not
				// touched.
				if (source is null)
				{
					destination = null;
					return Task.FromResult(destination);
				}

				destination ??= new MenuBusiness(contextGuid);

				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.Description = source.Description;
				destination.Status = source.Status;
				destination.RowCount = source.RowCount;
				destination.ColumnCount = source.ColumnCount;
				destination.Title = source.Title;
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
