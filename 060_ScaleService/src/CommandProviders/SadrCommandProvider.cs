/*
 * Connects a scale whose readings are logged in a SQL Server database: a background loop
 * repeatedly fetches this scale's unread log ids, runs a stored procedure on each to turn it into
 * a sale, and sends the sale to the event receiver as a factor. The constructor starts that loop
 * on the thread pool and then builds the packet parser, whose NewWeight event is relayed to the
 * receiver. GetUnreadIds supplies the ids to ReadReceiptsAsync, and ReadReciptLoopAsync calls
 * ReadReceiptsAsync about once a second. Weighing on demand, taring and PLU writes are not handled
 * here.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale.Provider;
using ScaleWirelessApi.CommandParsers;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Data.SqlClient;
using System.Data;
using ScaleDal_CSharp.Classes;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale.Entities.Interfaces;
using System.Linq;

namespace ScaleService.CommandProviders
{
    public class SadrCommandProvider : BaseCommandProvider, ISadrCommandProvider
    {
        /// <summary>
        /// One connection string serves the unread-log query, the processing procedure, the rial
        /// factor and the sales lookup.
        /// </summary>
        private string _sqlConnectionString;
        private IScalePacketParser _packetParser;

        /// <summary>
        /// Reports the device as weight-only.
        /// </summary>
        public override bool ScaleJustWeight => true;

        public SadrCommandProvider(IScaleConnection connection,
                                   string sqlConnectionString,
                                   IScaleEventReceiver receiver,
                                   MicroScaleInfo info,
                                   ILogger logger) : base(EnReadWeightType.ByAuto, connection, receiver, info, logger)
        {
            _sqlConnectionString = sqlConnectionString;
            // The loop is started before the parser exists and runs alongside construction without
            // being awaited.
            _ = Task.Run(()=>this.ReadReciptLoopAsync());
            // Built in the constructor so weight events are wired up right away.
            _packetParser = GenerateScalePacketParser();
        }

        protected override IScalePacketParser GenerateScalePacketParser()
        {
            // Returns the cached parser so the NewWeight handler is attached only once.
            if (_packetParser != null) return _packetParser;

            _packetParser = new SadrScaleNewCommandParser(connection, logger, info);
            _packetParser.NewWeight += _packetParser_NewWeight;
            return _packetParser;
        }

        private Task _packetParser_NewWeight(object sender, WeightEventArgs e)
        {
            return receiver.NewWeight(e);
        }

        public override Task<ReturnedSaveFuncInfoWithValue<WeightEventArgs>> ReadWeightByRequestAsync(int scaleNumber,
                                                                                                      CancellationToken token = default)
        {
            throw new NotImplementedException();
        }

        public override Task<ReturnedSaveFuncInfo> TareAsync(MicroScaleInfo scaleInfo, CancellationToken token)
        {
            throw new NotImplementedException();
        }

        public override Task<FactorModel> ReadLastUnfetchedReciept(int scaleNumber, CancellationToken token = default)
        {
            return Task.FromResult<FactorModel>(null);
        }

        public override Task<ReturnedSaveFuncInfo> WritePluMemoryAsync(int scaleNumber,
                                                                       int memoryIndex,
                                                                       PluWritableMemory content,
                                                                       CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                throw new NotImplementedException();
            }
            catch (Exception ex)
            {
                global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            // Wraps the failed result in a completed task, since the method is not async.
            return Task.FromResult(ret);
        }

        public override Task<ReturnedSaveFuncInfo> ChangeReadWeightStatusAsync(int scaleNumber,
                                                                    EnReadWeightType type,
                                                                    CancellationToken token = default)
        {
            // Accepts any mode change without doing anything.
            return Task.FromResult(new ReturnedSaveFuncInfo());
        }

        private async Task ReadReciptLoopAsync(CancellationToken token = default)
        {
            // Called with the default token, which is never cancelled, so only an
            // OperationCanceledException ends this loop.
            while (true
                && token.IsCancellationRequested == false)
            {
                try
                {
                    // ReadReceiptsAsync logs and swallows its own errors, so each pass normally
                    // ends without an exception and waits 1000 ms.
                    await ReadReceiptsAsync(token);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                catch (Exception ex)
                {
                    global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                }
                finally
                {
                    await Task.Delay(1000);
                }
            }
        }

        private async Task ReadReceiptsAsync(CancellationToken token)
        {
            try
            {
                logger.Debug("Started read receipts_sadr");
                var ids = await GetUnreadIds(token);
                // The factor is read on every pass, even when there are no unread ids.
                var zaribRial = CLSSettings.GetZaribRial(_sqlConnectionString);
                // One connection and one command are reused for every id, so parameters must be
                // cleared on each iteration.
                if (ids?.Any() == true)
                    using (var con = new SqlConnection(_sqlConnectionString))
                    using (var com = new SqlCommand())
                    {
                        com.Connection = con;
                        com.CommandType = CommandType.StoredProcedure;
                        com.CommandText = "sp_jhma_Process";
                        await con.OpenAsync(token);
                        foreach (var id in ids)
                        {
                            com.Parameters.Clear();
                            com.Parameters.AddWithValue("id", id);
                            // Passes the reciprocal of the stored rial factor; a zero factor would
                            // make this division fail and end the pass.
                            com.Parameters.AddWithValue("@AccZaribRial",1/zaribRial.value);
                            // A null result means the procedure produced no sale for this id, so
                            // nothing is sent to the receiver.
                            var newId = await com.ExecuteScalarAsync(token);
                            if (newId != null)
                            {
                                var ret = ClsScale_Sales.LoadData((int)newId, _sqlConnectionString);
                                // A failed sales lookup throws, which stops processing the
                                // remaining ids until the next pass.
                                ret.throwExceptionIfError();
                                // The receiver's accept flag is ignored here; marking the log as
                                // read is left to the stored procedure.
                                await receiver.NewFactor(ret.value.ToFactorModel(), info);
                            }
                        }
                        con.Close();
                    }
                
                logger.Information("Ended read receipts_sadr");
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the loop keeps its normal one-second
                // rhythm.
                global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task<IEnumerable<int>> GetUnreadIds(CancellationToken token)
        {
            try
            {
                var ids = new List<int>();

                using (var con = new SqlConnection(_sqlConnectionString))
                using (var com = new SqlCommand())
                {
                    com.Connection = con;
                    com.CommandType = CommandType.StoredProcedure;
                    com.CommandText = "sp_JHMA_Logs_SelectAllUnreads";
                    // Limits the unread logs to this scale's IP address.
                    com.Parameters
                        .AddWithValue("ip", info.Ip);
                    await con.OpenAsync(token);
                    using (SqlDataReader dr = await com.ExecuteReaderAsync(token))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            // Only the first column is read, and it must be an integer id.
                            ids.Add(dr.GetInt32(0));
                        }

                        dr.Close();
                        con.Close();

                        return ids;
                    }
                }
            }
            catch (Exception ex)
            {
                global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                // Rethrown so ReadReceiptsAsync skips the pass; its own catch logs the failure
                // again.
                throw;
            }
        }
    }
}
