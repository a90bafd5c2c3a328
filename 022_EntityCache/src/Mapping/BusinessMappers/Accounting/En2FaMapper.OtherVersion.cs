/*
 * Maps En2Fa records from the business object to its web form and back, and also between two
 * business objects. Each single-item MapAsync returns null for a null source; otherwise it fills a
 * supplied or newly created destination with Guid, Modified, LName, FName and Status. The mappings
 * that produce a business object also set ContextGuid to the caller's contextGuid. No path awaits
 * anything, so results come back as completed tasks, and the list methods hand this mapper to
 * MapperUtilities.MapListAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;



namespace EntityCache.Mapping.BusinessMappers.Accounting
{

    public class En2FaMapper :
          IItemAsyncMapper<En2FaBusiness, WebEn2Fa>,
          IItemAsyncMapper<En2FaBusiness, En2FaBusiness>,
          IItemAsyncMapper<WebEn2Fa, En2FaBusiness>
    {
        /// <summary>
        /// Shared instance; the mapper keeps no per-call state in fields.
        /// </summary>
        public static En2FaMapper Instance { get; private set; } = new En2FaMapper();

        /// <summary>
        /// Business to web. The web object receives only the five copied fields and no context
        /// value.
        /// </summary>
        public Task<WebEn2Fa> MapAsync(string contextGuid, En2FaBusiness source, WebEn2Fa destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null and ignores any destination passed in, which the
                // caller still holds unchanged.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is filled in place and returned as the same object.
                if (destination == null)
                    destination = new WebEn2Fa();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.LName = source.LName;
                destination.FName = source.FName;
                destination.Status = source.Status;
            }
            catch (Exception ex)
            {
                // Logged with an empty message, then rethrown with throw; so the caller sees the
                // original exception and its stack trace.
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business to business. In this mapper the En2FaBusiness constructor takes only
        /// contextGuid.
        /// </summary>
        public Task<En2FaBusiness> MapAsync(string contextGuid, En2FaBusiness source, En2FaBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new En2FaBusiness(contextGuid);

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.LName = source.LName;
                destination.FName = source.FName;
                destination.Status = source.Status;
                // ContextGuid is set after the copied fields, so a reused destination ends up
                // bound to the caller's contextGuid.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web to business. It copies the same five fields as the other mappings and binds the
        /// result to contextGuid.
        /// </summary>
        public Task<En2FaBusiness> MapAsync(string contextGuid, WebEn2Fa source, En2FaBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new En2FaBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.LName = source.LName;
                destination.FName = source.FName;
                destination.Status = source.Status;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Each list method passes its source, destination list and tranName, together with this
        /// instance, to MapperUtilities.MapListAsync. The three methods differ only in their
        /// element types.
        /// </summary>
        public Task<List<WebEn2Fa>> MapListAsync(string contextGuid, IEnumerable<En2FaBusiness> source, List<WebEn2Fa> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<En2FaBusiness>> MapListAsync(string contextGuid, IEnumerable<En2FaBusiness> source, List<En2FaBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<En2FaBusiness>> MapListAsync(string contextGuid, IEnumerable<WebEn2Fa> source, List<En2FaBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
