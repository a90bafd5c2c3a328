/*
 * Parameter bags for cheque work. ChequeMOperationConfig and ChequeShOperationConfig carry the
 * cheque guid, sanad number, status id, cashier and date for an operation, defaulting to the
 * user-interface system, the current time and empty descriptions. UpdateUiParams is an immutable
 * progress snapshot paired with a cancellation token. ViewChequeMForceUpdateConfig carries a
 * place, debit tafsil, status and date for one cheque.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.Filters.Configs
{
    public class ChequeMOperationConfig
    {

        public Guid? Guid { get; set; }

        public Guid ChequeGuid { get; set; }

        public Guid? DebitTafsilGuid { get; set; }

        public int SanadNo { get; set; }

        public bool? IsAvalDoreTransfered { get; set; }

        public Guid? CashierGuid { get; set; }

        public short SanadStatusId { get; set; }

        public Entities.ENUMCheck? OldState { get; set; }

        public EnSystem System { get; set; } = EnSystem.UserInterface;

        /// <summary>
        /// DateTime.Now is read when the config is created, not when the operation runs, so a
        /// config built early carries that earlier time.
        /// </summary>
        public DateTime DateM { get; set; } = DateTime.Now;

        public string Description { get; set; } = "";

        /// <summary>
        /// Defaults to true, so the operation counts as affecting the sanad unless a caller sets
        /// false.
        /// </summary>
        public bool IsSanadAffective { get; set; } = true;

        public string SanadDesc { get; set; } = "";

        public int? Ordinal { get; set; }
    }

    public class ChequeShOperationConfig
    {

        public Guid ChequeGuid { get; set; }

        public Guid? Guid { get; set; }

        public int SanadNo { get; set; }

        public Guid? CashierGuid { get; set; }

        public short SanadStatusId { get; set; }

        public EnSystem System { get; set; } = EnSystem.UserInterface;

        public DateTime DateM { get; set; } = DateTime.Now;

        public string SanadDesc { get; set; } = "";

    }

    public class UpdateUiParams
    {
        /// <summary>
        /// Values are fixed at construction; current is stored as given, with no check that it
        /// stays within total.
        /// </summary>
        public UpdateUiParams(int total, int current, string message, System.Threading.CancellationToken token)
        {
            Total = total;
            Current = current;
            Token = token;
            Message = message;
        }

        public int Total { get; }
        public int Current { get; }
        public string Message { get; }
        public System.Threading.CancellationToken Token { get; }
    }

    public class ViewChequeMForceUpdateConfig
    {
        /// <summary>
        /// Place starts as an empty string, not null.
        /// </summary>
        public string Place { get; set; } = "";
        public Guid? DebitTafsilGuid { get; set; }
        public ENUMCheck Status { get; set; }
        public DateTime? DateToPlace { get; set; }
        public Guid ChequeGuid { get; set; }
    }

}
