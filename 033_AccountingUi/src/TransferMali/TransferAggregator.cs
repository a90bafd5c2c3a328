/*
 * Holds one task completion source per transfer item, so code can wait on the outcome of each item
 * on its own. Every property is get-only and created along with the instance, so all readers of
 * one aggregator share the same source for a given item. A new aggregator starts with none of them
 * finished. Once a source is completed it yields a pair of a string and a ReturnedSaveFuncInfo,
 * and until then awaiting its Task keeps waiting.
 */
using PacketParser.BusinessLayer; // تعریف ReturnedSaveFuncInfo
using System;
using System.Threading.Tasks;

namespace AccountingUi.TransferMali
{
    /// <summary>
    /// The class keeps no state besides these sources. A completed TaskCompletionSource cannot be
    /// reset, so running the items again needs a new aggregator.
    /// </summary>
    public class TransferAggregator
    {
        /// <summary>
        /// A source takes only one outcome. SetResult on a source that is already completed throws
        /// InvalidOperationException, while TrySetResult returns false and leaves the first result
        /// in place.
        /// </summary>
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> LocalSettings { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> Cashier { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        /// <summary>
        /// These sources use default options, so continuations on their Task may run synchronously
        /// on the thread that completes them.
        /// </summary>
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> User { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();

        /// <summary>
        /// Nothing here completes a source by itself. If code awaits several of them together, for
        /// example with Task.WhenAll, it waits until the last one has been set.
        /// </summary>
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> HesabType { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> HesabGroup { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> Kol { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> Moein { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> Tafsil { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> TafsilGroup { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> TafsilMoeinRelation { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();

        /// <summary>
        /// Each property is a separate object. Completing CustomerGroup has no effect on
        /// CustomerTitle or any other item.
        /// </summary>
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> CustomerGroup { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> CustomerTitle { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();

        /// <summary>
        /// Customers follows the same rule as the rest: one outcome, shared by every reader of this
        /// aggregator.
        /// </summary>
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> Customers { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();

        /// <summary>
        /// Depot, ProductVahed, ProductGroup, Products and Barcodes are five independent sources.
        /// Awaiting one tells nothing about the state of the others.
        /// </summary>
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> Depot { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> ProductVahed { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> ProductGroup { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> Products { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> Barcodes { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();


        /// <summary>
        /// An item can also end with SetException or SetCanceled. Awaiting its Task then throws
        /// instead of returning the tuple.
        /// </summary>
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> AghsatShakhsi { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> AghsatAshkhas { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> CheckShakhsi { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> CheckAshkhas { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> ChequeBook { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();


        /// <summary>
        /// The sources from SelectionListTafsil to Reports are the same kind of get-only source,
        /// each with its own Task.
        /// </summary>
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> SelectionListTafsil { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> SelectionListProduct { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> ReadyDesc { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> TolidFormula { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> ShortCut { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> Decimals { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> VisitorArea { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> CustomerCard { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> Wage { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> FileInfo { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> CustomerRole { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();
        /// <summary>
        /// Reports is the last source. Code that waits on every item must include it as well, or
        /// that wait finishes before Reports is done.
        /// </summary>
        public TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>> Reports { get; } = new TaskCompletionSource<Tuple<string, ReturnedSaveFuncInfo>>();





    }
}
