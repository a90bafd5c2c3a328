/*
 * Relays SMS events and counts between the data layer and the UI through static members. Inbox,
 * delivery and outbox-insert notifications are raised by calling NewMessage_, NewDelivery_ and
 * OutBox_Insert_, which forward to the handlers attached to the matching static events and log any
 * exception a handler throws. Creating an instance starts the GSM engine through
 * Process.StartGSMEngine. The count helpers read the inbox, outbox and sent totals, wrap the
 * outbox and sent counts in parentheses for display, and return an empty string when anything
 * fails.
 */
using PayamakDAL.Business;
using ClientHub.AccountingHubs;
using System;
using System.Linq;
using System.Threading.Tasks;
using PayamakSettings;

namespace PayamakUi.Classes
{
    public class CLSMain
    {
        public delegate void NewMessageEventHandler(object o, SMSInBox e);
        public static event NewMessageEventHandler NewMessage;

        public delegate void NewDeliveryEventHandler(object o, SMSDelivery e);
        public static event NewDeliveryEventHandler NewDelivery;

        public delegate void OutBox_InsertEventHandler();
        public static event OutBox_InsertEventHandler OutBox_Insert;

        /// <summary>
        /// Each construction restarts the engine, because StartGSMEngine kills any running engine
        /// process before it launches a new one; a failure is only logged.
        /// </summary>
        public CLSMain()
        {
            try
            {
                Process.StartGSMEngine();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public static void NewMessage_(object o, SMSInBox e)
        {
            try
            {
                // The call is skipped when no handler is attached. If a handler throws, the
                // handlers after it in the invocation list do not run, and the exception is logged
                // here.
                if (NewMessage != null)
                    NewMessage(o, e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public static void NewDelivery_(object o, SMSDelivery e)
        {
            try
            {
                if (NewDelivery != null)
                    NewDelivery(o, e);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }               
        }

        /// <summary>
        /// Returns the data layer's count string unchanged, unlike the outbox and sent helpers,
        /// which add parentheses.
        /// </summary>
        public static async Task<string> InboxCountAsync()
        {
            try
            {
                return await SMSInBox.CountAsync();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return "";
            }
        }

        public static async Task<string> OutBoxCountAsync(string contextGuid)
        {
            try
            {
                var instance = PayamakClientHubInstances.GetInstance(contextGuid);
                var count = await instance.SmsOutBox.CountAsync();
               // Uses the hub instance for this context; a count of 5 becomes "(5)".
               return "(" + count.ToString() + ")";
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return "";
            }
        }

        /// <summary>
        /// The token is passed to the sent-items count; if cancellation makes that call throw, the
        /// empty string is returned.
        /// </summary>
        public static string SentBoxCount(string contextGuid, System.Threading.CancellationToken token)
        {
            try
            {
                var instance = PayamakClientHubInstances.GetInstance(contextGuid);
                // CountAsync is waited on synchronously, so the call blocks until the count is ready.
                return  "(" + instance.SmsSent.CountAsync(token).GetAwaiter().GetResult().value.ToString() + ")";
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                return "";
            }
        }

        public static void OutBox_Insert_()
        {
            try
            {
                if (OutBox_Insert != null)
                    OutBox_Insert();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
