/*
 * Sends an SMS request from a form in one of two ways, chosen by the send status. ImedSend looks
 * up the hub for this form's context, fetches the account and saves a new outbox entry carrying
 * the account's sender number. ShowSendForm opens a send dialog, prefilled with the text and
 * mobiles, on the UI thread. Every exception is logged and not rethrown to the caller.
 */
using ClientHub.AccountingHubs;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using PayamakUi.Classes.Entities;
using PayamakUi.Forms.FRMOprate;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace PayamakUi
{
	public class MessageSenderCacheBaseForm : FormExtention , IMessageSender
	{
		public MessageSenderCacheBaseForm( string contectGuid,bool isHandleKeyDown        = true) 
			: base(contectGuid, false, isHandleKeyDown)
		{
		}

		public async Task SendSmsAsync(PayamakSendStatus sendStatus, int account_Id, string message, string mobiles, CancellationToken token = default)
		{
			try
			{
				// Polls every 100 ms until the window handle exists, since BeginInvoke below needs
				// one. It returns silently if the form is disposed or the token is cancelled while
				// waiting.
				while (!IsHandleCreated)
				{
					await Task.Delay(100);
					if (
						IsDisposed
						||
						token.IsCancellationRequested
						)
					{
						return;
					}
				}

				switch (sendStatus)
				{
					case PayamakSendStatus.ImedSend:
					{
						var hubInstance = PayamakClientHubInstances.GetInstance(ContextGuid);
						if (hubInstance==null)
						{
							return;
						}
						var accountResult = await hubInstance.SmsNetAccount.GetByIdAsync(account_Id);
						var entity = accountResult?.value as BaseSmsNetAccount;
						if (entity==null)
						{
							// This is thrown only to reach the catch below, which logs it.
							throw new NullReferenceException("account");
						}
						var entityInsert = new SmsOutBox(message, mobiles, entity.SenderNumber, CountryPhoneCodeType.Iran, account_Id);
						await hubInstance.SmsOutBox.SaveAsync(entityInsert, token);
						break;
					}
					case PayamakSendStatus.ShowSendForm:
					{
						// The dialog is queued onto the UI thread and not awaited, so SendSmsAsync
						// returns before it opens. Dialog errors are logged inside the lambda
						// because the outer catch no longer applies by then.
						BeginInvoke(new Action(() =>
						{
							try
							{
								var tmp = new FRMSend(ContextGuid);
								tmp.Message = message;
								tmp.Mobiles = mobiles;
								tmp.TopMost = true;
								tmp.ShowDialog(this);
							}
							catch (Exception ex)
							{
								Serilog.Log.Error(ex, "");
							}
						}));
						break;
					}
					default:
						throw new ArgumentOutOfRangeException(nameof(sendStatus));
				}
			}
			catch (Exception e)
			{
				Serilog.Log.Error(e,"");
			}
			
		}
	}
}
