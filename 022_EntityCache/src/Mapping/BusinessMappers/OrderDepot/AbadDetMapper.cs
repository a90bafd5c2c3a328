/*
 * Converts AbadDet records between the decimal-based AbadDetBusiness and the double-based WebAbad
 * in both directions, and copies one AbadDetBusiness onto another. Each single-item MapAsync
 * returns null for a null source. Otherwise it fills the destination the caller passed, or a new
 * one, and returns it in an already completed task. Every crossing between the two types casts X,
 * Y, Z and Count explicitly. The list methods pass whole sequences to MapperUtilities, with this
 * mapper as the per-item converter.
 */
using EntityCache.Business;
using EntityCache.Business.OrderDepot;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.OrderDepot
{
    public class AbadDetMapper : IItemAsyncMapper<AbadDetBusiness, WebAbad>, IItemAsyncMapper<AbadDetBusiness, AbadDetBusiness>,
		IItemAsyncMapper<WebAbad, AbadDetBusiness>
    {
        /// <summary>
        /// The class has no fields of its own, so this one shared instance can serve all callers
        /// without state carrying over between calls.
        /// </summary>
        public static AbadDetMapper Instance { get; private set; } = new AbadDetMapper();
        /// <summary>
        /// A passed-in WebAbad is overwritten in place, so the caller's object and the returned one
        /// are the same. Decimal to double rounds to the nearest double: 1.5m becomes exactly 1.5,
        /// but a value with more than about 15 to 17 significant digits loses its trailing digits.
        /// MasterGuid is not carried into WebAbad.
        /// </summary>
        public Task<WebAbad> MapAsync(string contextGuid, AbadDetBusiness source, WebAbad destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new WebAbad();

                destination.X = (double)source.X;
                destination.Y = (double)source.Y;
                destination.Z = (double)source.Z;
                destination.Count = (double)source.Count;
                destination.ShapeType = source.ShapeType;
                destination.ShapeInformation = source.ShapeInformation;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// ContextGuid comes from the argument rather than the source, so the copy is bound to the
        /// caller's context. MasterGuid is copied here, unlike in the two cross-type mappings.
        /// </summary>
        public Task<AbadDetBusiness> MapAsync(string contextGuid, AbadDetBusiness source, AbadDetBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new AbadDetBusiness(contextGuid);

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
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Double to decimal is a checked conversion in C#. NaN, infinity or a magnitude beyond
        /// decimal's range throws OverflowException, which the catch logs and rethrows. MasterGuid
        /// is not assigned, so a reused destination keeps the value it already had.
        /// </summary>
        public Task<AbadDetBusiness> MapAsync(string contextGuid, WebAbad source, AbadDetBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new AbadDetBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.X = (decimal)source.X;
                destination.Y = (decimal)source.Y;
                destination.Z = (decimal)source.Z;
                destination.Count = (decimal)source.Count;
                destination.ShapeType = source.ShapeType;
                destination.ShapeInformation = source.ShapeInformation;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// The explicit type arguments tie this call to the AbadDetBusiness to WebAbad pairing,
        /// because this instance implements three mapper interfaces.
        /// </summary>
        public Task<List<WebAbad>> MapListAsync(string contextGuid, IEnumerable<AbadDetBusiness> source, List<WebAbad> destination = default, string tranName = "", CancellationToken token = default)
        {
	        return MapperUtilities.MapListAsync<AbadDetBusiness, WebAbad>(source, contextGuid, this, destination, tranName);
        }

        public Task<List<AbadDetBusiness>> MapListAsync(string contextGuid, IEnumerable<AbadDetBusiness> source, List<AbadDetBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
	        return MapperUtilities.MapListAsync<AbadDetBusiness, AbadDetBusiness>(source, contextGuid, this, destination, tranName);
        }

        public Task<List<AbadDetBusiness>> MapListAsync(string contextGuid, IEnumerable<WebAbad> source, List<AbadDetBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
	        return MapperUtilities.MapListAsync<WebAbad, AbadDetBusiness>(source, contextGuid, this, destination, tranName);
        }
    }
}
