/*
 * Copies SandoghChequeBusiness data to and from WebSandoghCheque, and between two
 * SandoghChequeBusiness objects, through three MapAsync overloads that share one pattern. A null
 * source returns null; otherwise a caller-supplied destination is filled in place or a new one is
 * created, and the same ten fields are assigned. Business destinations are constructed with
 * contextGuid and then have ContextGuid set again, so reused objects follow the caller's context.
 * Any exception is logged through WebErrorLog, and the destination, possibly only partly filled,
 * is returned instead. The MapListAsync overloads apply the same directions to sequences through
 * MapperUtilities.MapListAsync.
 */
using EntityCache.Business.Accounting.Cheque.Receptioncheque;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Cheque.Receptioncheque
{
  public  class SandooghChequeMapper: IItemAsyncMapper<SandoghChequeBusiness, WebSandoghCheque>, IItemAsyncMapper<SandoghChequeBusiness, SandoghChequeBusiness>, IItemAsyncMapper<WebSandoghCheque, SandoghChequeBusiness>

  {
     
       /// <summary>
       /// Shared singleton; the class has no fields of its own, so one instance can serve every
       /// caller.
       /// </summary>
       public static SandooghChequeMapper Instance { get; private set; } = new SandooghChequeMapper();

       /// <summary>
       /// Business-to-web direction; no context is written to the web object, so the reverse
       /// overload takes context only from its contextGuid argument.
       /// </summary>
       public  async Task<WebSandoghCheque> MapAsync(string contextGuid,SandoghChequeBusiness source, WebSandoghCheque destination = null, string tranName = "", System.Threading.CancellationToken token = default)
        {

            try
            {
                // Example: a null source with an existing destination d returns null, and d keeps
                // its previous values because only the local variable is reset.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                // With a supplied destination, every copied field is overwritten, while any field
                // outside this list keeps its earlier value.
                if (destination == null)
                {
                    destination = new WebSandoghCheque();
                }
                destination.GuidCheque = source.GuidCheque;
                destination.Id2 = source.Id2;
                destination.GuidSandogh = source.GuidSandogh;
                destination.DateM = source.DateM;
                destination.UserGuid = source.UserGuid;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateSabt = source.DateSabt;
            }
            catch (Exception ex)
            {
                // After logging, control falls through to the return below, so no exception
                // reaches the caller.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }

       /// <summary>
       /// Business-to-business overload: copies one business object into a fresh or existing one.
       /// </summary>
       public  async Task<SandoghChequeBusiness> MapAsync(string contextGuid, SandoghChequeBusiness source, SandoghChequeBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                    destination = new SandoghChequeBusiness(contextGuid);
                }

                // Assigned after construction as well, because a reused destination may carry
                // another context; for a new object it repeats the constructor argument.
                destination.ContextGuid = contextGuid;
                destination.GuidCheque = source.GuidCheque;
                destination.Id2 = source.Id2;
                destination.GuidSandogh = source.GuidSandogh;
                destination.DateM = source.DateM;
                destination.UserGuid = source.UserGuid;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateSabt = source.DateSabt;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }

       /// <summary>
       /// Web-to-business overload; the result's context comes only from contextGuid, never from
       /// the source.
       /// </summary>
       public  async Task<SandoghChequeBusiness> MapAsync(string contextGuid, WebSandoghCheque source, SandoghChequeBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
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
                    destination = new SandoghChequeBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.GuidCheque = source.GuidCheque;
                destination.Id2 = source.Id2;
                destination.GuidSandogh = source.GuidSandogh;
                destination.DateM = source.DateM;
                destination.UserGuid = source.UserGuid;
                destination.SanadNO = source.SanadNO;
                destination.SanadSt = source.SanadSt;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.DateSabt = source.DateSabt;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }
       

        /// <summary>
        /// List counterparts of the three item overloads, chosen by source and destination element
        /// types.
        /// </summary>
        public Task<List<WebSandoghCheque>> MapListAsync(string contextGuid, IEnumerable<SandoghChequeBusiness> source,
            List<WebSandoghCheque> destination = null, string tranName = "", System.Threading.CancellationToken token = default) => MapperUtilities.MapListAsync(source,contextGuid,this,destination,tranName);
        public Task<List<SandoghChequeBusiness>> MapListAsync(string contextGuid, IEnumerable<SandoghChequeBusiness> source,
            List<SandoghChequeBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        public Task<List<SandoghChequeBusiness>> MapListAsync(string contextGuid, IEnumerable<WebSandoghCheque> source,
            List<SandoghChequeBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default) => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    }
}
