/*
 * Copies a scale setting record onto another business instance of the same type, and maps
 * sequences through MapperUtilities.MapListAsync with this mapper. A null source gives a completed
 * task holding null. Otherwise the supplied or new destination is filled and returned.
 */
namespace EntityCache.Mapping.BusinessMappers.Scale
{
	using EntityCache.Business.Scale;
	using PacketParser.Mapping;
	using System.Threading.Tasks;
	using System.Collections.Generic;
	using System.Threading;
	using System;
	public class Scale_SettingMapper : IItemAsyncMapper<Scale_SettingBusiness, Scale_SettingBusiness>
	{
				public Task<Scale_SettingBusiness> MapAsync(string contextGuid,Scale_SettingBusiness source, Scale_SettingBusiness destination = null, string tranName = "", CancellationToken token = default) {
					try {
						if (source == null) {
							destination = null;
							return Task.FromResult(destination);
						}
						if (destination == null) {
							// A fresh record starts in the caller's context.
							destination = new Scale_SettingBusiness(contextGuid);
						}
						destination.Name = source.Name;
						destination.Val = source.Val;
						destination.UserGuid = source.UserGuid;
						destination.Modified = source.Modified;
						destination.Guid = source.Guid;
					// Context is set last from the argument, replacing any context on a reused
					// destination.
					destination.ContextGuid = contextGuid;
					} catch (Exception ex) {
						Serilog.Log.Error(ex, "");
						// Rethrown after logging; the error leaves the call directly.
						throw;
					}
					return Task.FromResult(destination);
				}
			
				public Task<List<Scale_SettingBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_SettingBusiness> source, List<Scale_SettingBusiness> destination = null, string tranName = "", CancellationToken token = default) {
					return MapperUtilities.MapListAsync<Scale_SettingBusiness, Scale_SettingBusiness>(source, contextGuid, this, destination, tranName, 20);
				}

		/// <summary>
		/// Shared instance with no per-instance state.
		/// </summary>
		public static Scale_SettingMapper Instance { get; private set; } = new Scale_SettingMapper();
	}
}
