/*
 * Reads upload file records through an Entity Framework Core context, maps them between the
 * database entity and the business object, and reports whether every part of a file has been sent.
 * Each query method gets a context for the given transaction name and runs inside a JaegerMonitor
 * scope. It logs and rethrows any failure, and disposes the context only when no transaction name
 * was given. One nested mapper instance backs both mapping properties and copies the same fields
 * in either direction. Dispose clears that mapper before running the base disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Uploader;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.DbClasses;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories
{
    internal class UploadFilePersistenceRepository : PersistenceRepository<UploadFileBusiness , UploadFile>, IUploadFileRepository
    {
        /// <summary>
        /// A single instance handles both directions; after Dispose sets it to null,
        /// MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public UploadFilePersistenceRepository(ContextHolder db) : base(db)
        {

        }

        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }

        #region Public Methods
        /// <summary>
        /// Matches on Crc. SingleOrDefaultAsync yields null when nothing matches, and the mapper
        /// then returns null. It throws when two or more records share the Crc.
        /// </summary>
        public async Task<UploadFileBusiness> GetAsync(long crc, CancellationToken token, string tranName)
        {
            // With an empty tranName the context belongs to this call and is disposed in finally;
            // otherwise it stays open so later calls in the same transaction can reuse it.
            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
            using var _ = new JaegerMonitor();
            try
            {
                var model = await db.UploadFile.SingleOrDefaultAsync(w => w.Crc == crc, token);
                return await MapFromDatabase.MapAsync(ContextGuid, model, null, tranName, token);

            }
            catch (Exception e)
            {
                // The exception is rethrown unchanged, so callers still see the failure; the
                // finally block runs either way.
                Log.Error(e, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }

        }
        /// <summary>
        /// Works like GetAsync but matches Id against fileid: null when no record exists, an
        /// exception when more than one does.
        /// </summary>
        public async Task<UploadFileBusiness> GetByFileIdAsync(Guid fileid, CancellationToken token, string tranName)
        {
            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
            using var _ = new JaegerMonitor();

            try
            {
                var model = await db.UploadFile.SingleOrDefaultAsync(w => w.Id == fileid, token);
                return await MapFromDatabase.MapAsync(ContextGuid, model, null, tranName, token);

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }

        /// <summary>
        /// Counts parts whose Guid equals fileId and that are not yet sent. For example, three
        /// parts with one unsent give a count of 1 and so false. A file with no part rows at all
        /// also returns true.
        /// </summary>
        public async Task<bool> IsSentCompleteAsync(Guid fileId, CancellationToken token, string tranName)
        {
            var db = (Global_ModelContext)await dbContext.GetContextAsync(tranName);
            using var _ = new JaegerMonitor();
            try
            {
                // The count runs synchronously inside the async method and never goes below zero,
                // so the test amounts to "no unsent parts".
                return db.UploadFilePart.Count(w => w.Guid == fileId && w.IsSent == false) <= 0;

            }
            catch (Exception x)
            {
                Log.Error(x, "");
                throw;
            }
            finally { if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync(); }

        }
        #endregion
        #region
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// IsDisposed is set before the base call, so a second Dispose returns at once even if the
        /// first one failed. Failures are logged and swallowed rather than thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
                Mapper = null;

                base.Dispose();

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion

        public override IItemAsyncMapper<UploadFile, UploadFileBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<UploadFileBusiness, UploadFile> MapToDatabase => Mapper;


        /// <summary>
        /// Only async mapping is available; reading this property always throws
        /// NotSupportedException.
        /// </summary>
        public override IItemMapper<UploadFile, UploadFileBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

        #region
        /// <summary>
        /// Copies the same fifteen fields in both directions. A field added to one direction must
        /// also be added to the other, or round trips will lose it.
        /// </summary>
        private class mapper : IItemAsyncMapper<UploadFileBusiness, UploadFile>, IItemAsyncMapper<UploadFile, UploadFileBusiness>
        {


            public Task<UploadFile> MapAsync(string contextGuid, UploadFileBusiness source, UploadFile destination = null, string tranName = "", CancellationToken token = default)
            {
                using var _ = new JaegerMonitor();
                try
                {
                    // A null source yields a completed task holding null, and any destination the
                    // caller passed in is dropped.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A caller-supplied destination is updated in place; a new entity is created
                    // only when none is given.
                    destination ??= new UploadFile();

                    #region
                    destination.Id = source.Id;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Crc = source.Crc;
                    destination.FileManagementParts = source.FileManagementParts;
                    destination.MinChunk = source.MinChunk;
                    destination.MaxChunk = source.MaxChunk;
                    destination.UrlPath = source.UrlPath;
                    destination.PartCount = source.PartCount;
                    destination.PartSent = source.PartSent;
                    destination.SubDirectory = source.SubDirectory;
                    destination.RetryCount = source.RetryCount;
                    destination.InsertTime = source.InsertTime;
                    destination.EntityGuid = source.EntityGuid;

                    #endregion
                }
                catch (Exception e)


                {
                    Log.Error(e, "");
                    throw;
                }

                // All the work is synchronous; the result is wrapped in an already completed task.
                return Task.FromResult(destination);
            }

            public Task<UploadFileBusiness> MapAsync(string contextGuid, UploadFile source, UploadFileBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var _ = new JaegerMonitor();
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // The constructor receives contextGuid for a new object. The assignment after
                    // it also stamps contextGuid on a destination the caller passed in.
                    destination ??= new UploadFileBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    #region
                    destination.Id = source.Id;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Crc = source.Crc;
                    destination.FileManagementParts = source.FileManagementParts;
                    destination.MinChunk = source.MinChunk;
                    destination.MaxChunk = source.MaxChunk;
                    destination.UrlPath = source.UrlPath;
                    destination.PartCount = source.PartCount;
                    destination.PartSent = source.PartSent;
                    destination.SubDirectory = source.SubDirectory;
                    destination.RetryCount = source.RetryCount;
                    destination.InsertTime = source.InsertTime;
                    destination.EntityGuid = source.EntityGuid;

                    #endregion
                }
                catch (Exception e)


                {
                    Log.Error(e, "");
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<List<UploadFile>> MapListAsync(string contextGuid, IEnumerable<UploadFileBusiness> source, List<UploadFile> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Hands each item to this mapper's single-item MapAsync through MapperUtilities,
                // together with the optional destination list.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<UploadFileBusiness>> MapListAsync(string contextGuid, IEnumerable<UploadFile> source, List<UploadFileBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);


            }


        }
        #endregion
    }
}
