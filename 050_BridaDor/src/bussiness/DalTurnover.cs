/*
 * Implements the turnover interface by delegating each member to the shared ClsHesabtree,
 * ClsProducts, CLSUserACC and CLSPrdVahed instances, so every member is a thin pass-through. The
 * async product and user-account lookups are forced to finish synchronously. GetAllAsync loads the
 * tree synchronously and awaits only the mapping step.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Mapping.BusinessMappers;
using Nito.AsyncEx;
using PacketParser.BusinessLayer;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Filters;
using PacketParser.Entities.Interfaces.Accounting;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class DalTurnover : IDalTurnover
    {
        public async Task<ReturnedSaveFuncInfoWithValue<IEnumerable<GardeshTafsil>>> GetAllAsync(string contextGuid
            , GardeshTafsiliFilter filter
            , EnSystem system, string tranName = "", CancellationToken token = default, int timeOutMiliSeconds = 30000)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<IEnumerable<GardeshTafsil>>();


            // filter.TafsilGuid must have a value, because .Value on an empty nullable throws
            // InvalidOperationException, which this method does not catch. If LoadData returns
            // null, null is handed to the mapper in place of the list.
            var t = ClsHesabtree.HesabTreeInstance.LoadData(filter.DepId, filter.TafsilGuid.Value, false);

            var v = await GardeshTafsilMapper.Instance.MapListAsync(contextGuid, t?.GardeshTafsili, new List<GardeshTafsil>());
            ret.value = v;

            return ret;
        }
        public ITafsil GetTafsil(short depId, Guid guid) => ClsHesabtree.HesabTreeInstance.LoadDataTafsil(depId, guid, true);

        public IKol GetKol(short depId, Guid guid) => ClsHesabtree.HesabTreeInstance.LoadDataKol(depId, guid, true);

        public IMoein GetMoein(short depId, Guid guid, string tranName = "", CancellationToken token = default, int timeOutMiliSeconds = 30000) => ClsHesabtree.HesabTreeInstance.LoadDataMoein(depId, guid, true);

        /// <summary>
        /// AsyncContext.Run blocks the caller until the task finishes and runs its continuations on
        /// the calling thread.
        /// </summary>
        public IProduct GetProduct(short depId, Guid guid) => AsyncContext.Run(() => ClsProducts.ProductsInstance.GetAsync(depId, guid));

        public IUserAcc GetUserAcc(short depId, Guid userAccGuid) => AsyncContext.Run(() => CLSUserACC.UserAccInstance.GetInfoAsync(depId, userAccGuid));

        public string GetUserAccName(short depId, Guid userAccGuid) => CLSUserACC.GetUserName(depId, userAccGuid);

        public IPrdVahed GetPrdVahed(short depId, Guid guid) => CLSPrdVahed.PrdVahedInstance.Get(depId, guid);
    }
}
