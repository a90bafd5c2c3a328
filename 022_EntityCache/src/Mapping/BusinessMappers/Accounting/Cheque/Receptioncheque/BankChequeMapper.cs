/*
 * Copies bank cheque data between the BankChequeBusiness object and the WebBankCheque entity, in
 * both directions, and copies one BankChequeBusiness into another. Each single-item MapAsync
 * reuses the destination it is given or creates a new one, then copies the same ten fields. A null
 * source always yields null. Any exception raised while copying is logged through WebErrorLog and
 * swallowed, and the destination as it stands at that moment is returned. The list overloads pass
 * this mapper to MapperUtilities.MapListAsync.
 */
using EntityCache.Business.Accounting.Cheque.Receptioncheque;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Cheque.Receptioncheque
{
    public class BankChequeMapper : IItemAsyncMapper<BankChequeBusiness, WebBankCheque>
        , IItemAsyncMapper<BankChequeBusiness, BankChequeBusiness>
        , IItemAsyncMapper<WebBankCheque, BankChequeBusiness>
    {
        /// <summary>
        /// One shared instance, created when the class is first used; the mapper holds no fields of
        /// its own, so callers can reuse it.
        /// </summary>
        public static BankChequeMapper Instance { get; private set; } = new BankChequeMapper();

        #region Business to Entity

        /// <summary>
        /// The contextGuid is not copied here, since only the ten shared fields reach the web
        /// entity.
        /// </summary>
        public async Task<WebBankCheque> MapAsync(string contextGuid, BankChequeBusiness source, WebBankCheque destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                // When the source is null the result is null even if a destination was supplied,
                // and that object is left unchanged.
                if (source == null)
                {
                    return destination = null;
                }
                else
                {

                    // A supplied destination is overwritten field by field, so fields outside the
                    // ten listed keep their earlier values.
                    destination = destination ?? new WebBankCheque();

                    destination.GuidCheque = source.GuidCheque;
                    destination.GuidBank = source.GuidBank;
                    destination.DateM = source.DateM;
                    destination.UserGuid = source.UserGuid;
                    destination.SanadNO = source.SanadNO;
                    destination.SanadSt = source.SanadSt;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateSabt = source.DateSabt;
                    destination.Avale2re_Transfer = source.Avale2re_Transfer;
                }
            }
            catch (Exception ex)
            {
                // If a setter throws partway through, the fields before it are already copied, so
                // the caller can get a partly filled object rather than an exception.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }

        /// <summary>
        /// Copies one business object into another, for example to make a copy of it under a
        /// different context.
        /// </summary>
        public async Task<BankChequeBusiness> MapAsync(string contextGuid, BankChequeBusiness source, BankChequeBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    return destination = null;
                }
                else
                {
                    // The new object already gets contextGuid through its constructor.
                    destination = destination ?? new BankChequeBusiness(contextGuid);
                    // ContextGuid is set again because a supplied destination may belong to a
                    // different context. The copy always takes the contextGuid argument and never
                    // the source's own value.
                    destination.ContextGuid = contextGuid;
                    destination.GuidCheque = source.GuidCheque;
                    destination.GuidBank = source.GuidBank;
                    destination.DateM = source.DateM;
                    destination.UserGuid = source.UserGuid;
                    destination.SanadNO = source.SanadNO;
                    destination.SanadSt = source.SanadSt;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateSabt = source.DateSabt;
                    destination.Avale2re_Transfer = source.Avale2re_Transfer;

                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }

        public Task<List<WebBankCheque>> MapListAsync(string contextGuid, IEnumerable<BankChequeBusiness> source, List<WebBankCheque> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            // The item type picks which MapAsync overload the helper works with; the value 20 is
            // passed on to MapperUtilities unchanged.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName , 20);
        }



        public Task<List<BankChequeBusiness>> MapListAsync(string contextGuid, IEnumerable<BankChequeBusiness> source, List<BankChequeBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        //Entity to Business

        public async Task<BankChequeBusiness> MapAsync(string contextGuid, WebBankCheque source, BankChequeBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            // Builds a business object from a web entity and binds it to the given contextGuid,
            // which the entity itself does not carry.
            try
            {
                if (source == null)
                {
                    return destination = null;
                }
                else
                {
                    destination = destination ?? new BankChequeBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.GuidCheque = source.GuidCheque;
                    destination.GuidBank = source.GuidBank;
                    destination.DateM = source.DateM;
                    destination.UserGuid = source.UserGuid;
                    destination.SanadNO = source.SanadNO;
                    destination.SanadSt = source.SanadSt;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateSabt = source.DateSabt;
                    destination.Avale2re_Transfer = source.Avale2re_Transfer;
                }
            }
            catch (Exception ex)
            {
                // Logged and swallowed like the other overloads, so a null or partly filled result
                // can mean that an error occurred.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }

        public Task<List<BankChequeBusiness>> MapListAsync(string contextGuid, IEnumerable<WebBankCheque> source, List<BankChequeBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            // Used to turn a batch of web entities back into business objects, all bound to the
            // same contextGuid.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }


        #endregion


    }
}
