/*
 * Bundles a cheque operation kind, its parameters and an async callback that takes event arguments
 * and yields a save result. The constructor sets all three, and the private setters keep them
 * fixed afterwards.
 */
using System;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    public class BedehiTalabAction
    {
        public BedehiTalabAction(PacketParser.Entities.EnChequeOperation operation, BedehiTalabParams param, Func<EventArguments.BedehiTalabEventArgs, Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>> action)
        {
            Operation = operation;
            Action = action;
            Params = param;
        }

        public PacketParser.Entities.EnChequeOperation Operation { get; private set; }
        public BedehiTalabParams Params { get; private set; }
        public Func<EventArguments.BedehiTalabEventArgs, Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo>> Action { get; private set; }
    }
}
