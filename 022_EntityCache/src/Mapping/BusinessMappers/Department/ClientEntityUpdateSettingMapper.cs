/*
 * Copies a ClientEntityUpdateSetting onto a new instance or onto one the caller supplies. This
 * lets a setting be duplicated or its values pushed onto an existing object. The item mapper
 * copies eleven properties one by one, and the list method gives this mapper to
 * MapperUtilities.MapListAsync for sequences.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.Department
{
    public class ClientEntityUpdateSettingMapper : IItemAsyncMapper<ClientEntityUpdateSetting, ClientEntityUpdateSetting>
    {
        /// <summary>
        /// The class keeps no instance state, so this single shared object serves every caller.
        /// </summary>
        public static ClientEntityUpdateSettingMapper Instance = new ClientEntityUpdateSettingMapper();
        #region IItemAsyncMapper<ClientEntityUpdateSetting, ClientEntityUpdateSetting> Members


        public Task<ClientEntityUpdateSetting> MapAsync(string contextGuid, ClientEntityUpdateSetting source, ClientEntityUpdateSetting destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result, and any destination passed in stays
                // unmodified.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new setting comes from the parameterless constructor, so nothing from
                // contextGuid goes into the result.
                if (destination == null)
                    destination = new ClientEntityUpdateSetting();

                // Each of the eleven properties is copied as it stands. On a supplied destination,
                // these eleven are overwritten and its other members keep their values.
                destination.Reception = source.Reception;
                destination.OrderDepositOut = source.OrderDepositOut;
                destination.OrderPreBuy = source.OrderPreBuy;
                destination.OrderWaste = source.OrderWaste;
                destination.OrderBuy = source.OrderBuy;
                destination.OrderPreSell = source.OrderPreSell;
                destination.OrderSell = source.OrderSell;
                destination.OrderBackSell = source.OrderBackSell;
                destination.OrderBackBuy = source.OrderBackBuy;
                destination.OrderDepositEnter = source.OrderDepositEnter;
                destination.Payment = source.Payment;

                return Task.FromResult(destination);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }

        #endregion

        public Task<List<ClientEntityUpdateSetting>> MapListAsync(string contextGuid, IEnumerable<ClientEntityUpdateSetting> source, List<ClientEntityUpdateSetting> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Passes this mapper so each element of the sequence goes through MapAsync above.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
