/*
 * Groups the save notifications of one context into per-area holders, each exposing events for
 * subscribers and Raise methods for the code that saves. A Raise call with no subscribers does
 * nothing; otherwise it runs every handler synchronously on the caller's thread before returning.
 */
using System;

namespace EntityCache.Business
{
    /// <summary>
    /// The events of one context's business saves, grouped by area (BusinessAggregator.Events):
    /// the save paths call Raise*, the forms subscribe to the events.
    /// </summary>
    public class BusinessEvents
    {
        public TafsilEvents Tafsil { get; } = new TafsilEvents();
        /// <summary>
        /// ChequM and ChequeSh are separate instances of the same class, so a raise on one never
        /// reaches handlers on the other; AghsatM and AghsatSh below work the same way.
        /// </summary>
        public ChequeOperationEvents ChequM { get; } = new ChequeOperationEvents();
        public ChequeOperationEvents ChequeSh { get; } = new ChequeOperationEvents();
        public OrderEvents Order { get; } = new OrderEvents();
        public NoteEvents Note { get; } = new NoteEvents();
        public GhestEvents AghsatM { get; } = new GhestEvents();
        public GhestEvents AghsatSh { get; } = new GhestEvents();
        public PersonLeaveEvents PersonLeave { get; } = new PersonLeaveEvents();
        public CusCompactEvents CusCompact { get; } = new CusCompactEvents();

        public class TafsilEvents
        {
            public event EventHandler AccountSaved;
            public event EventHandler<Guid> AccountChanged;
            /// <summary>
            /// True when either event has at least one handler; false only when both are
            /// unsubscribed.
            /// </summary>
            public bool HasEventHandler => AccountSaved != null || AccountChanged != null;
            public void RaiseAccountSaved(object sender, EventArgs e) => AccountSaved?.Invoke(sender, e);
            public void RaiseAccountChanged(object sender, Guid tafsilGuid) => AccountChanged?.Invoke(sender, tafsilGuid);
        }

        public class ChequeOperationEvents
        {
            public event EventHandler OperationSaved;
            public void RaiseOperationSaved(object sender, EventArgs e) => OperationSaved?.Invoke(sender, e);
        }

        public class OrderEvents
        {
            public event EventHandler OrderSaved;
            public void RaiseOrderSaved(object sender, EventArgs e) => OrderSaved?.Invoke(sender, e);
        }

        public class NoteEvents
        {
            public event EventHandler NoteSaved;
            public void RaiseNoteSaved(object sender, EventArgs e) => NoteSaved?.Invoke(sender, e);
        }

        public class GhestEvents
        {
            public event EventHandler GhetstSaved;
            public void RaiseGhestSaved(object sender, EventArgs e) => GhetstSaved?.Invoke(sender, e);
        }

        public class PersonLeaveEvents
        {
            public event EventHandler LeaveSaved;
            public void RaiseLeaveSaved(object sender, EventArgs e) => LeaveSaved?.Invoke(sender, e);
        }

        public class CusCompactEvents
        {
            /// <summary>
            /// A plain Action rather than EventHandler, so handlers take the sender, the new sum
            /// and the tafsil Guid as three separate arguments.
            /// </summary>
            public event Action<object, decimal, Guid> SumAghsatChanged;
            public void RaiseSumAghsatChanged(object sender, decimal sumAghsat, Guid tafsilGuid) => SumAghsatChanged?.Invoke(sender, sumAghsat, tafsilGuid);
        }
    }
}
