using Serilog;
using System;

namespace EntityCache
{
    /// <summary>
    /// The web service repositories of one cache, created when ClsCache gets a buffer; each
    /// repository handles its own packets from the server. Dispose releases them all.
    /// </summary>
    public class WebServiceHandlers : IDisposable
    {

        public WebServiceHandlers(ClsCache cache, string imagePath)
        {
            Cache = cache;
            ImagePath = imagePath;
            Reception = Create(() => new WebService.Repository.ReceptionWebServiceRepository(cache));
            Pardakht = Create(() => new WebService.Repository.PardakhtWebServiceRepository(cache));
            Order = Create(() => new WebService.Repository.OrderWebServiceRepository(cache));
        }

        public WebService.Repository.ReceptionWebServiceRepository Reception { get; }
        public WebService.Repository.PardakhtWebServiceRepository Pardakht { get; }
        public WebService.Repository.OrderWebServiceRepository Order { get; }

        public ClsCache Cache { get; }
        public string ImagePath { get; }
        public bool IsDisposed { get; private set; }

        private static T Create<T>(Func<T> factory) where T : class
        {
            try
            {
                return factory();
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"creating {typeof(T).Name}");
                return null;
            }
        }

        public void Dispose()
        {
            if (IsDisposed)
                return;
            IsDisposed = true;
            DisposeItem(Reception);
            DisposeItem(Pardakht);
            DisposeItem(Order);
        }

        private static void DisposeItem(object item)
        {
            try
            {
                (item as IDisposable)?.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
