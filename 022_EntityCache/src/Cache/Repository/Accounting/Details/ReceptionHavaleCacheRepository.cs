/*
 * Exposes IReceptionHavaleRepository through MasterCacheRepository. It forwards the
 * duplicate-tracking-number query to the database repository it was built with, and before
 * disposal it rejects calls based on the base disposed state.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Details;
using Newtonsoft.Json;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Details
{
	public class ReceptionHavaleCacheRepository : MasterCacheRepository<ReceptionHavaleBusiness>, IReceptionHavaleRepository
	{
		private IReceptionHavaleRepository DbRepository;
		public ReceptionHavaleCacheRepository(IReceptionHavaleRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException(GetType().Name);
			}

			DbRepository = dbRepository;
		}

        public Task<bool> IsPeygiriNumberTekrariAsync(string number, Guid guid, Guid bankGuid, CancellationToken token, string tranName) {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return DbRepository.IsPeygiriNumberTekrariAsync(number, guid, bankGuid, token, tranName);
        }
		
		public override void Dispose()
		{
			try
			{
				// There is no local flag here, so skipping a repeat Dispose depends on
				// base.Dispose setting IsDisposed.
				if (IsDisposed)
				{
					return;
				}

				DbRepository = null;

				base.Dispose();
			}

			catch (Exception e)
			{
				// The exception is logged through Serilog and rethrown with its stack trace
				// intact.
				Log.Error(e, "");
				throw;
			}
		}
	}
}
