/*
 * Converts payment-cheque records between three shapes: business object to web DTO, business
 * object to business object, and web DTO back to business object. Each single-item MapAsync either
 * fills the destination the caller passes in or creates a new one, copies the fields one by one,
 * and returns an already-completed task, because nothing is awaited. Each MapListAsync passes the
 * sequence to MapperUtilities.MapListAsync, with this instance as the item mapper. A null source
 * gives a null result. Exceptions are logged through Serilog and rethrown. The static Instance
 * lets callers share one stateless mapper.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// Implements the async item mapper interface three times, so the overload that runs is picked
    /// from the static types of source and destination.
    /// </summary>
    public class PardakhtCheckShMapper : IItemAsyncMapper
        <PardakhtCheckShBusiness, WebPardakhtCheckSh>,
        IItemAsyncMapper<PardakhtCheckShBusiness, PardakhtCheckShBusiness>,
        IItemAsyncMapper<WebPardakhtCheckSh, PardakhtCheckShBusiness>
    {
        #region Implementation of IItemAsyncMapper<PardakhtCheckShBusiness,WebPardakhtCheckSh>
        /// <summary>
        /// Business to web. Web fields that are not assigned below keep whatever value a reused
        /// destination already held.
        /// </summary>
        public Task<WebPardakhtCheckSh> MapAsync
            (string contextGuid,
             PardakhtCheckShBusiness source,
             WebPardakhtCheckSh destination = null,
             string tranName = "",
             CancellationToken token = default)
        {
            try
            {
                // A null source is not an error. The result is a completed task holding null, even
                // if the caller supplied a destination.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // When the caller passes a destination, that object is filled in place and
                // returned, so the caller's reference sees every change.
                if (destination == null)
                    destination = new WebPardakhtCheckSh();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateSaresid = source.DateSaresid;
                // The field names differ between shapes. Business RowDesc becomes web Description,
                // and the reverse mapping undoes this.
                destination.Description = source.RowDesc;
                destination.Number = source.Number;
                destination.Price = source.Price;
                // The enum is stored on the web side as its numeric short value. The
                // web-to-business mapping casts it back without checking that the number names a
                // defined member.
                destination.Status = (short)source.Status;
                destination.BankTafsilGuid = source.BankTafsilGuid;
                destination.CreditMoeinGuid = source.CreditMoeinGuid;
                destination.CreditTafsilGuid = source.CreditTafsilGuid;
                // The business MasterGuid is nullable, but the web one is not, so null becomes
                // Guid.Empty. After a round trip through the web form, a null master therefore
                // comes back as Guid.Empty, not null.
                destination.MasterGuid = source.MasterGuid ?? Guid.Empty;
                destination.UserGuid = source.UserGuid;
                destination.IsEnteghali = source.IsEnteghali;
                destination.PardakhtDate = source.PardakhtDate;
                destination.Aval2re = source.Aval2re;
                destination.A2re_TafsilGuid = source.A2re_TafsilGuid;
                destination.A2re_MoeinGuid = source.A2re_MoeinGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DebitA2reMoeinGuid = source.DebitA2reMoeinGuid;
                destination.DebitA2reTafsiGuid = source.DebitA2reTafsiGuid;
                destination.SanadNo = source.SanadNo;
                destination.SayadiName = source.SayadiName;
                destination.SayadiIdentity = source.SayadiIdentity;
                destination.SayadiNationalCode = source.SayadiNationalCode;
                destination.MetaData = source.MetaData;
                destination.SayadiRegistered = source.SayadiRegistered;
                // The narrowing cast keeps only the low 16 bits under the default unchecked
                // context. For example, an Ordinal of 40000 would arrive as -25536.
                destination.Ordinal = (short)source.Ordinal;
                destination.DateUtc = source.DateUtc;
                return Task.FromResult(destination);

            }
            catch (Exception exception)
            {
                // Logging with an empty message still records the exception and its stack. The
                // bare throw keeps the original stack trace for the caller.
                Log.Error(exception, "");
                throw;
            }
        }

        /// <summary>
        /// Maps a sequence of business objects to a list of web DTOs. The caller's destination list
        /// and the transaction name are passed through unchanged.
        /// </summary>
        public Task<List<WebPardakhtCheckSh>> MapListAsync(string contextGuid,
                                                           IEnumerable<PardakhtCheckShBusiness> source,
                                                           List<WebPardakhtCheckSh> destination = null,
                                                           string tranName = "",
                                                           CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion

        #region Implementation of IItemAsyncMapper<PardakhtCheckShBusiness,PardakhtCheckShBusiness>

        /// <summary>
        /// Business to business copy. It fills a second instance field by field instead of sharing
        /// the source object, and rebinds the copy to the given context.
        /// </summary>
        public Task<PardakhtCheckShBusiness> MapAsync(string contextGuid, PardakhtCheckShBusiness source,
                                                      PardakhtCheckShBusiness destination = null, string tranName = "",
                                                      CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // The constructor already receives contextGuid. The explicit assignment after it
                // matters when a reused destination was created under a different context.
                if (destination == null)
                    destination = new PardakhtCheckShBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateSaresid = source.DateSaresid;
                destination.RowDesc = source.RowDesc;
                destination.Number = source.Number;
                // Price and Ordinal are written through setter methods tagged with
                // EnSystem.EntityCache rather than by plain assignment, here and in the web
                // mapping.
                destination.SetPrice(EnSystem.EntityCache, source.Price);
                destination.Status = source.Status;
                destination.BankTafsilGuid = source.BankTafsilGuid;
                destination.CreditMoeinGuid = source.CreditMoeinGuid;
                destination.CreditTafsilGuid = source.CreditTafsilGuid;
                // Unlike the web mapping, a null MasterGuid stays null in this copy.
                destination.MasterGuid = source.MasterGuid;
                destination.UserGuid = source.UserGuid;
                destination.IsEnteghali = source.IsEnteghali;
                destination.PardakhtDate = source.PardakhtDate;
                destination.Aval2re =  source.Aval2re;
                destination.A2re_TafsilGuid = source.A2re_TafsilGuid;
                destination.A2re_MoeinGuid = source.A2re_MoeinGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DebitA2reMoeinGuid = source.DebitA2reMoeinGuid;
                destination.DebitA2reTafsiGuid = source.DebitA2reTafsiGuid;
                destination.SanadNo = source.SanadNo;
                destination.SayadiName = source.SayadiName;
                destination.SayadiIdentity = source.SayadiIdentity;
                destination.SayadiNationalCode = source.SayadiNationalCode;
                destination.MetaData = source.MetaData;
                destination.SayadiRegistered = source.SayadiRegistered;
                // Ordinal is passed without a cast, so no 16-bit truncation happens on this path.
                destination.SetOrdinal(EnSystem.EntityCache, source.Ordinal);
                destination.DateUtc = source.DateUtc;
                return Task.FromResult(destination);

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }

        /// <summary>
        /// List form of the business copy. Each element goes through MapperUtilities with this
        /// mapper and the same context.
        /// </summary>
        public Task<List<PardakhtCheckShBusiness>> MapListAsync(string contextGuid,
                                                                IEnumerable<PardakhtCheckShBusiness> source,
                                                                List<PardakhtCheckShBusiness> destination = null,
                                                                string tranName = "",
                                                                CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion

        #region Implementation of IItemAsyncMapper<WebPardakhtCheckSh,PardakhtCheckShBusiness>

        /// <summary>
        /// Web to business. This rebuilds a business object from a web DTO and undoes the renames
        /// and casts of the first mapping.
        /// </summary>
        public Task<PardakhtCheckShBusiness> MapAsync(string contextGuid, WebPardakhtCheckSh source,
                                                      PardakhtCheckShBusiness destination = null, string tranName = "",
                                                      CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A supplied business destination is overwritten in place. A new one is built for
                // contextGuid otherwise.
                if (destination == null)                   
                    destination = new PardakhtCheckShBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateSaresid = source.DateSaresid;
                // Web Description goes back into RowDesc, which reverses the rename at the top of
                // the file.
                destination.RowDesc = source.Description;
                destination.Number = source.Number;
                destination.SetPrice(EnSystem.EntityCache, source.Price);
                // Casts the short back to ENCheckSHStatus. A number with no matching member still
                // converts, without any exception.
                destination.Status = (ENCheckSHStatus)source.Status;
                destination.BankTafsilGuid = source.BankTafsilGuid;
                destination.CreditMoeinGuid = source.CreditMoeinGuid;
                destination.CreditTafsilGuid = source.CreditTafsilGuid;
                // A web Guid.Empty is assigned as a real value, so the business MasterGuid ends up
                // non-null.
                destination.MasterGuid = source.MasterGuid;
                destination.UserGuid = source.UserGuid;
                destination.IsEnteghali = source.IsEnteghali;
                destination.PardakhtDate = source.PardakhtDate;
                destination.Aval2re =  source.Aval2re;
                destination.A2re_TafsilGuid = source.A2re_TafsilGuid;
                destination.A2re_MoeinGuid = source.A2re_MoeinGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DebitA2reMoeinGuid = source.DebitA2reMoeinGuid;
                destination.DebitA2reTafsiGuid = source.DebitA2reTafsiGuid;
                destination.SanadNo = source.SanadNo;
                destination.SayadiName = source.SayadiName;
                destination.SayadiIdentity = source.SayadiIdentity;
                destination.SayadiNationalCode = source.SayadiNationalCode;
                destination.MetaData = source.MetaData;
                destination.SayadiRegistered = source.SayadiRegistered;
                destination.SetOrdinal(EnSystem.EntityCache, source.Ordinal);
                // DateUtc is not read from the DTO. It is derived from DateSaresid, so the result
                // depends on the machine's time zone. On a UTC+03:30 host, an unspecified-kind
                // 12:00 becomes 08:30 UTC.
                destination.DateUtc = source.DateSaresid.ToUniversalTime();
                return Task.FromResult(destination);

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }

        /// <summary>
        /// List form of the web-to-business mapping. The destination list and the transaction name
        /// are forwarded to MapperUtilities.
        /// </summary>
        public Task<List<PardakhtCheckShBusiness>> MapListAsync(string contextGuid,
                                                                IEnumerable<WebPardakhtCheckSh> source,
                                                                List<PardakhtCheckShBusiness> destination = null,
                                                                string tranName = "",
                                                                CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion

        /// <summary>
        /// Built once when the type is initialised. The private setter means only this class can
        /// replace the shared instance.
        /// </summary>
        public static PardakhtCheckShMapper Instance { get; private set; } =new PardakhtCheckShMapper();
    }
}
