/*
 * Copies note-group data between the business object and the web object in three directions:
 * business to web, business to a business copy, and web to business. Each MapAsync follows the
 * same steps. A null source gives null; otherwise the method fills the given destination, or a new
 * one, with Guid, Modified, ParentGuid, Name and Status. The work is synchronous and is returned
 * through Task.FromResult. Each MapListAsync hands a whole sequence to the MapListAsync extension,
 * with this mapper as the per-item step.
 */
using EntityCache.Business.Accounting.Note;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Note
{
    public class NoteGroupMapper : IItemAsyncMapper<NoteGroupBusiness, WebNoteGroup>, IItemAsyncMapper<NoteGroupBusiness, NoteGroupBusiness>, IItemAsyncMapper<WebNoteGroup, NoteGroupBusiness>
    {
        #region Constractors
        /// <summary>
        /// One shared instance for callers; the class holds no fields, so every call depends only
        /// on its arguments.
        /// </summary>
        public static NoteGroupMapper Instance { get; private set; } = new NoteGroupMapper();
        #endregion

        #region MapAsync WebNoteGroup
        public Task<WebNoteGroup> MapAsync(string contextGuid, NoteGroupBusiness source, WebNoteGroup destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null; assigning null only changes the local parameter, so
                // a destination the caller passed in is left untouched.
                if (source == null)
                {
                    destination = null;
                }
                else
                {
                    // A reused destination gets only the five copied properties overwritten; any
                    // other property it holds keeps its value.
                    if (destination == null)
                    {
                        destination = new WebNoteGroup();
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                }
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // The failure is logged through Serilog's static Log and rethrown with a bare
                // throw, so the caller still sees the original exception and stack trace.
                Log.Error(ex, "");
                throw;
            }
        }
        public Task<List<WebNoteGroup>> MapListAsync(string contextGuid, IEnumerable<NoteGroupBusiness> source, List<WebNoteGroup> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The whole list goes to the MapListAsync extension on the sequence, with this mapper,
            // the optional destination list, tranName and a fixed 20; how the items are gathered
            // is decided there.
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
        #endregion

        #region MapAsync NoteGroupBusiness
        public Task<NoteGroupBusiness> MapAsync(string contextGuid, NoteGroupBusiness source, NoteGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    {
                        destination = new NoteGroupBusiness(contextGuid);
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    // ContextGuid comes from the argument, not from source, so the copy is bound
                    // to the caller's context. This also rebinds a reused destination that was
                    // built under a different context.
                    destination.ContextGuid = contextGuid;
                }
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public Task<List<NoteGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<NoteGroupBusiness> source, List<NoteGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
        #endregion

        #region MapAsync NoteGroupWebBusiness
        public Task<NoteGroupBusiness> MapAsync(string contextGuid, WebNoteGroup source, NoteGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                    {
                        destination = new NoteGroupBusiness(contextGuid);
                    }

                    // This is set before the copied fields so that a reused destination is tied to
                    // the current contextGuid; nothing is read from the web source for it.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ParentGuid = source.ParentGuid;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                }
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public Task<List<NoteGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<WebNoteGroup> source, List<NoteGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName, 20);
        }
        #endregion
    }
}
