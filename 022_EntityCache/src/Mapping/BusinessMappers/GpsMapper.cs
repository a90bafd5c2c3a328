/*
 * Converts GPS point records between the business model GPSBusiness and the web entity WebGPS in
 * both directions, and copies one GPSBusiness onto another. Each MapAsync fills a supplied or new
 * destination field by field and hands it back as an already-completed task. Each MapListAsync
 * passes the sequence and this mapper to MapperUtilities for the item work. Numbers are decimal on
 * the business side and double on the web side, and the point time travels as both DateM and
 * DateMUtc.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Mapping;
using Serilog;
namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// One class serves all three directions, so Instance can be passed wherever any of the three
    /// IItemAsyncMapper interfaces is wanted. It keeps no other state, so each call touches only
    /// its arguments.
    /// </summary>
    public class GpsMapper :
        IItemAsyncMapper<GPSBusiness, PacketParser.Entities.WebGPS>,
        IItemAsyncMapper<GPSBusiness, GPSBusiness>, IItemAsyncMapper<PacketParser.Entities.WebGPS, GPSBusiness>

    {
        public static GpsMapper Instance { get; private set; } = new GpsMapper();

        /// <summary>
        /// A null source returns null and leaves any passed-in destination untouched. Otherwise a
        /// given destination is overwritten in place and returned, so an existing WebGPS can be
        /// refreshed.
        /// </summary>
        public Task<PacketParser.Entities.WebGPS> MapAsync(string contextGuid, GPSBusiness source, PacketParser.Entities.WebGPS destination = null,
           string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new PacketParser.Entities.WebGPS();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // Decimal to double casts never throw but can round: double keeps only about 15 to
                // 17 significant digits, so a latitude of 35.123456789012345678 loses its last few
                // digits.
                destination.Accuracy = (double)source.Accuracy;
                destination.Activity = source.Activity;
                destination.Altitude = (double)source.Altitude;
                destination.Bearing = (double)source.Bearing;
                destination.ColorHex = source.ColorHex;
                destination.DateM = source.DateM;
                // DateMUtc is DateM in UTC; the reverse mapper turns it back into local time.
                destination.DateMUtc = source.DateM.ToUniversalTime();
                destination.Description = source.Description;
                destination.Distance = (double)source.Distance;
                destination.FromLastPointDistance = (double)source.FromLastPointDistance;
                destination.FromStartPointDistance = (double)source.FromStartPointDistance;
                destination.GPSTime = source.GPSTime;
                destination.Icon = source.Icon;
                destination.Latitude = (double)source.Latitude;
                destination.Longitude = (double)source.Longitude;
                destination.PointDurationSeconds = (double)source.PointDurationSeconds;
                destination.PreviewsID = source.PreviewsID;
                destination.Speed = (double)source.Speed;
                destination.Time = (double)source.Time;
                destination.UId = source.UId;
                destination.UserAccGuid = source.UserAccGuid;
            }
            catch (Exception e)
            {
                // Logs and then rethrows with throw; so the original stack trace is kept. Because
                // the method is not async, the exception escapes at call time instead of inside a
                // faulted task.
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        /// <summary>
        /// A call with only contextGuid and source fits both this and the GPSBusiness list overload
        /// below, which C# rejects as ambiguous. Callers choose the direction with a typed
        /// destination such as (List&lt;PacketParser.Entities.WebGPS&gt;)null.
        /// </summary>
        public Task<List<PacketParser.Entities.WebGPS>> MapListAsync(string contextGuid, IEnumerable<GPSBusiness> source,
            List<PacketParser.Entities.WebGPS> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Plain copy with no casts, so decimals keep full precision and DateM gets no time zone
        /// conversion.
        /// </summary>
        public Task<GPSBusiness> MapAsync(string contextGuid, GPSBusiness source, GPSBusiness destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new GPSBusiness(contextGuid);

                // Set even though the constructor got contextGuid, because a passed-in destination
                // may belong to another context and is moved into this one.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Accuracy = source.Accuracy;
                destination.Activity = source.Activity;
                destination.Altitude = source.Altitude;
                destination.Bearing = source.Bearing;
                destination.ColorHex = source.ColorHex;
                destination.DateM = source.DateM;
                destination.Description = source.Description;
                destination.Distance = source.Distance;
                destination.FromLastPointDistance = source.FromLastPointDistance;
                destination.FromStartPointDistance = source.FromStartPointDistance;
                destination.GPSTime = source.GPSTime;
                destination.Icon = source.Icon;
                destination.Latitude = source.Latitude;
                destination.Longitude = source.Longitude;
                destination.PointDurationSeconds = source.PointDurationSeconds;
                destination.PreviewsID = source.PreviewsID;
                destination.Speed = source.Speed;
                destination.Time = source.Time;
                destination.UId = source.UId;
                destination.UserAccGuid = source.UserAccGuid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        public Task<List<GPSBusiness>> MapListAsync(string contextGuid, IEnumerable<GPSBusiness> source, List<GPSBusiness> destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<GPSBusiness> MapAsync(string contextGuid, PacketParser.Entities.WebGPS source, GPSBusiness destination = null, string tranName = "",
            CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new GPSBusiness(contextGuid);
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // Double to decimal casts throw OverflowException on NaN, infinity or magnitudes
                // beyond about 7.9e28. With Accuracy = NaN, a passed-in destination keeps the Guid
                // and Modified already written, and the catch logs and rethrows.
                destination.Accuracy = (decimal)source.Accuracy;
                destination.Activity = source.Activity;
                destination.Altitude = (decimal)source.Altitude;
                destination.Bearing = (decimal)source.Bearing;
                destination.ColorHex = source.ColorHex;
                // Falls back to DateM only when DateMUtc is null. Otherwise the UTC value is
                // shifted by the local zone of the machine running the mapper, so 10:00 UTC
                // becomes 13:30 on a machine at UTC+3:30.
                destination.DateM = source.DateMUtc != null ? source.DateMUtc.Value.ToLocalTime() : source.DateM;
                destination.Description = source.Description;
                destination.Distance = (decimal)source.Distance;
                destination.FromLastPointDistance = (decimal)source.FromLastPointDistance;
                destination.FromStartPointDistance = (decimal)source.FromStartPointDistance;
                destination.GPSTime = source.GPSTime;
                destination.Icon = source.Icon;
                destination.Latitude = (decimal)source.Latitude;
                destination.Longitude = (decimal)source.Longitude;
                destination.PointDurationSeconds = (decimal)source.PointDurationSeconds;
                destination.PreviewsID = source.PreviewsID;
                destination.Speed = (decimal)source.Speed;
                destination.Time = (decimal)source.Time;
                destination.UId = source.UId;
                destination.UserAccGuid = source.UserAccGuid;
                // As in the copy overload, a passed-in destination is restamped with contextGuid.
                destination.ContextGuid = contextGuid;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        /// <summary>
        /// Each web item becomes a GPSBusiness through this mapper, with the same contextGuid
        /// handed to MapperUtilities for the whole list.
        /// </summary>
        public Task<List<GPSBusiness>> MapListAsync(string contextGuid, IEnumerable<PacketParser.Entities.WebGPS> source,
            List<GPSBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
