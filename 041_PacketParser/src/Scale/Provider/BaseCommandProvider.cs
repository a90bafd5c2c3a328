/*
 * Base class for scale command providers; it holds the connection, event receiver, scale info and
 * logger. It builds the packet parser through the subclass's GenerateScalePacketParser and
 * subscribes to that parser's NewFactor event. The constructor also starts a background loop that
 * empties the string buffer once a minute until the provider is disposed. Reading receipts,
 * writing PLU memory, changing the weight mode, reading weight on request and taring are left to
 * subclasses, and the batch PLU write is built on top of the single write. Dispose unhooks the
 * parser, disposes the connection and semaphore, and nulls these references, so code that uses
 * them must not run afterwards.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.EventArguments;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Scale.Provider
{
    public abstract class BaseCommandProvider : IScaleCommandProvider
    {
        /// <summary>
        /// Called from the base constructor, before the subclass constructor body runs, so it must
        /// not rely on fields that the subclass constructor body sets.
        /// </summary>
        protected abstract IScalePacketParser GenerateScalePacketParser();

        public IScalePacketParser PacketParser { get; private set; }
        protected IScaleEventReceiver receiver { get; private set; }
        protected IScaleConnection connection { get; private set; }
        protected string buffer;
        protected Serilog.ILogger logger;
        protected readonly MicroScaleInfo info;
        /// <summary>
        /// A one-slot semaphore (initial and maximum count 1) for subclasses to use; Dispose
        /// disposes it and sets it to null.
        /// </summary>
        protected SemaphoreSlim sem;
        private bool _isDisposed;
        public BaseCommandProvider(IScaleConnection connection, IScaleEventReceiver receiver, MicroScaleInfo info, Serilog.ILogger logger)
        {
            this.logger = logger;
            this.receiver = receiver;
            this.info = info;
            this.connection = connection;
            // The parser is built after connection, receiver, info and logger are assigned, so
            // GenerateScalePacketParser can read them.
            this.PacketParser = GenerateScalePacketParser();
            if (PacketParser != null)
            {
                // A null parser is allowed, in which case no NewFactor subscription is made.
                PacketParser.NewFactor += PacketParser_NewFactor;
            }
            sem = new SemaphoreSlim(1, 1);
            // Fire-and-forget: this loop is not awaited and keeps running until IsDisposed becomes
            // true.
            Task.Run(ResetBufferAsync);
        }

        /// <summary>
        /// The providers that say how their scale sends its weight (ScaleService's and the Calmenia flash
        /// providers) start with this.
        /// </summary>
        public BaseCommandProvider(EnReadWeightType readWeightType, IScaleConnection connection, IScaleEventReceiver receiver, MicroScaleInfo info, Serilog.ILogger logger)
            : this(connection, receiver, info, logger)
        {
            // ReadWeightType is set only here; the four-argument constructor leaves it at the
            // enum's default value.
            ReadWeightType = readWeightType;
        }

        public EnReadWeightType ReadWeightType { get; }

        /// <summary>
        /// True where the scale sends only a weight (no price or total); each provider says so for its scale.
        /// </summary>
        public virtual bool ScaleJustWeight => false;

        /// <summary>
        /// Empties buffer about once a minute, whatever a subclass has stored there; IsDisposed is
        /// checked only after each one-minute wait, so the loop can outlive Dispose by up to that
        /// long.
        /// </summary>
        private async Task ResetBufferAsync()
        {
            while (!IsDisposed)
            {
                try
                {
                    if (!string.IsNullOrEmpty(buffer))
                    {
                        buffer = "";
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                finally
                {
                    // Placed in finally so that a failed clear still waits before the next pass
                    // instead of spinning.
                    await Task.Delay(1000*60);
                }
            }
        }

        public bool IsDisposed => _isDisposed;

        /// <summary>
        /// The default handler ignores new factors; it stays subscribed from construction until
        /// Dispose, and subclasses override it to act on factors.
        /// </summary>
        protected virtual Task PacketParser_NewFactor(object sender, EventArguments.FactorEventArgs e)
        {
            return Task.CompletedTask;
        }

        public Task ClearMemory(int scaleNumber, uint index, CancellationToken token = default)
        {
            try
            {
                throw new System.NotImplementedException();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return Task.CompletedTask;
            }
        }

        public virtual void Dispose()
        {
            try
            {
                // Makes Dispose idempotent, since a second call returns at once.
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                if (PacketParser != null)
                {
                    // Unhooked before PacketParser is nulled, because after that the handler could
                    // no longer be removed.
                    PacketParser.NewFactor -= PacketParser_NewFactor;
                }
                PacketParser = null;
                logger = null;
                receiver = null;
                // The provider disposes the connection it was given, so that connection cannot be
                // reused afterwards.
                connection?.Dispose();
                connection = null;
                sem?.Dispose();
                sem = null;
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed; _isDisposed is already true at this point, so a
                // retry returns at once.
                Serilog.Log.Error(ex, "");
            }
        }

        public Task Ping(int scaleNumber, CancellationToken token = default)
        {
            try
            {
                throw new System.NotImplementedException();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return Task.CompletedTask;
            }
        }

        public Task<ProductModel> ReadPluMemory(int scaleNumber, int memoryIndex, CancellationToken token = default)
        {
            try
            {
                throw new System.NotImplementedException();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return Task.FromResult<ProductModel>(null);
            }
        }

        public Task<List<ProductModel>> ReadPluMemoryBatch(int scaleNumber, int memoryIndex, int length, CancellationToken token = default)
        {
            try
            {
                throw new System.NotImplementedException();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return Task.FromResult<List<ProductModel>>(null);
            }
        }

        public Task<FactorModel> ReadReceipt(int scaleNumber, int receiptIndex, CancellationToken token = default)
        {
            try
            {
                throw new System.NotImplementedException();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return Task.FromResult<FactorModel>(null);
            }
        }

        public Task<List<FactorModel>> ReadReceiptBatch(int scaleNumber, int startIndex, int length, CancellationToken token = default)
        {
            try
            {
                throw new System.NotImplementedException();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return Task.FromResult<List<FactorModel>>(null);
            }
        }

        public abstract Task<FactorModel> ReadLastUnfetchedReciept(int scaleNumber, CancellationToken token = default);
        public abstract Task<ReturnedSaveFuncInfo> WritePluMemoryAsync(int scaleNumber, int memoryIndex, PluWritableMemory content, CancellationToken token = default);
        /// <summary>
        /// Writes each index/content pair in order, awaiting each single write so that only one
        /// write is in flight at a time; all results, and any exception, are merged into one
        /// ReturnedSaveFuncInfo.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> WritePluMemoryBatchAsync(int scaleNumber, IEnumerable<uint> memoryIndexes, IEnumerable<PluWritableMemory> contents, CancellationToken token = default)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Null or empty contents return an empty result without memoryIndexes being
                // checked.
                if (!(contents?.Any() == true))
                {
                    return ret;
                }
                List<uint> mems = memoryIndexes.ToList();
                List<PluWritableMemory> cntns = contents.ToList();
                // Mismatched counts, such as 3 indexes with 2 contents, throw here and end up as
                // an error in the returned result instead of escaping.
                if (memoryIndexes.Count() != contents.Count())
                {
                    throw new ArgumentException($"memoryIndexes.Count({memoryIndexes.Count()}) != contents.Count({contents.Count()})");
                }
                for (int i = 0; i < contents.Count(); i++)
                {
                    // Results are added as they arrive; if a later write throws, the earlier
                    // writes stay done and the exception is appended after their results.
                    ret.AddReturnedValue(await WritePluMemoryAsync(scaleNumber, (int)mems[i], cntns[i], token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        public abstract Task<ReturnedSaveFuncInfo> ChangeReadWeightStatusAsync(int scaleNumber, EnReadWeightType type, CancellationToken token = default);

        public abstract Task<ReturnedSaveFuncInfoWithValue<WeightEventArgs>> ReadWeightByRequestAsync(int scaleNumber, CancellationToken token = default);

        public abstract Task<ReturnedSaveFuncInfo> TareAsync(MicroScaleInfo scaleInfo, CancellationToken token);
    }
}
