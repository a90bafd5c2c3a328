/*
 * Records calling log details whenever the telephony client reports a call event. The constructor
 * attaches five handlers to an IssabelClient: hangup, new extension, queue join, queue leave and
 * queue abandon. Each handler builds a new CallingLogDetailBusiness bound to the client's
 * ContextGuid and awaits its SaveAsync with the same fixed arguments. Dispose detaches the same
 * five handlers and drops the client reference; until it runs, the client's events keep this
 * repository reachable.
 */
using EntityCache.Business.Crm.Calling;
using PacketParser.Entities.CRM.CallCenter.Asterisk;
using Serilog;
using System;
using System.Threading.Tasks;
using ClientHub;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Assistance;
using PacketParser.EventArgs;
using EntityCache.Mapping.BusinessMappers.Attendance;
using PacketParser.Entities.Sms;
using EntityCache.Business.Attendance;
using PacketParser;

namespace EntityCache.WebService.Repository
{
    public class CallingLogDetailWebServiceRepository : IDisposable
    {
        protected ClsCache Cache;
        /// <summary>
        /// Source of the call events and of the ContextGuid that every save is scoped to; set once
        /// in the constructor and cleared by Dispose.
        /// </summary>
        private IssabelClient _client;
        public CallingLogDetailWebServiceRepository(IssabelClient client)
        {
            // The null check sits outside the try, so a missing client reaches the caller as
            // ArgumentNullException instead of only being logged.
            if (client == null)
                throw new ArgumentNullException(nameof(client));

            // A failure while subscribing is only logged, leaving the object constructed with
            // whichever handlers were attached before the failure.
            try
            {
                 _client = client;
                _client.OnAsteriskHangup += _client_OnAsteriskHangup;
                _client.OnAsteriskNewExten += _client_OnAsteriskNewExten;
                _client.OnAsteriskQueueCallerJoin += _client_OnAsteriskQueueCallerJoin;
                _client.OnAsteriskQueueCallerLeave += _client_OnAsteriskQueueCallerLeave;
                _client.OnAsteriskQueueCallerAbandon += _client_OnAsteriskQueueCallerAbandon; ;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Each handler creates its own business object per event instead of sharing one, and
        /// catches save errors into the log, so the returned Task completes without faulting.
        /// </summary>
        private async Task _client_OnAsteriskQueueCallerAbandon(object arg1, AsteriskQueueCallerAbandonEventArgs arg2)
        {
            try
            {
                var _callingLogDetailBusiness = new CallingLogDetailBusiness(_client.ContextGuid); await _callingLogDetailBusiness.SaveAsync(EnSystem.WebService, default, "");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task _client_OnAsteriskQueueCallerLeave(object arg1, AsteriskQueueCallerLeaveEventArgs arg2)
        {
            try
            {
                var _callingLogDetailBusiness = new CallingLogDetailBusiness(_client.ContextGuid); await _callingLogDetailBusiness.SaveAsync(EnSystem.WebService, default, "");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task _client_OnAsteriskQueueCallerJoin(object arg1, AsteriskQueueCallerJoinEventArgs arg2)
        {
            try
            {
                var _callingLogDetailBusiness = new CallingLogDetailBusiness(_client.ContextGuid); await _callingLogDetailBusiness.SaveAsync(EnSystem.WebService, default, "");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private async Task _client_OnAsteriskNewExten(object arg1, AsteriskNewExtenEventArgs arg2)
        {
            try
            {
                var _callingLogDetailBusiness = new CallingLogDetailBusiness(_client.ContextGuid); await _callingLogDetailBusiness.SaveAsync(EnSystem.WebService, default, "");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Hangups go through the same save call as the queue and extension events.
        /// </summary>
        private async Task _client_OnAsteriskHangup(object arg1, AsteriskHangupEventArgs arg2)
        {
            try
            {
                var _callingLogDetailBusiness = new CallingLogDetailBusiness(_client.ContextGuid); await _callingLogDetailBusiness.SaveAsync(EnSystem.WebService, default, "");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Removes the exact handlers added in the constructor; -= only matches a delegate for the
        /// same method on this same instance.
        /// </summary>
        public void Dispose()
        {
            try
            {
                _client.OnAsteriskHangup -= _client_OnAsteriskHangup;
                _client.OnAsteriskNewExten -= _client_OnAsteriskNewExten;
                _client.OnAsteriskQueueCallerJoin -= _client_OnAsteriskQueueCallerJoin;
                _client.OnAsteriskQueueCallerLeave -= _client_OnAsteriskQueueCallerLeave;
                _client.OnAsteriskQueueCallerAbandon -= _client_OnAsteriskQueueCallerAbandon;; ;
                // The reference is dropped only after all five unsubscriptions, because each -=
                // still reads the client.
                _client = null;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
