/*
 * Maps outgoing SMS records held as SmsOutBoxBusiness into another SmsOutBoxBusiness or into a
 * BaseSmsOutBox. Both item overloads copy the same twenty fields, including ID and Guid, so a
 * result keeps its source's identity. Only the business target also receives the caller's context.
 * The two list methods differ only in the destination list type, and both pass this mapper to
 * MapperUtilities.MapListAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Payamak;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.Payamak.Entities;


namespace EntityCache.Mapping.BusinessMappers.Payamak
{
    /// <summary>
    /// Implementing both interfaces lets one instance act as the clone mapper and as the converter
    /// to the base form.
    /// </summary>
    public class SmsOutBoxMapper : IItemAsyncMapper<SmsOutBoxBusiness, SmsOutBoxBusiness>, IItemAsyncMapper<SmsOutBoxBusiness, BaseSmsOutBox>
    {
        #region IItemAsyncMapper<SmsOutBoxBusiness, SmsOutBoxBusiness> Members
        /// <summary>
        /// The class keeps no instance state, so one shared instance serves both mappings.
        /// </summary>
        public static SmsOutBoxMapper Instance { get; private set; } = new SmsOutBoxMapper();

        /// <summary>
        /// The body is synchronous, so errors surface from the call itself. They are logged to
        /// WebErrorLog and rethrown with their stack.
        /// </summary>
        public Task<SmsOutBoxBusiness> MapAsync(string contextGuid, SmsOutBoxBusiness source, SmsOutBoxBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result, and a passed destination is left unmodified.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new business object is built with the context, and ContextGuid is set again
                // below in case a destination from another context was supplied.
                if (destination == null)
                    destination = new SmsOutBoxBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                // ID is copied along with Guid below, so the clone shares both identifiers with
                // its source.
                destination.ID = source.ID;
                destination.Number = source.Number;
                destination.Message = source.Message;
                destination.DateM = source.DateM;
                destination.CustomerId = source.CustomerId;
                destination.ST = source.ST;
                destination.SchadulingM = source.SchadulingM;
                destination.SchadulingType = source.SchadulingType;
                destination.Priority = source.Priority;
                destination.DeletedItemsId = source.DeletedItemsId;
                destination.DraftId = source.DraftId;
                destination.SentBoxId = source.SentBoxId;
                destination.Delivery = source.Delivery;
                destination.RefrenceAccountId = source.RefrenceAccountId;
                destination.Rstr4 = source.Rstr4;
                destination.Rstr5 = source.Rstr5;
                destination.SenderNumber = source.SenderNumber;
                destination.RefrencedId = source.RefrencedId;
                destination.AccountId = source.AccountId;
                // Guid is copied, not generated, so source and clone cannot be told apart by Guid.
                destination.Guid = source.Guid;

                return Task.FromResult(destination);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }
        #endregion

        #region IItemAsyncMapper<SmsOutBoxBusiness, BaseSmsOutBox> Members
        /// <summary>
        /// Produces the base form. No context is written here, and the same twenty fields are
        /// copied as in the business clone.
        /// </summary>
        public Task<BaseSmsOutBox> MapAsync(string contextGuid, SmsOutBoxBusiness source, BaseSmsOutBox destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // The base object is built with its parameterless constructor, since this form
                // gets no context.
                if (destination == null)
                    destination = new BaseSmsOutBox();

                destination.ID = source.ID;
                destination.Number = source.Number;
                destination.Message = source.Message;
                destination.DateM = source.DateM;
                destination.CustomerId = source.CustomerId;
                destination.ST = source.ST;
                destination.SchadulingM = source.SchadulingM;
                destination.SchadulingType = source.SchadulingType;
                destination.Priority = source.Priority;
                destination.DeletedItemsId = source.DeletedItemsId;
                destination.DraftId = source.DraftId;
                destination.SentBoxId = source.SentBoxId;
                destination.Delivery = source.Delivery;
                destination.RefrenceAccountId = source.RefrenceAccountId;
                destination.Rstr4 = source.Rstr4;
                destination.Rstr5 = source.Rstr5;
                destination.SenderNumber = source.SenderNumber;
                destination.RefrencedId = source.RefrencedId;
                destination.AccountId = source.AccountId;
                // Guid is carried over so the base record keeps the identity of the business
                // object it came from.
                destination.Guid = source.Guid;

                return Task.FromResult(destination);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }
        #endregion

        #region Map List


        public Task<List<SmsOutBoxBusiness>> MapListAsync(string contextGuid, IEnumerable<SmsOutBoxBusiness> source, List<SmsOutBoxBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // A List<SmsOutBoxBusiness> destination makes this the clone path for a whole
            // sequence.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        #endregion

        public Task<List<BaseSmsOutBox>> MapListAsync(string contextGuid, IEnumerable<SmsOutBoxBusiness> source, List<BaseSmsOutBox> destination = null, string tranName = "", CancellationToken token = default)
        {
            // A List<BaseSmsOutBox> destination makes this the conversion path to the base form.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
