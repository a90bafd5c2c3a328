/*
 * Static hub that lets other code raise inbox, delivery and outbox-insert notifications to
 * subscribers, and that formats message counts for display. Creating an instance starts the GSM
 * engine on a thread-pool task without waiting for it. Every member catches its exceptions and
 * logs them through Serilog, so callers never see an exception, only a missing event or an empty
 * string.
 */
using System;
using System.Windows.Forms;
using Serilog;
using System.Threading.Tasks;
using System.Threading;
using ClientHub.AccountingHubs;
using PayamakDAL.Business;


namespace PayamakUi.Classes
{
	public class CLSMain
	{
		public delegate void NewMessageEventHandler(object o, SMSInBox e);

		public delegate void NewDeliveryEventHandler(object o, SMSDelivery e);


		public static event NewMessageEventHandler NewMessage;

		public static event NewDeliveryEventHandler NewDelivery;

		public static event OutBox_InsertEventHandler OutBox_Insert;

		public delegate void OutBox_InsertEventHandler();
		public CLSMain()
		{
			try
			{
				// The task is not awaited, so the constructor returns at once while the engine
				// keeps running in the background.
				Task.Run(new Action(Process.StartGSMEngine));
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public static void NewMessage_(object o, SMSInBox e)
		{
			try
			{
				// If one subscriber throws, the subscribers after it in the list are not called
				// for this message.
				NewMessage?.Invoke(o, e);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public static void NewDelivery_(object o, SMSDelivery e)
		{
			try
			{
				NewDelivery?.Invoke(o, e);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}

		public static async Task<string> InboxCountAsync(CancellationToken token = default(CancellationToken))
		{
			try
			{
				return await SMSInBox.CountAsync(token);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return "";
			}
		}

		public static async Task<string> OutBoxCountAsync(string contextGuid,
            CancellationToken token = default(CancellationToken))
		{
			try
			{
				var retInfo = await PayamakClientHubInstances.GetInstance(contextGuid).SmsOutBox.CountAsync(token);
				// Wrapped for display, so a count of 5 becomes "(5)"; InboxCountAsync returns its
				// count without parentheses.
				return "(" + retInfo + ")";
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return "";
			}
		}

		public static async Task<string> SentBoxCountAsync(string contextGuid,
            CancellationToken token = default(CancellationToken))
		{
			try
			{
				var retInfo = await PayamakClientHubInstances.GetInstance(contextGuid).SmsSent.CountAsync(token);
				return "(" + retInfo.value + ")";
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				return "";
			}
		}

		public static void OutBox_Insert_()
		{
			try
			{
				OutBox_Insert?.Invoke();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
	}
}
