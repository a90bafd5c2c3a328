/*
 * Converts order-depot detail records between the business type and the web packet entity, and
 * copies one business record onto another. Each MapAsync does its work synchronously. A null
 * source yields a completed task holding null. Otherwise the method fills the supplied
 * destination, or a new one, and returns that same instance through Task.FromResult. The
 * MapListAsync overloads hand the whole sequence to MapperUtilities.MapListAsync and pass this
 * mapper for the type pair named in its generic arguments. Any error is logged through Serilog and
 * rethrown.
 */
namespace EntityCache.Mapping.BusinessMappers.OrderDepot
{
	using EntityCache.Business.OrderDepot;
	using PacketParser.Mapping;
	using System.Threading.Tasks;
	using System.Collections.Generic;
	using System.Threading;
	using System;
	
	public class AbadDetMapper : IItemAsyncMapper<AbadDetBusiness, PacketParser.Entities.WebAbad>, IItemAsyncMapper<AbadDetBusiness, AbadDetBusiness>, IItemAsyncMapper<PacketParser.Entities.WebAbad, AbadDetBusiness>
		{
		/// <summary>
		/// Builds the web entity from a business record. Only these eight fields are written, so a
		/// reused destination keeps whatever it already held in any other property; ContextGuid and
		/// MasterGuid are not carried over in this direction.
		/// </summary>
		public Task<PacketParser.Entities.WebAbad> MapAsync(string contextGuid,AbadDetBusiness source, PacketParser.Entities.WebAbad destination = null, string tranName = "", CancellationToken token = default) {
					try {
						if (source == null) {
							// A supplied destination is dropped when the source is null, so the
							// caller receives null rather than its own object back.
							destination = null;
							return Task.FromResult(destination);
						}
						if (destination == null) {
							destination = new PacketParser.Entities.WebAbad();
						}
						destination.X = source.X;
						destination.Y = source.Y;
						destination.Z = source.Z;
						destination.Count = source.Count;
						destination.ShapeType = source.ShapeType;
						destination.ShapeInformation = source.ShapeInformation;
						destination.Guid = source.Guid;
						destination.Modified = source.Modified;
					} catch (Exception ex) {
						// The method is not async, so the rethrown exception escapes the call
						// itself instead of being stored in a returned task; callers see it before
						// they reach any await.
						Serilog.Log.Error(ex, "");
						throw;
					}
					return Task.FromResult(destination);
				}
			
				/// <summary>
				/// Copies one business record onto another. Of the three overloads, only this one
				/// also transfers MasterGuid.
				/// </summary>
				public Task<AbadDetBusiness> MapAsync(string contextGuid,AbadDetBusiness source, AbadDetBusiness destination = null, string tranName = "", CancellationToken token = default) {
					try {
						if (source == null) {
							destination = null;
							return Task.FromResult(destination);
						}
						if (destination == null) {
							// A new record starts out in the caller's context; the assignment
							// below also stamps that context onto a reused destination.
							destination = new AbadDetBusiness(contextGuid);
						}
					// ContextGuid comes from the argument and never from the source, so copying
					// moves the record into the caller's context.
					destination.ContextGuid = contextGuid;
						destination.X = source.X;
						destination.Y = source.Y;
						destination.Z = source.Z;
						destination.Count = source.Count;
						destination.ShapeType = source.ShapeType;
						destination.ShapeInformation = source.ShapeInformation;
						destination.Guid = source.Guid;
						destination.Modified = source.Modified;
					destination.MasterGuid = source.MasterGuid;
					} catch (Exception ex) {
						Serilog.Log.Error(ex, "");
						throw;
					}
					return Task.FromResult(destination);
				}
			
				/// <summary>
				/// Builds a business record from the web entity. MasterGuid is not assigned here,
				/// so a new destination has only what its constructor gives it, and a reused one
				/// keeps its previous MasterGuid.
				/// </summary>
				public Task<AbadDetBusiness> MapAsync(string contextGuid,PacketParser.Entities.WebAbad source, AbadDetBusiness destination = null, string tranName = "", CancellationToken token = default) {
					try {
						if (source == null) {
							destination = null;
							return Task.FromResult(destination);
						}
						if (destination == null) {
							destination = new AbadDetBusiness(contextGuid);
						}
					destination.ContextGuid = contextGuid;
						destination.X = source.X;
						destination.Y = source.Y;
						destination.Z = source.Z;
						destination.Count = source.Count;
						destination.ShapeType = source.ShapeType;
						destination.ShapeInformation = source.ShapeInformation;
						destination.Guid = source.Guid;
						destination.Modified = source.Modified;
					} catch (Exception ex) {
						Serilog.Log.Error(ex, "");
						throw;
					}
					return Task.FromResult(destination);
				}
			
				/// <summary>
				/// List form of the first overload: source, context, this mapper and a possibly
				/// null destination list go to MapperUtilities unchanged, along with the fixed
				/// value 20.
				/// </summary>
				public Task<List<PacketParser.Entities.WebAbad>> MapListAsync(string contextGuid, IEnumerable<AbadDetBusiness> source, List<PacketParser.Entities.WebAbad> destination = null, string tranName = "", CancellationToken token = default) {
					return MapperUtilities.MapListAsync<AbadDetBusiness, PacketParser.Entities.WebAbad>(source, contextGuid, this, destination, tranName, 20);
				}

				public Task<List<AbadDetBusiness>> MapListAsync(string contextGuid, IEnumerable<AbadDetBusiness> source, List<AbadDetBusiness> destination = null, string tranName = "", CancellationToken token = default) {
					return MapperUtilities.MapListAsync<AbadDetBusiness, AbadDetBusiness>(source, contextGuid, this, destination, tranName, 20);
				}

				public Task<List<AbadDetBusiness>> MapListAsync(string contextGuid, IEnumerable<PacketParser.Entities.WebAbad> source, List<AbadDetBusiness> destination = null, string tranName = "", CancellationToken token = default) {
					return MapperUtilities.MapListAsync<PacketParser.Entities.WebAbad, AbadDetBusiness>(source, contextGuid, this, destination, tranName, 20);
				}

		/// <summary>
		/// Shared instance, created when the type is first used. The class has no fields, so
		/// callers that share it share no per-call state. The private setter leaves replacement to
		/// this class alone.
		/// </summary>
		public static AbadDetMapper Instance { get; private set; } = new AbadDetMapper();
	}
}
