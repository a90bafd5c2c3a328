/*
 * Builds a bundle of scale services for one context. FactoryAsync checks the context identifier,
 * its cache and the current cashier. On first use it runs the one-time scale setup. It then takes
 * the product, memory and info services and the provider from ScaleInitializer's shared service
 * provider. The setup loads the scale settings, initializes ScaleInitializer with the owner form
 * and, when the cashier's sell settings enable scale listening, starts a SignalR connection to the
 * configured hub in the background.
 */
using System;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Settings.Accounting;
using PacketParser.SignalR;
using ScaleUi_CSharp;
using ScaleUi_CSharp.Services;
using Serilog;
using System.Threading.Tasks;
using EntityCache;
using Microsoft.Extensions.DependencyInjection;
using FormCustom;

namespace AccountingUi.Scale.Service
{
    public class ScaleServiceContainer : PacketParser.Entities.Interfaces.IHasContext
    {
        /// <summary>
        /// Static, so it is set once for the whole process, and later contexts reuse the setup made
        /// with the first context's cache and owner form.
        /// </summary>
        private static bool _isScaleInitialized;
        public ClsCache Cache { get; private set; }
        public ProductService ProductService { get; private set; }
        public ScaleMemoryService ScaleMemoryService { get; private set; }
        public ScaleInfoService ScaleInfoService { get; private set; }
        public ServiceProvider ServiceProvider { get; private set; }
        public string ContextGuid { get; private set; }

        /// <summary>
        /// Private, so instances come only from FactoryAsync.
        /// </summary>
        private ScaleServiceContainer()
        {
        }

        public static async Task<ScaleServiceContainer> FactoryAsync(string contextGuid, BaseForm owner)
        {
            var ret = new ScaleServiceContainer();
            try
            {
                ret.ContextGuid = contextGuid;
                ret.Cache = ClsCache.GetCache(contextGuid);

                if (string.IsNullOrEmpty(contextGuid)) throw new ArgumentException(nameof(contextGuid));
                if (ret.Cache == null) throw new ArgumentException(nameof(ret.Cache));
                if (ret.Cache.IsDisposed) throw new ObjectDisposedException(nameof(ret.Cache));

                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid);
                // A context with no current cashier is refused, and the rethrow below passes this
                // exception on to the caller.
                if (currentCashier == null) throw new NullReferenceException(nameof(currentCashier));

                if (!_isScaleInitialized)
                {
                    await InitializeScaleAsync(ret.Cache,owner);
                }

                // Set even when InitializeScaleAsync has only logged a failure, because that
                // method catches its own exceptions.
                _isScaleInitialized = true;
                ret.ProductService = ScaleInitializer.ServiceProvider.GetService<ProductService>();
                ret.ScaleMemoryService = ScaleInitializer.ServiceProvider.GetService<ScaleMemoryService>();
                ret.ScaleInfoService = ScaleInitializer.ServiceProvider.GetService<ScaleInfoService>();
                ret.ServiceProvider = ScaleInitializer.ServiceProvider.GetService<ServiceProvider>();


            }
            catch (NullReferenceException)
            {
                throw;
            }
            catch (ObjectDisposedException)
            {
                throw;
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Exceptions other than the three validation types are only logged, so the caller
                // still gets a container whose services may be null.
                Log.Error(ex, "");
            }
            return ret;
        }


        private static async Task InitializeScaleAsync(ClsCache cache,BaseForm owner)
        {
            try
            {
                ScaleSettings scaleSettings = await LocalSettingBusiness.GetScaleSettingsAsync(cache.ContextGuid);

                // Runs before FactoryAsync reads ScaleInitializer.ServiceProvider for the
                // services.
                await ScaleInitializer.Initialize(cache.ContextGuid,owner);

                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(cache.ContextGuid);
                if (currentCashier.Settings.Sell.ScaleListenEnable)
                {
                    // Not awaited, so setup finishes without waiting for the hub connection, and
                    // connection errors are only logged.
                    Task.Run(async () =>
                    {

                        try
                        {
                            await ScaleInitializer.ConnectAsync(new SignalRConnectionConfig()
                            {
                                BaseHubIp = scaleSettings.BaseHubAddress,
                                BaseHubPort = scaleSettings.BaseHubPort
                            });
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "");
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
