/*
 * Adapts a scale that reports only stable weight to the shared command-provider base. A single
 * cached packet parser over the connection raises weight events, and each event is forwarded to
 * the event receiver. Tare is the one command sent to the scale: it writes "T" on the connection.
 * Receipt reading and read-mode changes return empty results, PLU writes and weight requests throw
 * NotSupportedException, and Dispose unhooks the weight handler before disposing the base.
 */
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale.Provider;
using ScaleWirelessApi.CommandParsers;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;


namespace ScaleService.CommandProviders
{
    public class DaldaRoPosScaleCommandProvider : BaseCommandProvider, IDaldaRoPosCommandProvider
    {
        private IScalePacketParser _packetParser;
        private bool _isDisposed;

        /// <summary>
        /// Creates the parser only on the first call and returns the cached one after that. This
        /// keeps NewWeight subscribed exactly once, even when the method is called again.
        /// </summary>
        protected override IScalePacketParser GenerateScalePacketParser()
        {
            if (this._packetParser != null)
            {
                return this._packetParser;
            }
            this._packetParser = new DaldaRo_PosScaleScaleCommandParser(connection, logger, info);
            _packetParser.NewWeight += _packetParser_NewWeight;
            return this._packetParser;
        }

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public override bool ScaleJustWeight => true;

        /// <summary>
        /// StableWeight is given to the base as the read mode. The parser is then built from the
        /// connection, logger and info the base now holds.
        /// </summary>
        public DaldaRoPosScaleCommandProvider(IScaleConnection connection, IScaleEventReceiver receiver, MicroScaleInfo info, ILogger logger)
            : base(EnReadWeightType.StableWeight, connection, receiver, info, logger)
        {
            _packetParser = GenerateScalePacketParser();
        }

        /// <summary>
        /// Returns the receiver's task so the parser can await the hand-off of each weight.
        /// </summary>
        private Task _packetParser_NewWeight(object sender, WeightEventArgs e)
        {
            return this.receiver.NewWeight(e);
        }       

        /// <summary>
        /// Completes with null at once; nothing is read from the scale.
        /// </summary>
        public override Task<FactorModel> ReadLastUnfetchedReciept(int scaleNumber, CancellationToken token = default)
        {
            return Task.FromResult<FactorModel>(null);
        }

        public override Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> WritePluMemoryAsync(int scaleNumber, int memoryIndex, PluWritableMemory content, CancellationToken token = default)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Leaves the scale's mode unchanged and reports an empty result for any requested type.
        /// </summary>
        public override Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> ChangeReadWeightStatusAsync(int scaleNumber, EnReadWeightType type, CancellationToken token = default)
        {
            return Task.FromResult(new PacketParser.BusinessLayer.ReturnedSaveFuncInfo());
        }

        /// <summary>
        /// Marks itself disposed first so repeated calls are no-ops. Errors during teardown are
        /// logged and swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                if (_packetParser != null)
                {
                    _packetParser.NewWeight -= _packetParser_NewWeight;
                }
                base.Dispose();
            }
            catch (Exception ex)
            {
                _ = global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        public override Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<WeightEventArgs>> ReadWeightByRequestAsync(int scaleNumber, CancellationToken token = default)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Sends the single command "T" and waits only for the send to finish. No reply is read, so
        /// the returned empty result says nothing about whether the scale tared.
        /// </summary>
        public override async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> TareAsync(MicroScaleInfo scaleInfo, CancellationToken token)
        {
            await connection.SendAsync("T");
            return new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
        }
        
    }
}
