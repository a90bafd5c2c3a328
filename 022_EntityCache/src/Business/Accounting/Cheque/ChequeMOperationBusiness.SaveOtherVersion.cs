/*
 * Sets a new status and book number on the cheques linked to a given cheque through
 * reception-check records, inside a named transaction. It collects the linked cheque guids, loads
 * their business objects and verifies the target status. It then checks those cheques whose status
 * differs, and finally reloads and saves each one, stopping at the first save that fails.
 */
using EntityCache.Business.Accounting.Sanad;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Cheque;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Cheque
{
    public partial class ChequeMOperationBusiness : IChequeMOperation, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext, ISyncFromClient2Server<ChequeMOperationBusiness>, IDeliverableEntity, IEditableDelivery
    {

        async Task<ReturnedSaveFuncInfo> Save(string contextGuid, System.Guid chequeGuid, string tranName, ENUMCheck status, string number, EnSystem system, CancellationToken token = default)
        {
            var m = new ReceptionCheckBusiness(Context[contextGuid]);
            // Distinct keeps a cheque referenced by several reception-check rows from being loaded
            // and saved more than once.
            var chequeGuids = (await m.GetItemsByCheque(chequeGuid)).Select(x => x.ChequeGuid).Distinct().ToList();

            var cheques = await GetChequeBusinessesByGuid(contextGuid, chequeGuids, token) as IEnumerable<ChequeMOperationBusiness>;

            var ret = await VeriffyCheques(contextGuid, status, token).ConfigureAwait(false);
            if (ret.IsSuccess == false)
                return ret;

            // Only cheques not already at the target status go through this check, yet all loaded
            // cheques are still saved below.
            ret = await CheckCheques(contextGuid, cheques.Where(x => x.ENUMCheck !=  status), tranName, status, token).ConfigureAwait(false);
            if (ret.IsSuccess == false)
                return ret;


            foreach (var chequebusiness in cheques)
            {
                // Indirect Save always set database context.
                chequebusiness.Context = Context;
                chequebusiness.ContextGuid = contextGuid;

                // A null guid falls back to Guid.Empty here.
                var chequeE = await chequebusiness.Get(chequebusiness.Guid.GetValueOrDefault(), token).ConfigureAwait(false);
                chequeE.ENUMCheck = status;
                chequeE.StatusChequeGuid = null;
                chequeE.CurrentbookNo = number;
                chequebusiness.Tag = chequeE;
                ret = await chequebusiness.Tag.Save(tranName, token).ConfigureAwait(false);
                if (ret.IsSuccess == false)
                    return ret;
            }
            ret = cheques.FirstOrDefault()?.Tag.AccessViolation;

            // Reached only after every cheque saved successfully.
            return new ReturnedSaveFuncInfo { IsSuccess = true };
        }


    }
}
