using System;
using System.Threading.Tasks;
using EntityCache.EventArguments;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace EntityCache.Business.Accounting.Cheque
{
    /// <summary>
    /// Pairs a cheque operation with its input parameters and the async handler that performs it.
    /// All three are set only by the constructor.
    /// </summary>
    public class BedehiTalabAction
    {
        public BedehiTalabAction(EnChequeOperation operation,
            BedehiTalabParams param, Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> action)
        {
            Operation = operation;
            Action = action;
            Params = param;
        }

        /// <summary>
        /// عملیاتی که در حال شدن است
        /// </summary>
        public EnChequeOperation Operation { get; private set; }
        /// <summary>
        /// پارامتر های وارد شده
        /// </summary>
        public BedehiTalabParams Params { get; private set; }

        /// <summary>
        /// عملیاتی که نوشته شده
        /// </summary>
        public Func<BedehiTalabEventArgs, Task<ReturnedSaveFuncInfo>> Action { get; private set; }
    }
}
