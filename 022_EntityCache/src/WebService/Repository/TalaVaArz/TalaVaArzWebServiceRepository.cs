/*
 * Ties this repository to the cache context's TalaVaArz read-response event: the constructor
 * subscribes a handler and Dispose removes it, so an instance stays referenced by that event until
 * disposed.
 */
using System;
using System.Threading.Tasks;
using EntityCache.EventArguments;
using Serilog;
using PacketParser.Entities;
using PacketParser.EventArgs;

namespace EntityCache.WebService.Repository.TalaVaArz
{
    public class TalaVaArzWebServiceRepository : IDisposable
    {
        private ClsCache Cache = null;
        public static event EventHandler ClientSyncDoneResponse;
        public event EventHandler<CountChangedEventArgs> CountChanged;

        public bool IsDisposed { get; set; }

        public TalaVaArzWebServiceRepository(ClsCache cache)
        {
            try
            {
                this.Cache = cache;
                // Any exception here, such as from a null cache, is logged and swallowed, so
                // construction still succeeds but without a subscription.
                this.Cache.Context.TalaVaArz.OnReadResponse += TalaVaArz_OnReadResponse;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task TalaVaArz_OnReadResponse(object arg1, ConnectionEventArgs<Web_TalaVaArz> e)
        {
            // The using block opens a JaegerMonitor scope named after this handler and disposes it
            // when the block ends.
            using (var wrapper = new PacketParser.Entities.JaegerMonitor("TalaVaArz_OnReadResponse"))
            {

            }
        }

        public void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                // The flag is set before unsubscribing, so a repeated Dispose returns early even
                // if the first attempt threw.
                IsDisposed = true;
                this.Cache.Context.TalaVaArz.OnReadResponse -= TalaVaArz_OnReadResponse;
                this.Cache = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
