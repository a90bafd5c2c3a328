using System;
using System.IO.Ports;
using System.Threading;
using System.Timers;
using Timer = System.Timers.Timer;
using PacketParser.PosToPc.Belrotor.Classes.EventArguments;

namespace PacketParser.PosToPc.Belrotor.Classes
{
	/// <summary>
	/// کلاسی برای انجام تراکنش های پایانه فروش
	/// </summary>
	internal class MagicBusiness
	{
		/// <summary>
		/// رخداد دریافت داده ها از پایانه فروش
		/// </summary>
		public event EventHandler<PCPOSEventArg> Data_Received;
		/// <summary>
		/// تایمری که برای کنترل زمان پاسخگوی فروشگاه و دستگاه پوز استفاده می کند
		/// </summary>
		private Timer aTimer;
		/// <summary>
		/// کامپورت پوز
		/// </summary>
		private SerialPort comport = new SerialPort();
		private string Curr_Amount;
		private string Curr_BillNo;
		private string Curr_MerchantNo;
		private string Curr_TerminalNo;
		// برای همگامسازی رخداد های ارسال خرید با متغیر نتیجه
		private bool Synch_DataRcv_Flag;
		private PCPOSEventArg SynchSendTransResult = new PCPOSEventArg();

		// کنترل تایم اوت
		private bool Synch_Timeout_Flag;

		/// <summary>
		/// رخداد تایم اوت و  ایجاد نتیجه در صورت عدم دریافت نتیجه از دستگاه پوز
		/// </summary>
		/// <param name="source">فرستنده پیام</param>
		/// <param name="e">باز گرداننده نتیجه تراکنش</param>
		private void OnTimedEvent(object source, ElapsedEventArgs e)
		{
			// The timer is disabled first so Elapsed cannot fire a second time and report a second
			// timeout result for the same purchase.
			aTimer.Enabled = false;

			PCPOSEventArg sendTransResult;

			// Builds the timeout result: PosRes "99", SwitchRes "01", zeroed switch fields, and
			// the terminal, merchant, bill and amount saved by SendTransSynch.
			sendTransResult = new PCPOSEventArg
			{
				PosRes = "99",
				SwitchRes = "01",
				TerminalNo = Curr_TerminalNo,
				MerchantNo = Curr_MerchantNo,
				BillNo = Curr_BillNo,
				SwitchDate = "00000000",
				SwitchTime = "000000",
				TraceNo = "000000",
				RefNo = "000000000000",
				CardNo = "0000000000000000",
				Amount = Curr_Amount
			};

			// This copy is what SendTransSynch hands back. It has to be in place before
			// Synch_Timeout_Flag is set, because the waiting loop reads it as soon as the flag
			// turns true.
			SynchSendTransResult = new PCPOSEventArg
			{
				TerminalNo = sendTransResult.TerminalNo,
				MerchantNo = sendTransResult.MerchantNo,
				BillNo = sendTransResult.BillNo,
				Amount = sendTransResult.Amount,
				SwitchDate = sendTransResult.SwitchDate,
				SwitchTime = sendTransResult.SwitchTime,
				PosRes = sendTransResult.PosRes,
				SwitchRes = sendTransResult.SwitchRes,
				TraceNo = sendTransResult.TraceNo,
				RefNo = sendTransResult.RefNo,
				CardNo = sendTransResult.CardNo,
				TransCode = sendTransResult.TransCode
			};

			Synch_Timeout_Flag = true;

			// The port is discarded and closed so the next purchase can reopen it. OpenPort
			// returns -81 if the port is still open.
			if (comport.IsOpen)
				try
				{
					comport.DiscardInBuffer();
					comport.DiscardOutBuffer();
					comport.Close();
				}
				catch (Exception ex)
				{
				}

			// Subscriber exceptions are swallowed so that a faulty handler cannot break the timer
			// thread.
			if (Data_Received != null)
				try
				{
					Data_Received.Invoke(this, sendTransResult);
				}
				catch (Exception ex)
				{
				}
		}


		/// <summary>
		/// باز کردن ارتباط با کامپورت دستگاه پوز
		/// </summary>
		/// <param name="ComPortName">نام پورت</param>
		/// <returns></returns>
		private int OpenPort(string ComPortName)
		{
			// Only an exactly empty name returns -82. The caller trims first, so a name made only
			// of spaces also lands here.
			if (ComPortName == "")
				return -82; //Invalid com port number.

			try
			{
				comport.BaudRate = 9600;
				comport.Parity = System.IO.Ports.Parity.None;
				comport.DataBits = 8;
				comport.StopBits = StopBits.One;

				// Setting PortName on an open port throws. That throw is caught below and reported
				// as -84.
				if (!comport.PortName.Equals(ComPortName, StringComparison.InvariantCultureIgnoreCase))
					comport.PortName = ComPortName;

				if (!comport.IsOpen)
				{
					comport.Open();
					return 0;
				}

				// -81 means the port was already open. The caller treats any nonzero code as a
				// failure and returns without sending.
				return -81; //Port already open.
			}
			catch (Exception ex)
			{
				return -84; //Invalid com port.
			}
		}


		/// <summary>
		/// فراخوانی دستگاه پوز و انجام تراکنش خرید(همگام)
		/// </summary>
		/// <param name="pReqId">شماره درخواست فروشگاه برای هر تراکنش(منحصر به فرد)</param>
		/// <param name="pComPortName">نام کامپورت</param>
		/// <param name="pTerminalNo">شماره پایانه فروشگاه</param>
		/// <param name="pMerchantNo">شماره فروشگاه</param>
		/// <param name="pBillNo">شماره فاکتور</param>
		/// <param name="pAmount">مبلغ فاکتور</param>
		/// <param name="pTransDate">تاریخ فاکتور</param>
		/// <param name="pTransTime">ساعت فاکتور</param>
		/// <param name="pTimeout">زمان پاسخگویی به فروشگاه در صورت عدم دریافت جواب</param>
		/// <param name="pSendTransResult">مقدار بازگشت از طرف پوز(بر حسب پارامتر های ارسالی)</param>
		/// <returns></returns>
		public int SendTransSynch(string pReqId, string pComPortName, string pTerminalNo, string pMerchantNo,
			string pBillNo, string pAmount, string pTransDate, string pTransTime,
			int pTimeout, ref PCPOSEventArg pSendTransResult)
		{
			Synch_DataRcv_Flag = false;
			Synch_Timeout_Flag = false;
			pSendTransResult = new PCPOSEventArg
			{
				RequestId = pReqId,
				TerminalNo = pTerminalNo,
				MerchantNo = pMerchantNo,
				BillNo = pBillNo,
				Amount = pAmount,
				SwitchDate = pTransDate,
				SwitchTime = pTransTime,
				PosRes = "",
				SwitchRes = "",
				TraceNo = "",
				RefNo = "",
				CardNo = "",
				TransCode = MagicConsts.PCPOS_TRANS_TRCOD //"01";
			};

			// The Curr_* fields are set after OpenPort, and both success and failure pass through
			// them. The timeout handler reads them to fill its result.
			var sendTransRes = OpenPort(pComPortName.Trim());
			Curr_TerminalNo = pTerminalNo;
			Curr_MerchantNo = pMerchantNo;
			Curr_BillNo = pBillNo;
			Curr_Amount = pAmount;

			// On failure the OpenPort code is returned as is (-81, -82 or -84), and the date and
			// time in the result come from the PC clock.
			if (sendTransRes != 0)
			{
				pSendTransResult = new PCPOSEventArg
				{
					RequestId = pReqId,
					TerminalNo = pTerminalNo,
					MerchantNo = pMerchantNo,
					BillNo = pBillNo,
					Amount = pAmount,
					SwitchDate = Utility.GetPersianPcDate(),
					SwitchTime = DateTime.Now.ToString("HH:mm:ss"),
					PosRes = string.Empty,
					SwitchRes = string.Empty,
					TraceNo = string.Empty,
					RefNo = string.Empty,
					CardNo = string.Empty,
					TransCode = string.Empty
				};
				return sendTransRes;
			}

			// The interval is in milliseconds and is passed as given, so pTimeout must be positive
			// or the Timer rejects it.
			aTimer = new Timer {Enabled = false, Interval = pTimeout};
			//----timeout is in millisecond---
			aTimer.Elapsed += OnTimedEvent;
			aTimer.Enabled = true;

			// Busy-waits with Thread.Sleep(0) until a result or the timer sets a flag. Nothing in
			// this method sets Synch_DataRcv_Flag, so only the timer ends the loop, and the
			// calling thread spins for the whole timeout.
			while (!(Synch_DataRcv_Flag || Synch_Timeout_Flag))
				Thread.Sleep(0);

			pSendTransResult = new PCPOSEventArg
			{
				RequestId = pReqId,
				TerminalNo = SynchSendTransResult.TerminalNo,
				MerchantNo = SynchSendTransResult.MerchantNo,
				BillNo = SynchSendTransResult.BillNo,
				Amount = SynchSendTransResult.Amount,
				SwitchDate = SynchSendTransResult.SwitchDate,
				SwitchTime = SynchSendTransResult.SwitchTime,
				PosRes = SynchSendTransResult.PosRes,
				SwitchRes = SynchSendTransResult.SwitchRes,
				TraceNo = SynchSendTransResult.TraceNo,
				RefNo = SynchSendTransResult.RefNo,
				CardNo = SynchSendTransResult.CardNo,
				TransCode = SynchSendTransResult.TransCode
			};

			// If PosRes is not empty it replaces the return code. A timeout gives 99, and a value
			// that is not numeric makes Convert throw.
			if (SynchSendTransResult.PosRes.Length > 0)
				sendTransRes = Convert.ToInt32(SynchSendTransResult.PosRes.Trim());

			return sendTransRes;
		}
	}
}
