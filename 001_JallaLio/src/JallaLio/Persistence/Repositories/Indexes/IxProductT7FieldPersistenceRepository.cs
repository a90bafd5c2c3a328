/*
 * Supplies the IxPersistenceRepository base with the table name Acc_IxProductT7Field and a mapper
 * that turns IndexEntityBusiness entries into IxProductT7Field rows. The base class consumes both
 * through these overrides. Each mapped row carries only an EntityGuid and a WordId. Dispose is
 * guarded so repeated calls do nothing.
 */
using System;
using JallaLio.Entities.Indexes;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository.Indexes;
using PacketParser.Entities;
using PacketParser.Mapping;
using System.Collections.Generic;

namespace JallaLio.Persistence.Repositories.Indexes
{
    public class IxProductT7FieldPersistenceRepository : IxPersistenceRepository<IxProductT7Field>, IIxProductT7FieldRepository, IDisposable
    {
        #region Fields & Properties
        private bool _isDisposed;
        /// <summary>
        /// The table name is a fixed string, so renaming the table means changing it here.
        /// </summary>
        protected override string TableName => "Acc_IxProductT7Field";
        /// <summary>
        /// Returns the nested mapper; after Dispose this returns null.
        /// </summary>
        protected override IItemAsyncMapper<IndexEntityBusiness, IxProductT7Field> MapperToDatabase => Mapper;

        private mapper Mapper { get; set; } = new mapper();
        #endregion Fields & Properties

        #region Constructor & Destructor
        public IxProductT7FieldPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// The _isDisposed flag makes repeated calls return at once. Errors from base disposal are
        /// logged, not thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion Constructor & Destructor

        #region Methods
        private class mapper : IItemAsyncMapper<IndexEntityBusiness, IxProductT7Field>
        {
            public System.Threading.Tasks.Task<IxProductT7Field> MapAsync(string contextGuid, IndexEntityBusiness source, IxProductT7Field destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
            {
                // Each mapping call is wrapped in a JaegerMonitor named after MapAsync. The using
                // block disposes it when the method leaves, exceptions included.
                using (var resultMonitor = new JaegerMonitor(nameof(MapAsync)))
                {
                    try
                    {
                        // A null source yields a null task result; an existing destination is
                        // overwritten, otherwise a new row is created.
                        if (source == null)
                        {
                            destination = null;
                            return System.Threading.Tasks.Task.FromResult(destination);
                        }

                        if (destination == null)
                        {
                            destination = new IxProductT7Field();
                        }

                        // Only these two values are copied: an entry with EntityGuid G and WordId
                        // 5 becomes a row holding exactly G and 5.
                        destination.EntityGuid = source.EntityGuid;
                        destination.WordId = source.WordId;

                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // A message containing either text is rethrown as
                        // OperationCanceledException, without logging.
                        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        {
                            throw new OperationCanceledException();
                        }
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }

                    return System.Threading.Tasks.Task.FromResult(destination);
                }
            }

            public System.Threading.Tasks.Task<List<IxProductT7Field>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<IndexEntityBusiness> source, List<IxProductT7Field> destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
            {
                // List mapping goes through MapperUtilities, with this object as the per-item
                // mapper.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion Methods
    }
}
