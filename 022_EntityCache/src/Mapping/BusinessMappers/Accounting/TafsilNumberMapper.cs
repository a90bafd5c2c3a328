/*
 * Converts tafsil number data between the web-facing WebTafsilNumbers and WebTafsilNumberReport
 * shapes and their TafsilNumberBusiness and TafsilNumberReportBusiness counterparts, and also
 * copies one business object onto another. Every item overload follows the same pattern: a null
 * source returns null, a missing destination is created, and a given destination is filled in
 * place. Any exception is logged and rethrown. The work is synchronous, so results are wrapped in
 * completed tasks. The list overloads hand whole sequences to MapperUtilities together with this
 * instance.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    #region TafsilNumberBusiness
    /// <summary>
    /// Implements five IItemAsyncMapper pairs on one stateless class, so the source and destination
    /// types of a call pick the overload.
    /// </summary>
    public class TafsilNumberMapper : IItemAsyncMapper<TafsilNumberBusiness, WebTafsilNumbers>,
                                      IItemAsyncMapper<TafsilNumberBusiness, TafsilNumberBusiness>,
                                      IItemAsyncMapper<WebTafsilNumbers, TafsilNumberBusiness>,

                                      IItemAsyncMapper<WebTafsilNumberReport, TafsilNumberReportBusiness>,
                                      IItemAsyncMapper<TafsilNumberReportBusiness, WebTafsilNumberReport>
    {


        /// <summary>
        /// Copies only TafsilGuid, OriginalNumber, Title and Ordinal into the web object; any other
        /// members of a supplied destination keep their values.
        /// </summary>
        public Task<WebTafsilNumbers> MapAsync(string contextGuid, TafsilNumberBusiness source, WebTafsilNumbers destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source always gives a null result, even when the caller passed in a
                // destination object.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is changed in place and returned, so the caller's
                // reference and the task result are the same object.
                if (destination == null)
                {
                    destination = new WebTafsilNumbers();

                }
                destination.TafsilGuid = source.TafsilGuid;
                destination.OriginalNumber = source.OriginalNumber;
                destination.Title = source.Title;
                
                destination.Ordinal = source.Ordinal;

            }
            catch (Exception ex)
            {

                // Logs with an empty message template and then rethrows with the original stack
                // trace, so callers still see the failure.
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }
        /// <summary>
        /// Builds or refreshes a business object from web input; Guid, Prefix and CalcedNumber are
        /// not present in this mapping and stay as the destination already has them.
        /// </summary>
        public Task<TafsilNumberBusiness> MapAsync(string contextGuid, WebTafsilNumbers source, TafsilNumberBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new TafsilNumberBusiness(contextGuid);
                   

                }
                // Set again after the constructor so that a reused destination also takes the
                // caller's context, not the one it was created with.
                destination.ContextGuid = contextGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.Title = source.Title;
                destination.OriginalNumber = source.OriginalNumber;
                destination.Ordinal = source.Ordinal;

            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }
        /// <summary>
        /// Copies every member this mapper knows about from one business object to another,
        /// including Guid, Prefix and CalcedNumber, which the web mappings leave out.
        /// </summary>
        public Task<TafsilNumberBusiness> MapAsync(string contextGuid, TafsilNumberBusiness source, TafsilNumberBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new TafsilNumberBusiness(contextGuid);
                    

                }
                // Overwrites the context of a reused destination with the caller's contextGuid, as
                // in the web-to-business overload.
                destination.ContextGuid = contextGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.Guid = source.Guid;
                destination.OriginalNumber = source.OriginalNumber;
                destination.Title = source.Title;
                destination.Prefix = source.Prefix;
                destination.CalcedNumber = source.CalcedNumber;
                destination.Ordinal = source.Ordinal;
                
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Report mapping copies TafsilGuid, Guid, OriginalNumber, Title and Name; unlike the plain
        /// web mapping it carries Guid and Name and has no Ordinal.
        /// </summary>
        public Task<WebTafsilNumberReport> MapAsync(string contextGuid, TafsilNumberReportBusiness source, WebTafsilNumberReport destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new WebTafsilNumberReport();

                }
                destination.TafsilGuid = source.TafsilGuid;
                destination.Guid = source.Guid;
                destination.OriginalNumber = source.OriginalNumber;
                destination.Title = source.Title;
                destination.Name = source.Name;

            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }
        /// <summary>
        /// Report web-to-business mapping copies the same five members back; the context comes only
        /// from the constructor when a new destination is made.
        /// </summary>
        public Task<TafsilNumberReportBusiness> MapAsync(string contextGuid, WebTafsilNumberReport source, TafsilNumberReportBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    // The constructor is the only place here where contextGuid reaches a report
                    // business object.
                    destination = new TafsilNumberReportBusiness(contextGuid);

                }
                destination.TafsilGuid = source.TafsilGuid;
                destination.Guid = source.Guid;
                destination.OriginalNumber = source.OriginalNumber;
                destination.Title = source.Title;
                destination.Name = source.Name;

            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Each list overload hands the sequence, context, this instance and the optional
        /// destination list to MapperUtilities.MapListAsync; the element types of the overload
        /// decide which item mapping applies.
        /// </summary>
        public Task<List<TafsilNumberBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilNumberBusiness> source, List<TafsilNumberBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<WebTafsilNumbers>> MapListAsync(string contextGuid, IEnumerable<TafsilNumberBusiness> source, List<WebTafsilNumbers> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<TafsilNumberBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTafsilNumbers> source, List<TafsilNumberBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<WebTafsilNumberReport>> MapListAsync(string contextGuid, IEnumerable<TafsilNumberReportBusiness> source, List<WebTafsilNumberReport> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<TafsilNumberReportBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTafsilNumberReport> source, List<TafsilNumberReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Shared instance created once when the type is initialized; the class holds no fields, so
        /// callers can use it without making their own.
        /// </summary>
        public static TafsilNumberMapper Instance { get; private set; } = new TafsilNumberMapper();

    }
    #endregion
}
