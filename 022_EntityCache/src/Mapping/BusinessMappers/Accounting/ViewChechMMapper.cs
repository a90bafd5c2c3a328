/*
 * Converts cheque view records between three shapes: business to web, business to a business copy,
 * and web back to business. Each single-item MapAsync returns null for a null source. Otherwise it
 * fills the caller's destination, or a new one, field by field. It hands any non-empty operation
 * list to ChequeMOperationMapper.Instance, which maps it into a fresh list. Each MapListAsync
 * passes its collection to MapperUtilities.MapListAsync with this object as the mapper. Every
 * single-item method logs a failure through Serilog and rethrows it.
 */
#region using

using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Mapping.BusinessMappers.Accounting.Cheque;

using PacketParser.Entities;
using PacketParser.Mapping;

using Serilog;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

#endregion


namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// One class implements all three mapping directions, so callers reach every conversion through
    /// the same Instance. The overload that runs is the one whose source and destination parameter
    /// types match the arguments.
    /// </summary>
    public class ViewChechMMapper :
        IItemAsyncMapper<ViewCheckMBusiness, WebViewCheckM>,
        IItemAsyncMapper<ViewCheckMBusiness, ViewCheckMBusiness>,
        IItemAsyncMapper<WebViewCheckM, ViewCheckMBusiness>
    {

        /// <summary>
        /// The class declares no fields, so this one shared object carries no state between calls.
        /// The private setter means only code inside the class can replace it.
        /// </summary>
        public static ViewChechMMapper Instance { get; private set; } = new ViewChechMMapper();

        /// <summary>
        /// Maps a business cheque view to its web form, including names and non-M dates that the
        /// business-bound overloads do not write.
        /// </summary>
        public async Task<WebViewCheckM> MapAsync(string contextGuid, ViewCheckMBusiness source,
            WebViewCheckM destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Assigning null here only changes the local parameter. A destination object
                // passed by the caller is left untouched, and the caller simply receives null.
                if (source == null)
                    return destination = null;
                else
                {
                    // Reusing the caller's object lets the method update an existing web record in
                    // place instead of allocating a new one.
                    destination = destination ?? new WebViewCheckM();

                    destination.Guid = source.Guid;
                    destination.BankName = source.BankName;
                    destination.Price = source.Price;
                    destination.Status = source.Status;
                    destination.STName = source.STName;
                    destination.DateSanad = source.DateSanad;
                    destination.DateSanadM = source.DateSanadM;
                    destination.DateCheck = source.DateCheck;
                    destination.DateCheckM = source.DateCheckM;
                    destination.DateBargashtORVosol = source.DateBargashtORVosol;
                    destination.DateBargashtORVosolM = source.DateBargashtORVosolM;
                    destination.DateToPlace = source.DateToPlace;
                    destination.Place = source.Place;
                    destination.Description = source.Description;
                    destination.Number = source.Number;
                    destination.GuidSanad = source.GuidSanad;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.Personal = source.Personal;
                    destination.HesabNum = source.HesabNum;
                    destination.CustomerFullName = source.CustomerFullName;
                    destination.Aval2re = source.Aval2re;
                    destination.PoshtNomreh = source.PoshtNomreh;
                    destination.VisitorGuid = source.VisitorGuid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.PardazandeTafsilGuid = source.PardazandeTafsilGuid;
                    destination.IsEnteghali = source.IsEnteghali;
                    // Version is not read from the source; every web object produced here leaves
                    // with Version 1, whatever the business object held.
                    destination.Version = 1;
                    destination.Sayadi_Name = source.Sayadi_Name;
                    destination.Sayadi_Identity = source.Sayadi_Identity;
                    destination.Sayadi_NationalCode = source.Sayadi_NationalCode;
                    destination.SayadiRegistered = source.SayadiRegistered;
                    destination.DateUtc = source.DateUtc;

                    // The null-conditional chain yields a nullable bool, and "is true" treats both
                    // a null list and an empty list as false. In those cases OperationList is not
                    // assigned, so a reused destination keeps whatever list it already had.
                    if (source?.OperationList?.Any() is true)
                    {
                        // A new empty list is passed each time, so mapped operations never append
                        // to a list the destination already held.
                        destination.OperationList = await ChequeMOperationMapper.Instance.MapListAsync(
                            contextGuid: contextGuid,
                            source: source.OperationList,
                            destination: new List<WebChequeMOperation>(),
                            tranName: tranName,
                            token: token);
                    }
                }
                // When a destination was supplied, this is that same object, now updated.
                return destination;
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message template. The bare throw then
                // rethrows it with its original stack trace, so callers still see the failure.
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Maps a sequence of business views to web objects by delegating per-item work to the
        /// overload above.
        /// </summary>
        public Task<List<WebViewCheckM>> MapListAsync(string contextGuid, IEnumerable<ViewCheckMBusiness> source,
            List<WebViewCheckM> destination = null, string tranName = "", CancellationToken token = default) =>
          MapperUtilities.MapListAsync(
              source: source,
              contextGuid: contextGuid,
              mapper: this,
              destination: destination,
              tranName: tranName);

        /// <summary>
        /// Copies one business cheque view into another business object. Only the M-suffixed dates
        /// are copied here, so a reused destination keeps its own STName, CustomerFullName,
        /// DateSanad, DateCheck and DateBargashtORVosol values.
        /// </summary>
        public async Task<ViewCheckMBusiness> MapAsync(string contextGuid, ViewCheckMBusiness source,
            ViewCheckMBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                    return destination = null;
                else
                {
                    // The constructor receives the context, but ContextGuid is assigned again on
                    // the next line. That way a reused destination also moves to the context of
                    // this call.
                    destination = destination ?? new ViewCheckMBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.BankName = source.BankName;
                    destination.Price = source.Price;
                    destination.Status = source.Status;
                    destination.DateSanadM = source.DateSanadM;
                    destination.DateCheckM = source.DateCheckM;
                    destination.DateBargashtORVosolM = source.DateBargashtORVosolM;
                    destination.DateToPlace = source.DateToPlace;
                    destination.Place = source.Place;
                    destination.Description = source.Description;
                    destination.Number = source.Number;
                    destination.GuidSanad = source.GuidSanad;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.Personal = source.Personal;
                    destination.HesabNum = source.HesabNum;
                    destination.Aval2re = source.Aval2re;
                    destination.PoshtNomreh = source.PoshtNomreh;
                    destination.VisitorGuid = source.VisitorGuid;
                    destination.Modified = source.Modified;
                    destination.PardazandeTafsilGuid = source.PardazandeTafsilGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.IsEnteghali = source.IsEnteghali;
                    destination.Sayadi_Identity = source.Sayadi_Identity;
                    destination.Sayadi_Name = source.Sayadi_Name;
                    destination.Sayadi_NationalCode = source.Sayadi_NationalCode;
                    destination.SayadiRegistered = source.SayadiRegistered;
                    destination.DateUtc = source.DateUtc;

                    // Same empty-or-null rule as the web mapping: without operations, the
                    // destination's current OperationList stays as it is.
                    if (source?.OperationList?.Any() is true)
                    {
                        // The operations are rebuilt as business objects into a new list, so the
                        // copy gets its own list instance rather than the source's list.
                        destination.OperationList = await ChequeMOperationMapper.Instance.MapListAsync(
                            contextGuid: contextGuid,
                            source: source.OperationList,
                            destination: new List<ChequeMOperationBusiness>(),
                            tranName: tranName,
                            token: token);
                    }
                }
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Copies a sequence of business views into business objects through the
        /// business-to-business overload.
        /// </summary>
        public Task<List<ViewCheckMBusiness>> MapListAsync(string contextGuid,
            IEnumerable<ViewCheckMBusiness> source,
            List<ViewCheckMBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync(
              source: source,
              contextGuid: contextGuid,
              mapper: this,
              destination: destination,
              tranName: tranName);

        /// <summary>
        /// Builds a business cheque view from its web form. This is the inverse of the first
        /// MapAsync, apart from the fields noted below.
        /// </summary>
        public async Task<ViewCheckMBusiness> MapAsync(string contextGuid, WebViewCheckM source,
            ViewCheckMBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                    return destination = null;
                else
                {
                    // As in the business copy, a passed-in destination is updated in place and
                    // then rebound to this call's context.
                    destination = destination ?? new ViewCheckMBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.BankName = source.BankName;
                    destination.Price = source.Price;
                    destination.Status = source.Status;
                    destination.PardazandeTafsilGuid = source.PardazandeTafsilGuid;

                    destination.DateSanadM = source.DateSanadM;
                    destination.DateCheckM = source.DateCheckM;
                    destination.DateBargashtORVosolM = source.DateBargashtORVosolM;
                    destination.DateToPlace = source.DateToPlace;
                    destination.Place = source.Place;
                    destination.Description = source.Description;
                    destination.Number = source.Number;
                    destination.GuidSanad = source.GuidSanad;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.Personal = source.Personal;
                    destination.HesabNum = source.HesabNum;
                    destination.Aval2re = source.Aval2re;
                    destination.PoshtNomreh = source.PoshtNomreh;
                    destination.VisitorGuid = source.VisitorGuid;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.IsEnteghali = source.IsEnteghali;
                    destination.Sayadi_Identity = source.Sayadi_Identity;
                    destination.Sayadi_Name = source.Sayadi_Name;
                    destination.Sayadi_NationalCode = source.Sayadi_NationalCode;
                    destination.SayadiRegistered = source.SayadiRegistered;
                    
                    // DateUtc is not copied from the web object; it is derived from DateCheckM
                    // converted to UTC. For example, a local 12:00 on a machine at UTC+03:30
                    // becomes 08:30 UTC. The stored value therefore depends on the time zone of
                    // the machine running this code.
                    destination.DateUtc = source.DateCheckM.ToUniversalTime();

                    // Operations are mapped only when the web list has at least one item;
                    // otherwise the destination's OperationList is left unassigned.
                    if (source?.OperationList?.Any() is true)
                    {
                        destination.OperationList = await ChequeMOperationMapper.Instance.MapListAsync(
                            contextGuid: contextGuid,
                            source: source.OperationList,
                            destination: new List<ChequeMOperationBusiness>(),
                            tranName: tranName,
                            token: token);
                    }
                }
                // Returns the filled business object, which is the caller's own instance if one
                // was passed.
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Maps a sequence of web views back to business objects through the web-to-business
        /// overload, so each item gets the same DateUtc derivation from DateCheckM.
        /// </summary>
        public Task<List<ViewCheckMBusiness>> MapListAsync(string contextGuid, IEnumerable<WebViewCheckM> source,
            List<ViewCheckMBusiness> destination = null, string tranName = "",
            CancellationToken token = default) => MapperUtilities.MapListAsync(
              source: source,
              contextGuid: contextGuid,
              mapper: this,
              destination: destination,
              tranName: tranName);
    }
}
