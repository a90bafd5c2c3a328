/*
 * Converts calendar entries, either received as WebTaghvim or already held as TaghvimBusiness,
 * into TaghvimBusiness objects stamped with the caller's context. Both item overloads take the
 * same path: a null source yields null, a missing destination is created for the context, the
 * fields are copied, and any exception is logged and rethrown. The list overloads hand whole
 * sequences to MapperUtilities together with this mapper, and the static Instance gives callers a
 * shared mapper.
 */
using EntityCache.Attendance.Business;
using PacketParser.Entities.Attendance;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Attandance
{
    public class TaghvimMapper : IItemAsyncMapper<WebTaghvim, TaghvimBusiness>,
        IItemAsyncMapper<TaghvimBusiness, TaghvimBusiness>
    {

        public Task<TaghvimBusiness> MapAsync(string contextGuid, WebTaghvim source, TaghvimBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    // A null source gives a completed task holding null, even when a destination
                    // was passed in, so callers must check the result rather than their own
                    // object.
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new TaghvimBusiness(contextGuid);

                #region Taghvim

                // The Guid is always new and never the source's, so mapping the same entry twice,
                // or remapping into an existing destination, gives it a different identity each
                // time.
                destination.Guid = Guid.NewGuid();
                destination.Modified = source.Modified;
                destination.ContextGuid = contextGuid;

                destination.DateM = source.DateM;
                // Null Monasebat and Description become empty strings here, so entries from the
                // web never carry null text in these two fields.
                destination.Monasebat = source.Monasebat ?? "";
                destination.STRasmi = source.STRasmi;
                destination.Description = source.Description ?? "";

                #endregion

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // The bare throw keeps the original stack trace after Serilog has recorded the
                // exception.
                Log.Error(ex, "");
                throw;
            }
        }

        public Task<TaghvimBusiness> MapAsync(string contextGuid, TaghvimBusiness source, TaghvimBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new TaghvimBusiness(contextGuid);

                #region Taghvim

                destination.Guid = Guid.NewGuid();
                destination.Modified = source.Modified;
                destination.ContextGuid = contextGuid;

                destination.DateM = source.DateM;
                destination.Monasebat = source.Monasebat ?? "";
                destination.STRasmi = source.STRasmi;
                // Unlike the web overload, Description is copied as it is, so a null stays null;
                // only Monasebat is replaced by an empty string.
                destination.Description = source.Description;

                #endregion

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        public Task<List<TaghvimBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTaghvim> source, List<TaghvimBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        public Task<List<TaghvimBusiness>> MapListAsync(string contextGuid, IEnumerable<TaghvimBusiness> source, List<TaghvimBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        public static TaghvimMapper Instance { get; private set; } = new TaghvimMapper();
    }
}
