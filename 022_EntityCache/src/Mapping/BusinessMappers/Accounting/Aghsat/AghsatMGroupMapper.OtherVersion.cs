/*
 * Copies the Guid, Modified and Count values of a group record between the web entity
 * WebAghsatAshkhas and the business type AghsatM_GroupBusiness, in three directions: business to
 * web, business to business, and web to business. Each item overload either fills a destination
 * the caller passes in or creates one, and returns a completed task without awaiting anything.
 * Each list overload hands its whole sequence to MapperUtilities.MapListAsync together with this
 * mapper. A null source gives a null result.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Aghsat
{
    /// <summary>
    /// One class implements all three mapping directions, so a single shared instance can be passed
    /// wherever any of these IItemAsyncMapper pairs is expected.
    /// </summary>
    public class AghsatMGroupMapper : IItemAsyncMapper<EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness, WebAghsatAshkhas>,
        IItemAsyncMapper<EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness, EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness>,
        IItemAsyncMapper<WebAghsatAshkhas, EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness>
    {
        /// <summary>
        /// Shared instance created once when the type initializes; the private setter means outside
        /// code cannot swap it.
        /// </summary>
        public static AghsatMGroupMapper Instance { get; private set; } = new AghsatMGroupMapper();
        public Task<WebAghsatAshkhas> MapAsync(string contextGuid, EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness source, WebAghsatAshkhas destination = null!, string tranName = "", CancellationToken token = default)
        {
            try
            {
                #region null

                // A null source yields a null result even when the caller supplied a destination,
                // so callers must not expect their passed object back in this case.
                if (source == null)
                {
                    destination = null!;
                    return Task.FromResult(destination)!;
                }

                #endregion

                // A caller-supplied destination is updated in place and returned, so repeated
                // calls can refresh one existing object; only the three fields below are written
                // and the rest keep their values.
                destination ??= new WebAghsatAshkhas();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Count = source.Count;
            }
            catch (Exception exp)
            {
                // Logged with an empty message and then rethrown with a bare throw, which keeps
                // the original stack trace for the caller.
                Serilog.Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination)!;
        }

        public Task<EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness> MapAsync(string contextGuid, EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness source, EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness destination = null!, string tranName = "", CancellationToken token = default)
        {
            try
            {
                #region null

                if (source == null)
                {
                    destination = null!;
                    return Task.FromResult(destination)!;
                }

                #endregion

                // New business objects are built with the context guid, and ContextGuid is also
                // assigned below, so a reused destination from another context ends up tied to the
                // one passed here.
                destination ??= new EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness(contextGuid);
                destination.Count = source.Count;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination)!;
        }

        public Task<EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness> MapAsync(string contextGuid, WebAghsatAshkhas source,
            EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness destination = null!, string tranName = "", CancellationToken token = default)
        {
            try
            {
                #region null

                if (source == null)
                {
                    destination = null!;
                    return Task.FromResult(destination)!;
                }

                #endregion

                destination ??= new EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness(contextGuid);

                destination.Guid = source.Guid;
                // The web side holds no context, so ContextGuid always comes from the argument and
                // never from the source.
                destination.ContextGuid = contextGuid;
                destination.Count = source.Count;
                destination.Modified = source.Modified;
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination)!;
        }

        public Task<List<WebAghsatAshkhas>> MapListAsync(string contextGuid,
                                                        IEnumerable<EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness> source,
                                                        List<WebAghsatAshkhas> destination = null!,
                                                        string tranName = "",
                                                        CancellationToken token = default)
        {
            // Passes this mapper and the list arguments to MapperUtilities with parrallel set to
            // 20; the result is whatever that helper returns, with destination optionally
            // supplying the list to fill.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination,
                tranName, parrallel: 20);
        }
        public Task<List<EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness>> MapListAsync(string contextGuid,
                                                                        IEnumerable<EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness> source,
                                                                        List<EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness> destination = null!,
                                                                        string tranName = "",
                                                                        CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination,
                tranName, parrallel: 20);
        }

        public Task<List<EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness>> MapListAsync(string contextGuid,
                                                                        IEnumerable<WebAghsatAshkhas> source,
                                                                        List<EntityCache.Business.Accounting.Aghsat.AghsatM_GroupBusiness> destination = null!,
                                                                        string tranName = "",
                                                                        CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination,
                tranName, parrallel: 20)!;
        }
    }
}
