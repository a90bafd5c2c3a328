/*
 * Exposes SignalR hub methods through which clients read weights and PLU memory, tare, set fetch
 * status and test Wi-Fi scales, all on scales that ScaleConnectionManager tracks. Most methods get
 * an IScaleCommandProvider for the scale from the connection manager, cast it to a brand-specific
 * interface where needed, and turn failures into logged errors or error-bearing results. The Wi-Fi
 * test is the one stateful path: it stores a TaskCompletionSource in a field, opens a temporary
 * TCP server, and waits for Connection_ClientAdded to complete that source. DummyMessageAggregator
 * gives that temporary server an aggregator that resolves scales from the database and acts on no
 * events.
 */
using Microsoft.AspNetCore.SignalR;

using Newtonsoft.Json.Linq;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale.Provider;

using ScaleDal_CSharp.Classes;

using ScaleService.Connection;
using ScaleService.Connection.TCP;

using ScaleWirelessApi;

using Serilog;
using Serilog.Events;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace ScaleService.Hubs
{
    public class ScaleHub : Hub<IScaleNotificationClient>
    {

        /// <summary>
        /// Supplies the provider for a MicroScaleInfo and the set of scales currently connected,
        /// which the Wi-Fi test checks.
        /// </summary>
        private readonly ScaleConnectionManager connectionManager;

        private readonly Serilog.ILogger logger;


        /// <summary>
        /// Second named logger, passed with the general one to the temporary test server
        /// connections.
        /// </summary>
        private readonly Serilog.ILogger commandLogger;

        /// <summary>
        /// Set by each TestScaleAsClientConnection call and completed by Connection_ClientAdded,
        /// which that call subscribes on this same hub instance, so the handler completes the
        /// source the call is waiting on.
        /// </summary>
        private TaskCompletionSource<bool> calmeniaWifiTestSource;


        private ConnectionStringOptions conProvider;
        /// <summary>
        /// Takes both loggers from the cache under the names "scale" and "scaleCommand".
        /// </summary>
        public ScaleHub(ScaleConnectionManager connectionManager, LogCache loggerFactory, ConnectionStringOptions conProvider)
        {


            using JaegerMonitor monitor = new JaegerMonitor();

            this.connectionManager = connectionManager;

            logger = loggerFactory.Get("scale");
            commandLogger = loggerFactory.Get("scaleCommand");

            this.conProvider = conProvider;
        }

        /// <summary>
        /// Ignores the message and always returns true, so a client can confirm that a call reaches
        /// the hub.
        /// </summary>
        public bool PingPong(string message)
        {
            return true;
        }

        /// <summary>
        /// Reads one PLU memory slot. Passing Context.ConnectionAborted lets the read be cancelled
        /// when the calling client disconnects. Any failure, including a missing provider, is
        /// logged and returned as null rather than as an error object.
        /// </summary>
        public async Task<ProductModel> ReadMemory(MicroScaleInfo info, int index)
        {
			using JaegerMonitor monitor = new JaegerMonitor();

			try
            {

                IScaleCommandProvider provider = connectionManager.GetProvider(info);
                ProductModel ret = await provider.ReadPluMemory(info.ScaleNumber, index, Context.ConnectionAborted);

                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);

                return null;
            }
        }

        /// <summary>
        /// Only info.Ip from the caller is used: the full scale record is reloaded from the
        /// database by that IP and replaces info before the provider lookup. A null provider means
        /// the scale is not connected and gives an error result naming the IP; exceptions are
        /// logged and placed in the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<WeightEventArgs>> ReadWeightByRequestAsync(MicroScaleInfo info)
        {
			using JaegerMonitor monitor = new JaegerMonitor();

			try
            {
                ReturnedSaveFuncInfoWithValue<IScaleInfo> finalInfo = ClsScaleInfo.LoadData(info.Ip, conProvider.Default);
                info = finalInfo.value.ToMicroScaleInfo();

                IScaleCommandProvider provider = connectionManager.GetProvider(info);

                if (provider == null)
                    return new ReturnedSaveFuncInfoWithValue<WeightEventArgs>().AddError($"ترازو({info.Ip}) آفلاین است");

                ReturnedSaveFuncInfoWithValue<WeightEventArgs> ret = await provider.ReadWeightByRequestAsync(info.ScaleNumber);

                return ret;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);

                return new ReturnedSaveFuncInfoWithValue<WeightEventArgs>().AddReturnedValue(ex);
            }
        }


        /// <summary>
        /// Returns true at once when a connection with the same port and scale number already
        /// exists. Otherwise it listens on every local address at that port and waits up to 60000
        /// ms (60 seconds) for a scale to connect and answer an RTC read.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> TestScaleAsClientConnection(int port, int scaleNumber, ConnectionType type)
        {
			using JaegerMonitor monitor = new JaegerMonitor();

			try
            {
                ReturnedSaveFuncInfoWithValue<bool> ret = new ReturnedSaveFuncInfoWithValue<bool>();

                IEnumerable<MicroScaleInfo> sss = from x in connectionManager.Keys
                                                  where x.Port == port && x.ScaleNumber == scaleNumber
                                                  select x;

                if (sss.Any())
                {
                    ret.value = true;
                    return ret;
                }

                // A fresh source per call, so a result left from an earlier test cannot complete
                // this one.
                calmeniaWifiTestSource = new TaskCompletionSource<bool>();

                TcpServerConnectionBase connection;

                switch (type)
                {
                    case ConnectionType.CALMENIA_2_FLASH_WIFI: connection = new CalmeniaTcp2FlashServerConnection(IPAddress.Any, port, new DummyMessageAggregator(scaleNumber, this.conProvider), null, logger, commandLogger); break;
                    case ConnectionType.CALMENIA_TAK_FLASH_WIFI: connection = new CalmeniaTakFlashServerConnection(IPAddress.Any, port, new DummyMessageAggregator(scaleNumber, this.conProvider), null, logger, commandLogger); break;
                    // Only the two Calmenia Wi-Fi types can be tested; any other type ends in the
                    // catch block and is returned as an error result.
                    default: throw new NotImplementedException();
                }

                connection.ClientAdded += Connection_ClientAdded;

                // Whichever finishes first wins; if the returned task is not the source's task,
                // the 60 second delay ran out.
                Task aa = await Task.WhenAny(Task.Delay(60000), calmeniaWifiTestSource.Task);

                if (aa != calmeniaWifiTestSource.Task)
                {
                    // Completing the source here makes a later TrySetResult from the handler a
                    // no-op, so a scale that connects after the timeout cannot change this
                    // outcome.
                    calmeniaWifiTestSource.TrySetResult(false);

                    ret.AddError("خطا در برقراری ارتباط با ترازو دیجیتال کارین.");
                    ret.value = false;
                }
                else
                {
                    ret.value = true;
                }

                // The handler is detached before disposal so the server closed here no longer
                // calls back into this hub.
                connection.ClientAdded -= Connection_ClientAdded;
                connection.Dispose();

                return ret;

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ReturnedSaveFuncInfoWithValue<bool> ret = new ReturnedSaveFuncInfoWithValue<bool>();

                ret.AddReturnedValue(ex);

                return ret;
            }
        }

        /// <summary>
        /// Reads count PLU records starting at index from, using info.ScaleId as the scale number.
        /// The provider lookup runs before the try, so only a failing read becomes an error message
        /// in the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<ProductModel>>> ReadPluMemoryBatchAsync(ClsScaleInfo info, short from, short count)
        {
			using JaegerMonitor monitor = new JaegerMonitor();

			ReturnedSaveFuncInfoWithValue<List<ProductModel>> ret = new ReturnedSaveFuncInfoWithValue<List<ProductModel>>();

            IScaleCommandProvider provider = connectionManager.GetProvider(info.ToMicroScaleInfo());

            try
            {
                if (provider == null)
                {
                    ret.AddError("ترازو متصل نیست.");
                }
                else
                    ret.value = await provider.ReadPluMemoryBatch(info.ScaleId, from, count, Context.ConnectionAborted);


            }
            catch (Exception ex)
            {
                // The template maps scale_no to ScaleId and scale_id to Id.
                logger.Error(ex, "Could not read batch plu memory. scale number: {scale_no}, scale id: {scale_id}, ip: {ip}", info.ScaleId, info.Id, info.IpSerialPortName);
                ret.AddError(ex.Message);
            }


            return ret;
        }

        public async Task Tare(MicroScaleInfo scaleInfo)
        {
			using JaegerMonitor monitor = new JaegerMonitor();

			try
            {
                IScaleCommandProvider provider = connectionManager.GetProvider(scaleInfo);


                // Takin scales get their device tare and then still fall through to the database
                // lookup and software tare below; the DaldaRo types return straight after the
                // device tare.
                if (scaleInfo.Type == ConnectionType.TAKIN_TCP_TCPIP_CLIENT)
                {
                    await ((ITakinCommandProvider)provider).TareAsync(scaleInfo);
                }

                if (scaleInfo.Type == ConnectionType.DALDARO_POS_01 || scaleInfo.Type == ConnectionType.DALDARO_POS_02)
                {
                    await ((IDaldaRoPosCommandProvider)provider).TareAsync(scaleInfo);
                    return;
                }

                // Loads every scale to find the stored read-weight type. Single throws when no
                // record or more than one has this Id; the catch below logs that.
                ReturnedSaveFuncInfoWithValue<List<ClsScaleInfo>> allScales = await ClsScaleInfo.GetAllAsync(conProvider.Default);

                ClsScaleInfo scaleInfoDb = allScales.value.Single(p => p.Id == scaleInfo.Id);


                // Continuous scales tare from the weights they already send. Other scales first
                // get a fresh weight by request, and Tare runs only if that read reports no error.
                if (scaleInfoDb.ReadWeightType == EnReadWeightType.CONTINUOUS)
                {
                    WeightEventArgs.Tare(scaleInfo);
                }
                else
                {
                    ReturnedSaveFuncInfoWithValue<WeightEventArgs> resReadWeight = await ReadWeightByRequestAsync(scaleInfo);
                    resReadWeight.throwExceptionIfError();
                    WeightEventArgs.Tare(scaleInfo);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }


        }

        public async Task SetFetchStatus(MicroScaleInfo info, int receiptIndex, FetchStatus status)
        {
			using JaegerMonitor monitor = new JaegerMonitor();

			try
            {
                IScaleCommandProvider provider = connectionManager.GetProvider(info);

                // Fetch status exists only for the Calmenia TCP client and Calmenia 2-flash Wi-Fi types;
                // other types throw and are only logged, so the caller gets no error.
                if (info.Type == ConnectionType.CALMENIA_TCP_TCPIP_CLIENT || info.Type == ConnectionType.CALMENIA_2_FLASH_WIFI)
                {
                    await ((ICalmeniaCommandProvider)provider).SetFetchStatus(info.ScaleNumber, receiptIndex, status);
                    return;
                }
                else
                    throw new NotImplementedException();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        /// <summary>
        /// Runs when a scale connects to the temporary test server. It builds a
        /// Calmenia2FlashCommandProvider around the new connection, using the ReadWeightType stored
        /// for the client's IP. A successful RTC read completes the test source with true and any
        /// failure completes it with false. The client connection is disposed in every case.
        /// </summary>
        private async void Connection_ClientAdded(object sender, BaseScaleConnection e)
        {


            using JaegerMonitor monitor = new JaegerMonitor();

            using Calmenia2FlashCommandProvider provider = new Calmenia2FlashCommandProvider(ClsScaleInfo.LoadData(e.Ip.ToString(), conProvider.Default).value.ReadWeightType, e, new DummyMessageAggregator(e.ScaleNumber, this.conProvider), new MicroScaleInfo() { Ip = IPAddress.None.ToString(), Port = e.Port, ScaleNumber = e.ScaleNumber, WeightZarib = e.MicroScaleInfo.WeightZarib }, logger);

            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();

            try
            {
                DateTime shamsiDate = await provider.ReadRtc(e.ScaleNumber);

                calmeniaWifiTestSource.TrySetResult(true);
                result.AddInformation("موفق بود");
            }
            catch
            {
                result.AddError("ارسال/دریافت پیام ناموفق بود.");
                calmeniaWifiTestSource.TrySetResult(false);
            }
            finally
            {
                // Disposing here closes the test connection from the scale, which serves only this
                // one test.
                e.Dispose();
            }
        }

        /// <summary>
        /// Aggregator for the temporary test servers: its event callbacks report success without
        /// doing anything, and only the scale lookups read data.
        /// </summary>
        private class DummyMessageAggregator : IMessageAggregator
        {
            private readonly int scaleNumber;
            private readonly ConnectionStringOptions conProvider;

            /// <summary>
            /// Registers this instance under the scale number as a side effect of construction, so
            /// creating the aggregator also puts it in effect for that scale number.
            /// </summary>
            public DummyMessageAggregator(int scaleNumber, ConnectionStringOptions conProvider)
            {
                this.scaleNumber = scaleNumber;
                MessageAggregatorInstance.SetMessageAggregatorInstance(scaleNumber, this);
                this.conProvider = conProvider;
            }

            /// <summary>
            /// Reports success without acting on the factor.
            /// </summary>
            public async Task<bool> NewFactor(FactorModel factor, MicroScaleInfo info)
            {
                return true;
            }

            /// <summary>
            /// Reports success without acting on the weight.
            /// </summary>
            public async Task<bool> NewWeight(WeightEventArgs e)
            {
                return true;
            }

            /// <summary>
            /// Scans all stored scales and returns the first whose IpSerialPortName parses as an IP
            /// equal to remoteAddress. Entries holding serial port names fail to parse and are
            /// skipped.
            /// </summary>
            public async Task<ScaleResolutionResult> ResolveIp(IPAddress remoteAddress)
            {
                try
                {
                    ReturnedSaveFuncInfoWithValue<List<IScaleInfo>> allScaleInDb = ClsScaleInfo.ListAll(conProvider.Default);
                    allScaleInDb.throwExceptionIfError();

                    List<IScaleInfo> l = allScaleInDb?.value;
                    if (l != null && l.Any())
                    {
                        foreach (IScaleInfo item in l)
                        {
                            if (IPAddress.TryParse(item.IpSerialPortName, out IPAddress ip) && ip.Equals(remoteAddress))
                            {

                                return new ScaleResolutionResult()
                                {
                                    Id = item.Id,
                                    ScaleNumber = item.ScaleId,
                                    ReadWeightRegex = item.ReadWeightRegex,
                                    ReadWeightRequest = item.ReadWeightRequest,
                                    ReadWeightType = item.ReadWeightType,
                                    WeightZarib = item.WeightZarib
                                };

                            }
                        }

                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }

                // Returned when nothing matches, the list is null or empty, or loading failed: Id
                // -1 marks an unknown scale, with scale number 1.
                return new ScaleResolutionResult() { Id = -1, ScaleNumber = 1 };
            }

            /// <summary>
            /// Same lookup as the IP overload, but it compares IpSerialPortName to the port name
            /// with exact, case-sensitive string equality.
            /// </summary>
            public async Task<ScaleResolutionResult> ResolveIp(string serialPortName)
            {
                try
                {
                    ReturnedSaveFuncInfoWithValue<List<IScaleInfo>> allScaleInDb = ClsScaleInfo.ListAll(conProvider.Default);
                    allScaleInDb.throwExceptionIfError();

                    List<IScaleInfo> l = allScaleInDb?.value;
                    if (l != null && l.Any())
                    {
                        foreach (IScaleInfo item in l)
                        {
                            if (item.IpSerialPortName == serialPortName)
                            {
                                return new ScaleResolutionResult()
                                {
                                    Id = item.Id,
                                    ScaleNumber = item.ScaleId,
                                    ReadWeightRegex = item.ReadWeightRegex,
                                    ReadWeightRequest = item.ReadWeightRequest,
                                    ReadWeightType = item.ReadWeightType,
                                    WeightZarib = item.WeightZarib
                                };
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }

                return new ScaleResolutionResult() { Id = -1, ScaleNumber = 1 };
            }

            /// <summary>
            /// Shows nothing and completes at once.
            /// </summary>
            public Task ShowMessageForUser(LogEventLevel level, string title, string message)
            {
                return Task.CompletedTask;
            }


            public async Task Handled(CacheEventArgs args)
            {
                
            }

            public async Task Unhandled(CacheEventArgs args)
            {
                
            }

            public void Reset()
            {
                throw new NotImplementedException();
            }
        }
    }
}
