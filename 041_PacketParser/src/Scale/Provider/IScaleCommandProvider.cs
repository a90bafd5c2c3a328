/*
 * Declares disposable async scale commands: ping, clear or read PLU memory, read receipts, write
 * PLU memory, switch weight reading, read weight and tare. Every method except TareAsync addresses
 * a scale by int number and takes an optional token, while TareAsync takes a MicroScaleInfo and a
 * required token. Writes, mode change and tare return ReturnedSaveFuncInfo, weight reads wrap
 * WeightEventArgs in ReturnedSaveFuncInfoWithValue, and memory and receipt reads return models
 * directly.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale.Entities;
using PacketParser.Scale.EventArguments;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Scale.Provider
{


    public interface IScaleCommandProvider : INpDisposable
    {


        public Task ClearMemory(int scaleNumber, uint index, CancellationToken token = default);
        public Task Ping(int scaleNumber, CancellationToken token = default);
        public Task<FactorModel> ReadLastUnfetchedReciept(int scaleNumber, CancellationToken token = default);
        public Task<ProductModel> ReadPluMemory(int scaleNumber, int memoryIndex, CancellationToken token = default);

        /// <summary>
        /// Batch reads take a start index and a length rather than a list of indices.
        /// </summary>
        public Task<List<ProductModel>> ReadPluMemoryBatch(int scaleNumber, int memoryIndex, int length, CancellationToken token = default);
        public Task<FactorModel> ReadReceipt(int scaleNumber, int receiptIndex, CancellationToken token = default);
        Task<List<FactorModel>> ReadReceiptBatch(int scaleNumber, int startIndex, int length, CancellationToken token = default);
        public Task<ReturnedSaveFuncInfo> WritePluMemoryAsync(int scaleNumber, int memoryIndex, PluWritableMemory content, CancellationToken token = default);
        /// <summary>
        /// Indices and contents arrive as two separate sequences, and indices are uint here while
        /// the single write takes an int.
        /// </summary>
        Task<ReturnedSaveFuncInfo> WritePluMemoryBatchAsync(int scaleNumber, IEnumerable<uint> memoryIndices, IEnumerable<PluWritableMemory> contents, CancellationToken token = default);
        Task<ReturnedSaveFuncInfo> ChangeReadWeightStatusAsync(int scaleNumber, PacketParser.Entities.EnReadWeightType type, CancellationToken token = default);
        Task<ReturnedSaveFuncInfoWithValue<WeightEventArgs>> ReadWeightByRequestAsync(int scaleNumber, CancellationToken token = default);
        public Task<ReturnedSaveFuncInfo> TareAsync(MicroScaleInfo scaleInfo, CancellationToken token);

    }
}
