/*
 * Copies data between PardakhtChequeSHA2reBusiness and WebPardakhtChequeShA2re in three
 * directions: business to web, business to business, and web to business. Each MapAsync overload
 * returns null for a null source, fills a caller-supplied destination in place or creates one, and
 * copies the same seven fields. Business targets are constructed with the given contextGuid and
 * bound to it; the web target carries no context. Exceptions are logged through WebErrorLog
 * instead of being thrown, and the destination is returned as far as it was filled. The
 * MapListAsync overloads hand sequences to MapperUtilities.MapListAsync, with this instance as the
 * item mapper.
 */
using EntityCache.Business.Accounting.Cheque.Pardakhtcheque;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Cheque.Pardakhtcheque
{
  public  class PardakhtChequeShA2re: IItemAsyncMapper<PardakhtChequeSHA2reBusiness, WebPardakhtChequeShA2re >, IItemAsyncMapper<PardakhtChequeSHA2reBusiness, PardakhtChequeSHA2reBusiness >, IItemAsyncMapper<WebPardakhtChequeShA2re , PardakhtChequeSHA2reBusiness >
    {
        /// <summary>
        /// One shared instance, created at type initialization, with a private setter; the class
        /// keeps no instance state, so callers can reuse it.
        /// </summary>
        public static PardakhtChequeShA2re Instance { get; private set; } = new PardakhtChequeShA2re();

        public async Task<WebPardakhtChequeShA2re> MapAsync(string contextGuid, PardakhtChequeSHA2reBusiness source, WebPardakhtChequeShA2re  destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                // A null source yields null even when a destination was passed; that object is
                // left untouched, and only the local reference is cleared.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // When an existing destination is passed, it is updated in place, so the caller's
                // object and the returned one are the same.
                if (destination == null)
                {
                    destination = new WebPardakhtChequeShA2re();
                }
                destination.Guid = source.Guid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.UserGuid = source.UserGuid;
                destination.Modified = source.Modified;
                destination.PardakhtDate = source.PardakhtDate;
                destination.Is_Enteghali = source.Is_Enteghali;

            }
            catch (Exception ex)
            {
                // Swallowed after logging: the method still returns destination, holding whichever
                // fields were copied before the failure.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }
        /// <summary>
        /// Business-to-business copy of the same seven fields, either into a new object or onto an
        /// existing one under contextGuid.
        /// </summary>
        public async Task<PardakhtChequeSHA2reBusiness> MapAsync(string contextGuid, PardakhtChequeSHA2reBusiness source, PardakhtChequeSHA2reBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new PardakhtChequeSHA2reBusiness(contextGuid) ;
                }

                // Needed when the caller supplied the destination: its constructor ran with
                // whatever context it was created under, so this rebinds it to contextGuid.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.UserGuid = source.UserGuid;
                destination.Modified = source.Modified;
                destination.PardakhtDate = source.PardakhtDate;
                destination.Is_Enteghali = source.Is_Enteghali;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }
        /// <summary>
        /// Web-to-business direction, the reverse of the first overload, adding the context binding
        /// that the web type does not get.
        /// </summary>
        public async Task<PardakhtChequeSHA2reBusiness> MapAsync(string contextGuid, WebPardakhtChequeShA2re  source, PardakhtChequeSHA2reBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new PardakhtChequeSHA2reBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.UserGuid = source.UserGuid;
                destination.Modified = source.Modified;
                destination.PardakhtDate = source.PardakhtDate;
                destination.Is_Enteghali = source.Is_Enteghali;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }

        /// <summary>
        /// One list overload per item direction above, matched by source and destination element
        /// types.
        /// </summary>
        public Task<List<WebPardakhtChequeShA2re >> MapListAsync(string contextGuid, IEnumerable<PardakhtChequeSHA2reBusiness> source,
            List<WebPardakhtChequeShA2re > destination = null, string tranName = "", System.Threading.CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        public Task<List<PardakhtChequeSHA2reBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtChequeSHA2reBusiness> source,
            List<PardakhtChequeSHA2reBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        public Task<List<PardakhtChequeSHA2reBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPardakhtChequeShA2re > source,
            List<PardakhtChequeSHA2reBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    }
}
