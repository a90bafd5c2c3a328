/*
 * Turns five Asterisk call events raised by an IssabelClient into saves of a call-log detail
 * record. The constructor subscribes all five handlers to the client. Each handler ignores its
 * event argument, builds a new CallingLogDetailBusiness for the client's ContextGuid and awaits
 * SaveAsync, logging any exception. Dispose removes the same five subscriptions and then clears
 * the client reference.
 */
using PacketParser.Entities;
using PacketParser.Entities.CRM.CallCenter.Asterisk;
using PacketParser.Entities.DataFeature;
using PacketParser.EventArgs;
using PacketParser.EventArgs.RequestEventArgs;
using PacketParser.LibAssistance.Command;
using PacketParser.Repository;
using Serilog;
using System;

namespace EntityCache.WebService.Repository
{
    public class CallingLogDetailWebServiceRepository : IDisposable
    {
        protected ClsCache Cache;
        /// <summary>
        /// Set in the constructor and cleared in Dispose only after the handlers are detached;
        /// every handler reads ContextGuid from it.
        /// </summary>
        ClientHub.IssabelClient _client;
        public CallingLogDetailWebServiceRepository(ClientHub.IssabelClient client)
        {
            // The null check sits outside the try, so this exception reaches the caller instead of
            // being logged like the subscription failures below.
            if (client == null)
            {
                throw new ArgumentNullException(nameof(client));
            }
            try
            {
                _client = client;
                _client.OnAsteriskHangup += _client_OnAsteriskHangup;
                _client.OnAsteriskNewExten += _client_OnAsteriskNewExten;
                _client.OnAsteriskQueueCallerJoin += _client_OnAsteriskQueueCallerJoin;
                _client.OnAsteriskQueueCallerLeave += _client_OnAsteriskQueueCallerLeave;
                // Dispose removes each of these subscriptions by the same handler name, so
                // renaming a handler means changing both places.
                _client.OnAsteriskQueueCallerAbandon += _client_OnIssableEvent_QueueCallerAbandon;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Being async void, nothing can await this handler, so the try/catch is the only place a
        /// failed save is seen; it is logged and dropped.
        /// </summary>
        async void _client_OnIssableEvent_QueueCallerAbandon(AsteriskQueueCallerAbandonEventArgs e)
        {
            try
            {
                // Only the client's ContextGuid reaches the business object and nothing from e is
                // used, so each event kind triggers the same save.
                var calllog = new Business.Crm.Calling.CallingLogDetailBusiness(_client.ContextGuid);
                await calllog.SaveAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        async void _client_OnAsteriskQueueCallerLeave(AsteriskQueueCallerLeaveEventArgs e)
        {
            try
            {
                var calllog = new Business.Crm.Calling.CallingLogDetailBusiness(_client.ContextGuid);
                await calllog.SaveAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        async void _client_OnAsteriskQueueCallerJoin(AsteriskQueueCallerJoinEventArgs e)
        {
            try
            {
                var calllog = new Business.Crm.Calling.CallingLogDetailBusiness(_client.ContextGuid);
                await calllog.SaveAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        async void _client_OnAsteriskNewExten(AsteriskNewExtenEventArgs e)
        {
            try
            {
                var calllog = new Business.Crm.Calling.CallingLogDetailBusiness(_client.ContextGuid);
                await calllog.SaveAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        async void _client_OnAsteriskHangup(AsteriskHangupEventArgs e)
        {
            try
            {
                var calllog = new Business.Crm.Calling.CallingLogDetailBusiness(_client.ContextGuid);
                await calllog.SaveAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public void Dispose()
        {
            try
            {
                // Handlers must be removed while _client still holds the client, because the
                // removal goes through it.
                _client.OnAsteriskHangup -= _client_OnAsteriskHangup;
                _client.OnAsteriskNewExten -= _client_OnAsteriskNewExten;
                _client.OnAsteriskQueueCallerJoin -= _client_OnAsteriskQueueCallerJoin;
                _client.OnAsteriskQueueCallerLeave -= _client_OnAsteriskQueueCallerLeave;
                _client.OnAsteriskQueueCallerAbandon -= _client_OnIssableEvent_QueueCallerAbandon;
                // Clearing the reference after unsubscribing leaves any later handler call or
                // second Dispose with a null client, which the catch would log.
                _client = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
