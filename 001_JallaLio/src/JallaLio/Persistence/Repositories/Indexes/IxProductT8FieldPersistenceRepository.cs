/*
 * Gives the IxPersistenceRepository base the table name Acc_IxProductT8Field and a mapper from
 * IndexEntityBusiness to IxProductT8Field rows. Both are read by the base through the overridden
 * members. Each row receives only the entry's EntityGuid and WordId. A disposed flag keeps Dispose
 * from running its cleanup twice.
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
    public class IxProductT8FieldPersistenceRepository : IxPersistenceRepository<IxProductT8Field>, IIxProductT8FieldRepository, IDisposable
    {
        #region Fields & Properties
        private bool _isDisposed;
        /// <summary>
        /// The table name is a literal, and a change to the table name has to be made here.
        /// </summary>
        protected override string TableName => "Acc_IxProductT8Field";
        /// <summary>
        /// Exposes the nested mapper, which becomes null once Dispose runs.
        /// </summary>
        protected override IItemAsyncMapper<IndexEntityBusiness, IxProductT8Field> MapperToDatabase => Mapper;

        private mapper Mapper { get; set; } = new mapper();
        #endregion Fields & Properties

        #region Constructor & Destructor
        public IxProductT8FieldPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// After the first call the flag short-circuits, and exceptions raised by base disposal are
        /// written to the error log instead of propagating.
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
        private class mapper : IItemAsyncMapper<IndexEntityBusiness, IxProductT8Field>
        {
            public System.Threading.Tasks.Task<IxProductT8Field> MapAsync(string contextGuid, IndexEntityBusiness source, IxProductT8Field destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
            {
                // A JaegerMonitor named after MapAsync spans each call and is disposed by the
                // using block on every exit path.
                using (var resultMonitor = new JaegerMonitor(nameof(MapAsync)))
                {
                    try
                    {
                        // A null source produces a null result. When no destination is passed, a
                        // new IxProductT8Field is created; otherwise the given one is updated in
                        // place.
                        if (source == null)
                        {
                            destination = null;
                            return System.Threading.Tasks.Task.FromResult(destination);
                        }

                        if (destination == null)
                        {
                            destination = new IxProductT8Field();
                        }

                        // Only these two fields are mapped, so EntityGuid G with WordId 12 yields
                        // a row containing G and 12 and nothing else.
                        destination.EntityGuid = source.EntityGuid;
                        destination.WordId = source.WordId;

                    }
                    catch (OperationCanceledException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Either message text turns the failure into an
                        // OperationCanceledException, which skips the error log.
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

            public System.Threading.Tasks.Task<List<IxProductT8Field>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<IndexEntityBusiness> source, List<IxProductT8Field> destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
            {
                // MapperUtilities maps the list, receiving this mapper as the converter for each
                // item.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion Methods
    }
}
