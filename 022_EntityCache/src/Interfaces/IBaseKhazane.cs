/*
 * Declares a guid-identified, status-tracked entity that holds a read-only list of
 * BaseKhazaneDetail items, exposes counts and sums per payment kind over them, and raises
 * asynchronous events when its sum or ordinal changes. Details are added through AddToDetList, not
 * through the collection. Validation, permission checks and saving are asynchronous and mostly
 * take an EnSystem. CheckValidationAsync returns a ReturnedSaveFuncInfo, and SaveAsync exposes
 * send-to-server options such as priority, timeout and try count.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs.Sanad;
using PacketParser.Entities.Interfaces;


namespace EntityCache.Interfaces
{
    public interface IBaseKhazane : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, IHasSanadStatusReport
    {
        /// <summary>
        /// Both events use Func delegates that return Task, so handlers can be awaited. With
        /// several subscribers, invoking the delegate directly returns only the last handler's
        /// Task.
        /// </summary>
        event Func<Object, System.EventArgs, Task> OnSumChanged;
        event Func<Object, OrdinalChangedEventArgs, Task> OnOrdinalChanged;
        EnKhazaneMaster Type { get; set; }
        bool IsTemp { get; set; }
        /// <summary>
        /// Sum, TafsilGuid and the count and sum pairs are get-only. TafsilGuid is changed through
        /// SetTafsilGuidAsync instead.
        /// </summary>
        decimal Sum { get; }
        string Description { get; set; }
        Guid MoeinGuid { get; set; }
        Guid TafsilGuid { get; }
        int NaghdCount { get; }
        decimal SumNaghd { get; }
        int BankCount { get; }
        int PossCount { get; }
        decimal SumBankHavale { get; }
        decimal SumPoss { get; }
        int CheckShCount { get; }
        decimal SumCheckSh { get; }
        int CheckMCount { get; }
        decimal SumCheckM { get; }
        int SanadNo { get; set; }
        DateTime DateM { get; set; }
        string Time { get; }
        ServerStatusForClient ServerStatus { get; set; }

        /// <summary>
        /// Read-only view of the details; items go in through AddToDetList.
        /// </summary>
        IReadOnlyCollection<BaseKhazaneDetail> DetailList { get; }

        Task<IBaseKhazane> MapAsync(string contextGuid,
            IBaseKhazane source,
            IBaseKhazane destination, CancellationToken token);

        Task SetTafsilGuidAsync(Guid tafsilGuid, EnSystem system, CancellationToken token, string tranName = "");
        /// <summary>
        /// Id2 has an asynchronous getter that accepts a transaction name and a synchronous setter,
        /// SetId2, which still takes a token.
        /// </summary>
        Task<int> GetId2Async(CancellationToken token, string tranName = "") ;
        void AddToDetList(BaseKhazaneDetail item, EnSystem system, CancellationToken token = default);
        Task<decimal> GetBeforeAccountAsync(EnSystem system, CancellationToken token,
            string tranName = "");
        Task<decimal> GetAfterAccountAsync(EnSystem system, CancellationToken token,
            string tranName = "");
        
        /// <summary>
        /// useCache defaults to true, so callers must pass false explicitly to turn it off.
        /// </summary>
        Task<TafsilBusiness> GetTafsilAsync(EnSystem system, 
            CancellationToken token, 
            string tranName = "",
            bool useCache = true);

        void SetId2(int value, CancellationToken token);

        Task<bool> CanUpdateAsync(EnSystem system, CancellationToken token, string tranName = "");
        Task<bool> CanDeleteAsync(CancellationToken token, string tranName = "");
        Task<bool> CanPrintAsync(CancellationToken token, string tranName = "");
        Task<string> GetUserNameAsync(CancellationToken token, string tranName = "");
        
        /// <summary>
        /// Synchronous, unlike most members here, though it still takes a token.
        /// </summary>
        int NextOrdinal(CancellationToken token);
        /// <summary>
        /// relatedOrder defaults to null, and token defaults to a new CancellationToken, which can
        /// never be cancelled.
        /// </summary>
        Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system,
            bool isDeleteAction,
            string tranName = "",
            Tuple<Document, Guid> relatedOrder = null,
            CancellationToken token = new CancellationToken());

        /// <summary>
        /// By default this uses Priority.Normal, waits on a semaphore, has a timeout of 60000 and
        /// 10 tries, and does not wait for the send unless await4send is true. orderSanad and
        /// messageSender default to null.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, Priority priority = Priority.Normal,
            bool awaitOnSemaphore = true,
            string CustomerUserName = "", string CustomerPassword = "",
            int timeout = 60000, bool await4send = false, Int16 tryCount = 10, string tranName = "",
            CancellationToken token = new CancellationToken(),
            SanadBusiness orderSanad = null,
            PacketParser.BusinessLayer.Interfaces.IMessageSender messageSender = null);
    }
}
