/*
 * Drives one or more GSM modems through the ActiveX SMS control wrapped by GsmSmsBan. It sends SMS
 * from a loaded list or from the database outbox, reads incoming SMS, runs AT and USSD commands
 * and sets call diverts, storing the results through PayamakDAL. Each loop selects a device, runs
 * CheckGsmAsync, then InitModemAndSimcardAsync, which reads the state CheckGsmAsync left and fills
 * _SimNumber, _Opname and _Creadit for the send, save and divert code. Sending, reading, AT
 * commands and diverts share TokenSourceSendSms, so starting one cancels another. Sending on a SIM
 * stops at the daily count in NumSendCountPerSim or when credit falls below 2000.
 */
using AxMS_SMS;
using PacketParser;
using PayamakDAL.Business;
using Serilog;
using Sms_Ban.Business;
using Sms_Ban.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Sms_Ban.UI
{
    public partial class FrmManualSendAndReceiveSms : Form
    {
        #region-----------fields--------------

        #region-----------for deviceSerial--------------
        /// <summary>
        /// Wraps the ActiveX control and the status panel. It is created in the Load handler, so
        /// every device call below depends on Load having run first.
        /// </summary>
        GsmSmsBan sms;
        #endregion

        #region------------for GsmSmsBan---------------

        /// <summary>
        /// Shared by the bulk send, outbox send, SMS read, AT command and divert handlers. Each one
        /// cancels the current source before making its own, so only one of them runs at a time,
        /// and a second click on a running loop's button cancels that loop.
        /// </summary>
        CancellationTokenSource TokenSourceSendSms;


        CancellationTokenSource TokenSourceGsmEvent;

        #endregion

        #region------------for simcard---------------

        /// <summary>
        /// Kept apart from the send source, so reading SIM info does not cancel a running send or
        /// read loop.
        /// </summary>
        CancellationTokenSource TokenSourceGetSimInfo;
        /// <summary>
        /// SIM state of the selected device. ResetSimFieldsAsync clears these values and
        /// InitSimCardAsync fills them. The send loops, the account save and the divert handlers
        /// read them, so they always describe whichever device was initialised last.
        /// </summary>
        OperatorEnum _Opname ;
        string _SimNumber ;
        decimal _Creadit ;
        #endregion
        /// <summary>
        /// Device number last passed to SMS_Select_Device; it stays 0 until SetDeviceNumber first
        /// succeeds.
        /// </summary>
        int _DeviceId = 0;

        ModemStatusEnum _modemStatus = ModemStatusEnum.NotStarted;

        /// <summary>
        /// Backing fields for the counters below. Writes go through the properties so that the
        /// matching labels are updated as well.
        /// </summary>
        int _sentSmsCount;

        int _smsCountForSend;

        int _countSmsByThisSenderWereSentToday_Now;

        int _countSmsByThisSenderWereSentToday_Before;
        #endregion--------fields--------------

        #region--------constructor-----------
        public FrmManualSendAndReceiveSms()
        {
            InitializeComponent();


        }
        #endregion 



        #region--------properties-----------

        /// <summary>
        /// Set by CheckGsmAsync. It is true only when the device passed the connection test and
        /// returned a non-empty SMS center.
        /// </summary>
        public bool GsmIsOn { get; private set; } = false;
        /// <summary>
        /// Result of the last GSM_Test_Connect call. InitModemAndSimcardAsync reads this value
        /// instead of testing the device again.
        /// </summary>
        public bool IsConnect { get; private set; } = false;
        /// <summary>
        /// Last SMS center read from the device. An empty value makes CheckGsmAsync treat the GSM
        /// as off and makes InitModemAndSimcardAsync report SimNotExist.
        /// </summary>
        public string SmsCenter { get; private set; }
        public ModemStatusEnum ModemStatus
        {
            get => _modemStatus;
            // The value is stored first, so the getter is current even when no label update
            // follows.
            private set
            {
                _modemStatus = value;
                // Blocks the calling thread, polling once a second, until the window handle
                // exists, because BeginInvoke needs a handle. If the form is disposed while
                // waiting, the loop ends and the label update is skipped.
                while (!this.IsDisposed && !this.IsHandleCreated)
                {
                    Task.Delay(1000).Wait();
                }
                if (this.IsDisposed)
                {
                    return;
                }

                // BeginInvoke queues the label write on the UI thread without waiting for it, so
                // this setter can be called from any thread.
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    TbxStatus.Text = value.ToString();
                }));

            }
        }
        public bool ModemIsReady { get; private set; } = false;
        /// <summary>
        /// Replaced by the list that FrmGetMessageList returns. It is null until that dialog has
        /// been used, and the bulk send handler checks for that before starting.
        /// </summary>
        public List<ClsMessages> MessageList { get; private set; }
        /// <summary>
        /// Incremented once for each successful outbox send and shown in LblSendMessagesFromOutBox.
        /// </summary>
        public int SentSmsCount
        {
            get => _sentSmsCount; private set
            {
                _sentSmsCount = value;

                // Same handle wait as ModemStatus, but polling every 100 ms; the wait blocks the
                // calling thread.
                while (!this.IsHandleCreated && !this.IsDisposed)
                {
                    Task.Delay(100).Wait();
                }
                if (this.IsDisposed)
                {
                    return;
                }

                this.BeginInvoke(new MethodInvoker(() =>
                {
                    LblSendMessagesFromOutBox.Text = value.ToString();
                }));


            }
        }
        /// <summary>
        /// Number of unsent outbox rows found in the last reload, shown in
        /// LblsmsOutBoxCountForSend. It is set to 0 when the outbox has none left.
        /// </summary>
        public int SmsCountForSend
        {
            get => _smsCountForSend; private set
            {
                _smsCountForSend = value;

                while (!this.IsHandleCreated && !this.IsDisposed)
                {
                    Task.Delay(100).Wait();
                }
                if (this.IsDisposed)
                {
                    return;
                }

                this.BeginInvoke(new MethodInvoker(() =>
                {
                    LblsmsOutBoxCountForSend.Text = value.ToString();
                }));

            }
        }

        /// <summary>
        /// How many outbox rows this SIM had already sent today when the current outbox pass began.
        /// This number is subtracted from the per-SIM limit.
        /// </summary>
        public int CountSmsByThisSenderWereSentToday_Before
        {
            get => _countSmsByThisSenderWereSentToday_Before; private set
            {
                _countSmsByThisSenderWereSentToday_Before = value;

                while (!this.IsHandleCreated && !this.IsDisposed)
                {
                    Task.Delay(100).Wait();
                }
                if (this.IsDisposed)
                {
                    return;
                }

                this.BeginInvoke(new MethodInvoker(() =>
                {
                    LblCountSmsWereSentByThisSimTodayBefore.Text = value.ToString();
                }));

            }
        }

        /// <summary>
        /// Rows sent by this SIM in the current outbox pass only; it is reset to 0 at the start of
        /// each pass.
        /// </summary>
        public int CountSmsByThisSenderWereSentToday_Now
        {
            get => _countSmsByThisSenderWereSentToday_Now; private set
            {
                _countSmsByThisSenderWereSentToday_Now = value;

                while (!this.IsHandleCreated && !this.IsDisposed)
                {
                    Task.Delay(100).Wait();
                }
                if (this.IsDisposed)
                {
                    return;
                }

                this.BeginInvoke(new MethodInvoker(() =>
                {
                    LblCountSmsWereSentByThisSimTodayNow.Text = value.ToString();
                }));

            }
        }

        /// <summary>
        /// Unsent outbox rows from the last reload in BtnSendSmsFromOutbox_Click.
        /// StartSendSmsFromOutBoxAsync picks its rows from this list.
        /// </summary>
        public List<SmsOutBox> SmsOutBoxList { get; private set; } = new List<SmsOutBox>();
        #endregion

        #region-----------events--------------
        /// <summary>
        /// Builds the device wrapper from the ActiveX control and the status panel and hooks its
        /// activation events. A failure here is only logged, so the form still opens.
        /// </summary>
        private void FrmManualSendAndReceiveSms_Load(object sender, EventArgs e)
        {
            try
            {
                sms = new GsmSmsBan(axMS_SMS_BAN1, ucGsmStatus1);
                sms._SMS_BAN.OnGSMEvent += MsSmsBan_OnGSMEvent;
                sms._SMS_BAN.OnActivate += MsSmsBan_OnActivate;
                sms._SMS_BAN.OnDeactivate += MsSmsBan_OnDeactivate;

                // The status panel looks for its sound files in the application folder.
                ucGsmStatus1.SoundFileDirectory = AppDomain.CurrentDomain.BaseDirectory;

                TokenSourceSendSms = new CancellationTokenSource();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        private void MsSmsBan_OnGSMEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns true only if the connection test passes and the device reports a non-empty SMS
        /// center, setting IsConnect, SmsCenter and GsmIsOn along the way for
        /// InitModemAndSimcardAsync. On either failure it calls ResetGsmAsync but still returns
        /// false, even if the reset turned the GSM on, so callers move to the next device and come
        /// back to this one on a later round. Exceptions are shown in a message box and also return
        /// false.
        /// </summary>
        private async Task<bool> CheckGsmAsync(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                {
                    return false;
                }
                IsConnect = sms._SMS_BAN.GSM_Test_Connect();
                if (!IsConnect)
                {
                    ucGsmStatus1.WriteMessageAsync("gsm was not connect");
                    GsmIsOn = false;
                    // The reset result is ignored here; this device is reported as not ready
                    // either way.
                    await ResetGsmAsync(token);
                    return false;
                }
                if (token.IsCancellationRequested)
                {
                    return false;
                }
                SmsCenter = sms._SMS_BAN.R_SMS_Center();
                if (string.IsNullOrEmpty(SmsCenter))
                {
                    ucGsmStatus1.WriteMessageAsync("device is connect but gsm is off");
                    GsmIsOn = false;
                    if (token.IsCancellationRequested)
                    {
                        return false;
                    }
                    await ResetGsmAsync(token);
                    return false;
                }
                ucGsmStatus1.WriteMessageAsync("R_SMS_Center is " + SmsCenter + " in MsSmsBan_OnGSMEvent");
                GsmIsOn = true;
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Tries GSM_ON up to three times and stops at the first success. A cancelled token ends
        /// the wait early, but the TaskCanceledException is swallowed, so callers see a normal
        /// return and must check the token themselves.
        /// </summary>
        private async Task ResetGsmAsync(CancellationToken token)
        {
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    if (sms._SMS_BAN.GSM_ON())
                    {
                        return;
                    }
                    // For example, if all three tries fail, it waits 10 s after each one, about 30
                    // s in total, before returning.
                    await Task.Delay(10000, token);
                }
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void MsSmsBan_OnDeactivate(object sender, EventArgs e)
        {
            ucGsmStatus1.WriteMessageAsync("MsSmsBan_OnDeactivate is called");
        }

        private void MsSmsBan_OnActivate(object sender, EventArgs e)
        {
            ucGsmStatus1.WriteMessageAsync("MsSmsBan_OnActivate is called");
        }

        /// <summary>
        /// Sends the in-memory MessageList, rotating through the devices until every message has a
        /// SentTime or the loop is cancelled. The same button starts and stops the loop: a click
        /// while it shows the cancel caption only cancels the running loop and restores the
        /// caption.
        /// </summary>
        private async void BtnBulkSend_Click(object sender, EventArgs e)
        {
            try
            {
                // Checked before cancelling, so clicking with an empty list leaves any running
                // send untouched.
                if (MessageList == null || !MessageList.Any())
                {
                    MessageBox.Show("لیست پیامها خالی است . ابتدا لیست پیامها رو لود کنید");
                    return;
                }
                // Cancels whatever is using the shared source, including a running bulk send. That
                // loop then ends through TaskCanceledException or its token checks, and its
                // finally block resets the button.
                TokenSourceSendSms?.Cancel();
                if (BtnBulkSend.Text == "Cancell sending sms")
                {
                    BtnBulkSend.Text = "Start send Sms";

                    return;
                }
                TokenSourceSendSms = new CancellationTokenSource();
                var token = TokenSourceSendSms.Token;

                // The timer refreshes the list and sent counters every 5 seconds while this loop
                // runs; the finally block switches it off.
                timer1.Enabled = true;
                // Devices are numbered from 1, and the number wraps back to 1 once it passes
                // GetDeviceCount. With 3 devices the order is D1, D2, D3, D1 and so on.
                short deviceNum = 1;
                while (!token.IsCancellationRequested)
                {
                    if (MessageList.Count == 0)
                    {
                        ucGsmStatus1.WriteMessageAsync($"Message list is empty.");
                        return;
                    }
                    // Any message with a null SentTime still needs sending; when none is left, the
                    // loop ends.
                    if (MessageList.FirstOrDefault(p => p.SentTime == null) == null)
                    {
                        ucGsmStatus1.WriteMessageAsync($"Not exist message for send. all of messages are sent.");
                        return;
                    }
                    // A 3 second pause between rounds. Cancellation during the pause throws
                    // TaskCanceledException, which is caught below.
                    await Task.Delay(3000, token);
                    ucGsmStatus1.WriteMessageAsync($"start...");
                    // Each round gets a fresh source: the previous round's token is cancelled and
                    // the loop carries on with the new one, which a later click cancels through
                    // TokenSourceSendSms.
                    TokenSourceSendSms?.Cancel();
                    TokenSourceSendSms = new CancellationTokenSource();
                    token = TokenSourceSendSms.Token;

                    var deviceCount = sms.GetDeviceCount();
                    if (deviceNum > deviceCount)
                    {
                        deviceNum = 1;
                    }

                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    SetDeviceNumber(deviceNum);
                    ucGsmStatus1.WriteMessageAsync($"device number D{deviceNum} is selected");

                    BtnBulkSend.Text = "Cancell sending sms";

                    if (token.IsCancellationRequested)
                    {
                        return;
                    }


                    // A device that fails the check or the SIM init is skipped rather than retried
                    // at once; the next round moves on to the next number.
                    if (!await CheckGsmAsync(token))
                    {
                        ucGsmStatus1.WriteMessageAsync($"can not turn on the device number D{deviceNum}");
                        deviceNum++;
                        continue;
                    }
                    ucGsmStatus1.WriteMessageAsync($"Gsm device D{deviceNum} is turn on now ");

                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    if (!await InitModemAndSimcardAsync(token))
                    {
                        ucGsmStatus1.WriteMessageAsync($"can not init modem and simcard on device D{deviceNum}");
                        deviceNum++;
                        continue;
                    }




                    if (token.IsCancellationRequested)
                    {
                        return;
                    }


                    ucGsmStatus1.WriteMessageAsync($"Start sending sms on device D{deviceNum}");

                    // Snapshot of the SIM values that InitModemAndSimcardAsync has just filled.
                    var sim = new SimInfo()
                    {
                        SimNumber = _SimNumber,
                        Credit = _Creadit,
                        SimOperator = _Opname
                    };
                    // Not awaited: sending starts without waiting for the account save, and an
                    // exception from the save is not caught by this handler's try block.
                    SaveToNetAccountAsync(sim);
                    // Sends up to this SIM's remaining daily count; the next round then moves on
                    // to the next device.
                    await StartSendSmsAsync(MessageList, token);
                    deviceNum++;






                }

                return;

            }
            catch (TaskCanceledException)
            {

                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return;
            }
            finally
            {
                // Runs on every exit path, including cancellation and the early returns, so the
                // button always gets its start caption back.
                BtnBulkSend.Text = "Start send Sms";
                timer1.Enabled = false;
            }

        }

        /// <summary>
        /// Sends unsent database outbox rows, rotating through the devices as the bulk send does,
        /// with the same start and cancel toggle on its button. Each round reloads the outbox, so
        /// it sees rows added or sent elsewhere in the meantime, and the loop ends once no unsent
        /// row is left.
        /// </summary>
        private async void BtnSendSmsFromOutbox_Click(object sender, EventArgs e)
        {
            try
            {
                TokenSourceSendSms?.Cancel();

                if (BtnSendSmsFromOutbox.Text == "Cancell sending sms")
                {
                    BtnSendSmsFromOutbox.Text = "Start send Sms";

                    return;
                }
                TokenSourceSendSms = new CancellationTokenSource();
                var token = TokenSourceSendSms.Token;
                short deviceNum = 1;
                while (!token.IsCancellationRequested)
                {
                    // Only rows from the last 5 days up to now are loaded; older unsent rows are
                    // not picked up.
                    var outBoxList = (await SmsOutBox.GetAllAsync(token, DateTime.Now.AddDays(-5), DateTime.Now)).value;
                    if (outBoxList == null || outBoxList.Count == 0)
                    {
                        ucGsmStatus1.WriteMessageAsync($"There is no sms in outbox for send");
                        return;
                    }
                    // A row counts as unsent while its SentBoxId is 0 or negative. A successful
                    // send stores the new SmsSent id there.
                    SmsOutBoxList = outBoxList.Where(p => p.SentBoxId <= 0).ToList();
                    if (SmsOutBoxList == null || SmsOutBoxList.Count() == 0)
                    {
                        ucGsmStatus1.WriteMessageAsync($"SmsOutBoxlist is empty.");
                        SmsCountForSend = 0;
                        return;
                    }

                    SmsCountForSend = SmsOutBoxList.Count();

                    await Task.Delay(1000, token);
                    ucGsmStatus1.WriteMessageAsync($"start...");
                    TokenSourceSendSms?.Cancel();
                    TokenSourceSendSms = new CancellationTokenSource();
                    token = TokenSourceSendSms.Token;

                    var deviceCount = sms.GetDeviceCount();
                    if (deviceNum > deviceCount)
                    {
                        deviceNum = 1;
                    }

                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    SetDeviceNumber(deviceNum);
                    ucGsmStatus1.WriteMessageAsync($"device number D{deviceNum} is selected");
                    BtnSendSmsFromOutbox.Text = "Cancell sending sms";

                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    if (!await CheckGsmAsync(token))
                    {
                        ucGsmStatus1.WriteMessageAsync($"can not turn on the device number D{deviceNum}");
                        deviceNum++;
                        continue;
                    }
                    ucGsmStatus1.WriteMessageAsync($"Gsm device D{deviceNum} is turn on now ");

                    if (token.IsCancellationRequested)
                    {
                        return;
                    }


                    if (!await InitModemAndSimcardAsync(token))
                    {
                        ucGsmStatus1.WriteMessageAsync($"can not init modem and simcard on device D{deviceNum}");
                        deviceNum++;
                        continue;
                    }


                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    var sim = new SimInfo()
                    {
                        SimNumber = _SimNumber,
                        Credit = _Creadit,
                        SimOperator = _Opname
                    };
                    ucGsmStatus1.WriteMessageAsync($"Start sending sms on device D{deviceNum}");

                    SaveToNetAccountAsync(sim);



                    // Works on SmsOutBoxList as it was loaded at the top of this round.
                    await StartSendSmsFromOutBoxAsync(token);

                    deviceNum++;


                }

                return;

            }
            catch (TaskCanceledException)
            {
                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return;
            }
            finally
            {
                BtnSendSmsFromOutbox.Text = "Start send Sms";
                timer1.Enabled = false;
            }
        }



        /// <summary>
        /// Records the SIM as a GSM sender account, with its number, its credit and the current
        /// time. The title is built from the operator name and the number: operator O and number N
        /// give "Gsm_O_N".
        /// </summary>
        private async Task SaveToNetAccountAsync(SimInfo sim)
        {
            try
            {

                var smsNetAccount = (new PayamakDAL.Business.SMSNet_Account
                {
                    GsmCrecit = sim.Credit,
                    GsmUpdate = DateTime.Now,
                    SenderNumber = sim.SimNumber,
                    Type = PacketParser.Entities.EnSmsSenderType.Gsm,
                    St = 1,
                    Title = "Gsm_" + sim.SimOperatorName + "_" + sim.SimNumber,
                    Description = "added by gsmProgram"
                });
                await smsNetAccount.SaveAsync();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Switches the ActiveX control to the given device, so every later control call in the
        /// loop goes to that modem. The number is recorded in _DeviceId only after the switch
        /// succeeds.
        /// </summary>
        private void SetDeviceNumber(short deviceNum)
        {
            try
            {
                sms._SMS_BAN.SMS_Select_Device(deviceNum);
                _DeviceId = deviceNum;

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sends messages from the list through the current SIM until its daily count is used up,
        /// its credit drops below 2000, or no sendable message is left. Today's outbox rows decide
        /// both how much of the count remains and which messages were already sent today. Each
        /// success writes an SmsSent row and an outbox row that points to it, then refreshes the
        /// credit. Errors are logged and end the pass quietly, so the caller moves on to the next
        /// device.
        /// </summary>
        public async Task StartSendSmsAsync(List<ClsMessages> messages, CancellationToken token)
        {

            try
            {


                if (messages == null || messages.Count == 0)
                {
                    return;
                }
                if (token.IsCancellationRequested)
                {
                    return;
                }
                // Rows from midnight today up to now. They stand for today's sent messages from
                // all SIMs.
                var sentSmsToday = (await SmsOutBox.GetAllAsync(token, DateTime.Now.Date, DateTime.Now)).value;
                int sentSmsByThisSim = 0;
                // Holds the messages that failed on this SIM, so the picker below passes over
                // them.
                var failedMessages = new HashSet<ClsMessages>();
                if (sentSmsToday != null && sentSmsToday.Count > 0)
                {
                    sentSmsByThisSim = sentSmsToday.Where(x => x.SenderNumber == _SimNumber).Count();
                }
                // The limit is read on every check, so changing the box while sending moves it.
                // For example, with 70 chosen and 65 rows already sent today by this SIM, i runs
                // from 0 to 4, giving five slots; with 70 or more sent, the loop does not run.
                // Every path that does i-- first marks the message, through SentTime or
                // failedMessages, so it is never picked again and the loop still ends.
                for (int i = 0; i < (NumSendCountPerSim.Value - sentSmsByThisSim); i++)
                {

                    // UpdateCreditAsync refreshes _Creadit after each send, so this check stops
                    // the pass once a send brings the credit under 2000.
                    if (_Creadit < 2000)
                    {
                        ucGsmStatus1.WriteMessageAsync($"credit of {_SimNumber} is less than 2000 rials", true);
                        break;
                    }

                    if (messages.Count == 0)
                    {
                        break;
                    }
                    // Picks the first message with no SentTime that has not failed in this pass,
                    // so list order decides the send order.
                    var mess = messages.FirstOrDefault(p => !p.SentTime.HasValue && !failedMessages.Contains(p));
                    if (mess == null)
                    {
                        break;
                    }
                    if (sentSmsToday != null)
                    {
                        // A row with the same number and text today means the message was already
                        // sent. It is marked sent from that row instead of being sent again.
                        var sentTodaySms = sentSmsToday.FirstOrDefault(p => p.Number == mess.Number && p.Message == mess.Message);
                        if (sentTodaySms != null)
                        {

                            mess.SentTime = sentTodaySms.DateM;
                            mess.SenderNumber = sentTodaySms.SenderNumber;
                            // Only a row from another SIM gives the slot back; a row from this SIM
                            // still uses up a slot of the count.
                            if (sentTodaySms?.SenderNumber != _SimNumber)
                                i--;
                            continue;

                        }
                    }




                    // A short pause before each send. Cancellation here throws, and the catch
                    // below logs it and ends the pass.
                    await Task.Delay(100, token);
                    var sim = new SimInfo
                    {
                        SimNumber = _SimNumber,
                        Credit = _Creadit,
                        SimOperator = _Opname
                    };
                    if (!sms.SendByDevice(sim, mess, token))
                    {
                        ucGsmStatus1.WriteMessageAsync("Sms not sent by " + _SimNumber + " to " + mess.Number, true);
                        // A failed send does not use up quota. The message is not tried again in
                        // this pass, so the other messages go on; a later pass may try it again.
                        failedMessages.Add(mess);
                        i--;
                        continue;
                    }
                    ucGsmStatus1.WriteMessageAsync("Sms sent by " + _SimNumber + " to " + mess.Number, true);
                    // The SmsSent id returned here becomes the outbox row's SentBoxId, linking the
                    // two rows. A value of 0 or less means the save failed, and it is stored
                    // anyway.
                    var smsSentId = SaveSmsInSentTable(mess.Message, mess.Number, mess.RefrenceNumber, DateTime.Now, DateTime.Now, _SimNumber);
                    await UpdateSmsOutBoxAsync(mess, smsSentId, token);
                    await UpdateCreditAsync(sim, token);


                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sends outbox rows through the current SIM, up to the per-SIM daily count minus what this
        /// SIM already sent today. Rows already assigned to this SIM go first; only when there are
        /// none does it take rows of any sender from the list. Each success stamps the row with
        /// this SIM, writes an SmsSent row, stores that row's id in the outbox row and refreshes
        /// the credit. Errors are logged and end the pass.
        /// </summary>
        public async Task StartSendSmsFromOutBoxAsync(CancellationToken token)
        {
            try
            {
                


                var outBoxRows = (await SmsOutBox.GetAllAsync(token, DateTime.Now.AddDays(-5), DateTime.Now)).value;
                // Today's sends by this SIM: rows from the last 5 days whose sender is this SIM,
                // whose SchadulingM falls on today's date, and that are linked to an SmsSent row.
                var sentSmsToday = outBoxRows == null
                    ? Enumerable.Empty<SmsOutBox>()
                    : outBoxRows.Where(x => x.SenderNumber == _SimNumber && x.SchadulingM.Date == DateTime.Now.Date && x.SentBoxId > 0);

                if (sentSmsToday.Any())
                {
                    CountSmsByThisSenderWereSentToday_Before = sentSmsToday.Count();
                }
                else
                {
                    CountSmsByThisSenderWereSentToday_Before = 0;
                }
                CountSmsByThisSenderWereSentToday_Now = 0;

                // For example, a limit of 70 with 68 sent before gives Take(2). With 70 or more
                // already sent, Take gets a count of zero or less and returns an empty list, so
                // the method returns below.
                var smsForSendByThisSender = SmsOutBoxList.Where(p => p.SenderNumber == _SimNumber)
                .Take((int)NumSendCountPerSim.Value - CountSmsByThisSenderWereSentToday_Before).ToList();
                if (smsForSendByThisSender == null || smsForSendByThisSender.Count() == 0)
                {
                    // Falls back to rows of any sender with the same remaining count. Such rows
                    // get this SIM as their sender after a successful send.
                    smsForSendByThisSender = SmsOutBoxList.Take((int)NumSendCountPerSim.Value - CountSmsByThisSenderWereSentToday_Before).ToList();
                }

                if (smsForSendByThisSender == null || smsForSendByThisSender.Count() == 0)
                {
                    return;
                }
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Rows sent in this pass. It keeps a row from being picked again even when its
                // SentBoxId stayed at 0 or below because a save failed.
                var sentRows = new HashSet<SmsOutBox>();
                // Runs once per selected row, not once per success, so failed attempts use up
                // iterations.
                for (int i = 0; i < smsForSendByThisSender.Count; i++)
                {
                    if (_Creadit < 2000)
                    {
                        ucGsmStatus1.WriteMessageAsync($"credit of {_SimNumber} is less than 2000 rials", true);
                        break;
                    }
                   
                    // A failed row is not added to sentRows, so the next iteration picks the same
                    // row again; the iteration count still limits the attempts.
                    var smsOutBox = smsForSendByThisSender.FirstOrDefault(p => p.SentBoxId <= 0 && !sentRows.Contains(p));
                    if (smsOutBox == null)
                    {
                        break;
                    }
                    await Task.Delay(100, token);
                    var sim = new SimInfo
                    {
                        SimNumber = _SimNumber,
                        Credit = _Creadit,
                        SimOperator = _Opname
                    };
                    if (!sms.SendByDevice(sim, smsOutBox, token))
                    {
                        ucGsmStatus1.WriteMessageAsync("Sms not sent by " + _SimNumber + " to " + smsOutBox.Number, true);
                        continue;
                    }
                    CountSmsByThisSenderWereSentToday_Now++;
                    sentRows.Add(smsOutBox);
                    // Stamped with this SIM before saving, because the SmsSent overload and the
                    // account lookup in UpdateSmsOutBoxAsync both read SenderNumber.
                    smsOutBox.SenderNumber = _SimNumber;
                    var smsSentId = SaveSmsInSentTable(smsOutBox, DateTime.Now, DateTime.Now);
                    await UpdateSmsOutBoxAsync(smsOutBox, smsSentId);
                    await UpdateCreditAsync(sim, token);
                    SentSmsCount++;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }























        /// <summary>
        /// Inserts one SmsSent row and returns the id from SaveNew. A value of 0 or less is
        /// reported on the status panel as a failed save but is still returned unchanged.
        /// </summary>
        private int SaveSmsInSentTable(string message, string number, string refrenceNumber, DateTime now1, DateTime now2, string simNumber)
        {
            int sentSmsId = 0;

            try
            {
                var sendSavedResult = (new PayamakDAL.Business.SmsSent(message, number, refrenceNumber, now1, now2, simNumber)).SaveNew();
                if (sendSavedResult <= 0)
                {

                    ucGsmStatus1.WriteMessageAsync("Can not save sms in smsSent table", true);

                }
                else
                {
                    ucGsmStatus1.WriteMessageAsync("Sms is saved in smsSent Table", true);

                }
                sentSmsId = sendSavedResult;
            }
            catch (Exception)
            {
                throw;
            }
            return sentSmsId;
        }
        /// <summary>
        /// Works like the overload above but takes the text, number, reference and sender from the
        /// outbox row. The reference is RefrencedId turned into text, and SenderNumber must already
        /// hold the sending SIM.
        /// </summary>
        private int SaveSmsInSentTable(SmsOutBox smsOutBox, DateTime now1, DateTime now2)
        {
            int sentSmsId = 0;

            try
            {
                var sendSavedResult = (new PayamakDAL.Business.SmsSent(smsOutBox.Message, smsOutBox.Number, smsOutBox.RefrencedId.ToString(), now1, now2, smsOutBox.SenderNumber)).SaveNew();
                if (sendSavedResult <= 0)
                {

                    ucGsmStatus1.WriteMessageAsync("Can not save sms in smsSent table", true);

                }
                else
                {
                    ucGsmStatus1.WriteMessageAsync("Sms is saved in smsSent Table", true);

                }
                sentSmsId = sendSavedResult;
            }
            catch (Exception)
            {
                throw;
            }
            return sentSmsId;
        }
        /// <summary>
        /// Asks the device for the current credit and stores it in _Creadit, which the credit
        /// checks in both send loops read. A cancelled token skips the request and keeps the old
        /// value.
        /// </summary>
        private async Task UpdateCreditAsync(SimInfo sim, CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }
                _Creadit = await sms.UpdateCreditAsync(sim, token);
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Writes the outbox row for a list message, and does nothing unless an SMSNet_Account
        /// exists for the message's sender number. With the default smsOutBoxId of 0 it builds a
        /// new row from the message; otherwise it takes the row with that ID from GetAllAsync. It
        /// then links the row to the account and to the SmsSent id and saves it.
        /// </summary>
        private async Task UpdateSmsOutBoxAsync(ClsMessages mess, int smsSentId, CancellationToken token, int smsOutBoxId = 0)
        {
            try
            {




                var outBox = new PayamakDAL.Business.SmsOutBox();

                var netAccount = await PayamakDAL.Business.SMSNet_Account.GetAsync(mess.SenderNumber);
                if (netAccount != null)
                {
                    if (smsOutBoxId <= 0)
                    {
                        outBox = new PayamakDAL.Business.SmsOutBox(mess.Message, mess.Number, mess.SenderNumber);

                    }
                    else
                    {
                        var smsOutBoxList = (await SmsOutBox.GetAllAsync(token, DateTime.Now.AddDays(10), DateTime.Now)).value;
                        if (smsOutBoxList != null)
                        {
                            outBox = smsOutBoxList.FirstOrDefault(p => p.ID == smsOutBoxId);
                        }
                    }


                    outBox.AccountId = netAccount.Id;
                    // RefrenceNumber must be numeric text. int.Parse throws on anything else, and
                    // the exception reaches the send loop, which logs it and ends the pass.
                    outBox.RefrencedId = int.Parse(mess.RefrenceNumber);
                    outBox.SentBoxId = smsSentId;
                    var saveResult = await outBox.SaveAsync();
                    if (saveResult)
                    {
                        ucGsmStatus1.WriteMessageAsync("sms is saved in smsoutBux table");
                    }
                    else
                    {
                        ucGsmStatus1.WriteMessageAsync("Can not save sms in smsoutBux table", true);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Links an existing outbox row to its SmsSent row and to the sender's account, changing
        /// the row in place. A null row, or a sender with no account, leaves the row unchanged and
        /// unsaved.
        /// </summary>
        private async Task UpdateSmsOutBoxAsync(SmsOutBox smsOutBox, int smsSentId)
        {
            try
            {


                if (smsOutBox == null)
                {
                    return;
                }



                var netAccount = await PayamakDAL.Business.SMSNet_Account.GetAsync(smsOutBox.SenderNumber);
                if (netAccount != null)
                {
                    smsOutBox.AccountId = netAccount.Id;
                    smsOutBox.SentBoxId = smsSentId;
                    var saveResult = await smsOutBox.SaveAsync();
                    if (saveResult)
                    {
                        ucGsmStatus1.WriteMessageAsync("sms is saved in smsoutBux table");
                    }
                    else
                    {
                        ucGsmStatus1.WriteMessageAsync("Can not save sms in smsoutBux table", true);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Turns the state left by CheckGsmAsync into a ModemStatus and then reads the SIM.
        /// CheckGsmAsync must run first on the same device, because this method does not test the
        /// device itself. The status is set to Ready before the SIM is read, so it stays Ready even
        /// when InitSimCardAsync fails and this method returns false.
        /// </summary>
        private async Task<bool> InitModemAndSimcardAsync(CancellationToken token)
        {
            try
            {

                if (!IsConnect)
                {
                    ModemStatus = ModemStatusEnum.ModemNotConnect;
                    return false;
                }
                if (string.IsNullOrEmpty(SmsCenter))
                {
                    ModemStatus = ModemStatusEnum.SimNotExist;
                    return false;
                }
                ModemStatus = ModemStatusEnum.Ready;
                if (await InitSimCardAsync(token))
                {
                    return true;

                }

            }
            catch (Exception ex)
            {
                // Exceptions are written to the status panel instead of the log, and the method
                // returns false.
                ucGsmStatus1.WriteMessageAsync(ex.Message, true);

            }
            return false;
        }

        /// <summary>
        /// Lists the serial numbers of USB disk drives through WMI. For each Win32_DiskDrive with a
        /// USB interface it opens the Win32_PhysicalMedia object tagged with the same DeviceID and
        /// writes its SerialNumber. A drive with a null serial makes ToString throw, which is
        /// logged and ends the listing. The button starts hidden.
        /// </summary>
        private async void BtnGetSerial_Click(object sender, EventArgs e)
        {
            try
            {
                await ucGsmStatus1.ResetAsync();
                ManagementObjectSearcher search = new
               ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive WHERE InterfaceType='USB'");
                foreach (ManagementObject mo in search.Get())
                {
                    ManagementObject disk = new ManagementObject("Win32_PhysicalMedia.Tag='"
                    + mo["DeviceID"]?.ToString() + "'");
                    await ucGsmStatus1.WriteMessageAsync(disk["SerialNumber"].ToString());
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Reads the inbox of each device in turn, with no end, until the same button is clicked
        /// again or another action on the shared source cancels it. Unlike the send loops, it keeps
        /// one token for the whole run and waits 5 seconds between devices.
        /// </summary>
        private async void BtnSmsRead_Click(object sender, EventArgs e)
        {
            try
            {

                // Shares the send source, so starting a read stops any running send, and starting
                // a send stops a read.
                TokenSourceSendSms?.Cancel();

                if (BtnSmsRead.Text == "Cancell reading sms")
                {
                    BtnSmsRead.Text = "Start read Sms";

                    return;
                }
                TokenSourceSendSms = new CancellationTokenSource();
                var token = TokenSourceSendSms.Token;
                short deviceNum = 1;
                BtnSmsRead.Text = "Cancell reading sms";
                while (!token.IsCancellationRequested)
                {

                    var deviceCount = sms.GetDeviceCount();
                    if (deviceNum > deviceCount)
                    {
                        deviceNum = 1;
                    }
                    SetDeviceNumber(deviceNum);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    if (!await CheckGsmAsync(token))
                    {
                        ucGsmStatus1.WriteMessageAsync($"can not turn on the device number D{deviceNum}");
                        deviceNum++;
                        continue;
                    }


                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    if (!await InitModemAndSimcardAsync(token))
                    {
                        ucGsmStatus1.WriteMessageAsync($"can not init modem and simcard on device D{deviceNum}");
                        deviceNum++;
                        continue;
                    }
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    ucGsmStatus1.WriteMessageAsync($"start read sms of {_SimNumber} on device D{deviceNum}");

                    await StartReadSmsAsync(_SimNumber, token);
                    await Task.Delay(5000, token);
                    deviceNum++;


                }


                return;
            }
            catch (TaskCanceledException)
            {

                return;
            }
            catch (Exception exh)
            {
                // Any other error shows a message box and ends the loop; the finally block still
                // restores the caption.
                MessageBox.Show(exh.Message);
                return;
            }
            finally
            {
                BtnSmsRead.Text = "Start read Sms";


            }
        }

        /// <summary>
        /// Reads all messages on the current SIM and joins their parts into whole texts before
        /// saving each one to the inbox table. Parts are joined while consecutive entries share
        /// S_Reference and Tel_Number; a change in either closes the current text. For example,
        /// entries (5, A, "Hel"), (5, A, "lo"), (6, B, "Hi") give "Hel lo" from A and "Hi" from B.
        /// Parts that are not next to each other are saved as separate texts.
        /// </summary>
        private async Task StartReadSmsAsync(string simNumber, CancellationToken token)
        {
            try
            {


                if (token.IsCancellationRequested)
                {
                    return;
                }
                // Reads with _SimNumber rather than the simNumber argument; the only caller passes
                // the same value.
                List<SmsDetails> messageList = sms.ReadAllSms(_SimNumber, token);
                if (token.IsCancellationRequested)
                {
                    return;
                }


                if (messageList == null || messageList.Count <= 0)
                {
                    ucGsmStatus1.WriteMessageAsync($"simcart number {simNumber} don't have any sms");
                    return;
                }


                string messageFullText = "";
                string referenceNumber = "";
                string telNumber = "";
                SmsDetails aMessageForInfo = new SmsDetails();
                foreach (var message in messageList)
                {

                    // aMessageForInfo still holds the previous entry at this point, so the text
                    // being closed is saved with the sender and time of its own last part.
                    if (message.S_Reference != referenceNumber || telNumber != message.Tel_Number)
                    {
                        //for first message in loop and start for new message from defrent tel_number,
                        //if Message FullText has been set , then print that and save in database 
                        if (messageFullText.Length > 0)
                        {
                            await SaveMessageIntoSmsInboxAsync(aMessageForInfo, messageFullText, _SimNumber);
                            ucGsmStatus1.WriteMessageAsync($"sms in {simNumber} from {telNumber} is :\r\n " + messageFullText);
                        }
                        referenceNumber = message.S_Reference;
                        messageFullText = message.SMS_Text;
                    }
                    else
                    {
                        messageFullText += " " + message.SMS_Text;
                    }
                    // Updated after the check, so the next entry is compared with this one.
                    telNumber = message.Tel_Number;
                    aMessageForInfo = message;


                }
                //for last sms
                if (messageFullText.Trim().Length > 0)
                {
                    await SaveMessageIntoSmsInboxAsync(aMessageForInfo, messageFullText, _SimNumber);
                    ucGsmStatus1.WriteMessageAsync($"last sms in {simNumber} from {telNumber} is :\r\n " + messageFullText);
                }
                return;
            }
            catch (TaskCanceledException)
            {
                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return;
            }
            finally
            {
                // Resets the caption only when cancelled; the calling loop's finally block does
                // the same when it ends.
                if (token.IsCancellationRequested)
                    BtnSmsRead.Text = "Start read Sms";


            }
        }

        /// <summary>
        /// Saves one whole text to the inbox table for the given SIM, with the sender number and a
        /// date parsed from the part's timestamp by Utilities.ParsToDateFromShOrMiDate. The row is
        /// linked to the SIM's SMSNet_Account when one exists, and any exception makes the method
        /// return false.
        /// </summary>
        private async Task<bool> SaveMessageIntoSmsInboxAsync(SmsDetails message, string messageFullText, string simNumber)
        {
            try
            {
                var smsInBox = new PayamakDAL.Business.SMSInBox(messageFullText, simNumber)
                { SenderNumber = message.Tel_Number, DateM = Utilities.ParsToDateFromShOrMiDate(message.Time_stamp) };
                var netAccount = await PayamakDAL.Business.SMSNet_Account.GetAsync(simNumber);
                if (netAccount != null) { smsInBox.NetAccountId = netAccount.Id; }
                return smsInBox.Save();

            }
            catch (Exception)
            {

                return false;
            }

        }





        /// <summary>
        /// Runs the AT command typed in the box on the current device and shows the reply below it.
        /// The command gets a fresh shared source that cancels itself after 60 seconds, and
        /// creating that source cancels any running send or read loop.
        /// </summary>
        private async void BtnAtCmd_Click(object sender, EventArgs e)
        {
            try
            {



                TokenSourceSendSms?.Cancel();
                TokenSourceSendSms = new CancellationTokenSource(60000);
                var token = TokenSourceSendSms.Token;
                TbxAtResultCmd.ResetText();

                // The check gets CancellationToken.None, so it cannot be cancelled and may take
                // the full reset time.
                if (!await CheckGsmAsync(default(CancellationToken)))
                {
                    ucGsmStatus1.WriteMessageAsync($"gsm is not ready");
                    return;
                }
                var str = await sms.AtCmdRunAsync(TbxATCmd.Text.Trim(), token);
                // An empty reply leaves the box as ResetText left it above.
                if (!string.IsNullOrEmpty(str))
                {
                    TbxAtResultCmd.Text = str;
                }
            }
            catch (Exception exh)
            {

                MessageBox.Show(exh.Message);
            }

        }

        /// <summary>
        /// Reads the SIM number, the operator and the credit from the current device, in that
        /// order, showing each step on the status panel; the credit query depends on the operator
        /// found. The fields are cleared first, so a failure partway leaves empty values rather
        /// than those of the previous device. Only an empty SIM number or cancellation between
        /// steps returns false; the operator and credit are stored whatever comes back.
        /// </summary>
        public async Task<bool> InitSimCardAsync(CancellationToken token)
        {
            try
            {

                await ResetSimFieldsAsync();

                if (token.IsCancellationRequested)
                {
                    return false;
                }

                await ucGsmStatus1.SetLableSimNumberAsync("Detecting Simcard ...");

                var simNumber = sms.GetSimNumber();
                if (string.IsNullOrEmpty(simNumber))
                {
                    await ucGsmStatus1.SetLableSimNumberAsync("SimCard not detected");
                    return false;
                }
                _SimNumber = simNumber;

                await ucGsmStatus1.SetLableSimNumberAsync("SimNumber: " + simNumber);



                if (token.IsCancellationRequested)
                {
                    return false;
                }

                await ucGsmStatus1.SetLableOperatorNameAsync("Detecting oparator ...");

                var opName = sms.GetOperatorName(token);
                _Opname = opName;
                await ucGsmStatus1.SetLableOperatorNameAsync($"Operator: {opName}");

                if (token.IsCancellationRequested)
                {
                    return false;
                }

                await ucGsmStatus1.SetLableCreaditAsync("Get credit amount ...");

                var creadit = await sms.GetCreditAsync(opName, token);
                _Creadit = creadit;
                await ucGsmStatus1.SetLableCreaditAsync($"creadit: {creadit}");

                return true;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return false;
        }

        /// <summary>
        /// Clears the SIM fields and labels and disables the divert buttons. Diverts therefore
        /// cannot run until BtnReadSimInfo_Click has read a SIM and enabled the buttons again, even
        /// after a send loop has initialised one.
        /// </summary>
        private async Task ResetSimFieldsAsync()
        {
            try
            {
                _Opname = OperatorEnum.UnKnown;
                _SimNumber = "";
                _Creadit = 0;
                await EnableDivertBtnsAsync(false);
                await ucGsmStatus1.SetLableSimNumberAsync("");
                await ucGsmStatus1.SetLableOperatorNameAsync("");
                await ucGsmStatus1.SetLableCreaditAsync("");
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Waits for the window handle asynchronously, unlike the property setters, which block,
        /// then sets both divert buttons on the UI thread.
        /// </summary>
        private async Task EnableDivertBtnsAsync(bool enableDivertBtns)
        {
            try
            {
                while (!this.IsHandleCreated && !this.IsDisposed)
                {
                    await Task.Delay(100);
                }
                if (this.IsDisposed)
                {
                    return;
                }
                this.BeginInvoke(new Action(() =>
                {
                    BtnDivert.Enabled = enableDivertBtns;
                    BtnCancelDivert.Enabled = enableDivertBtns;
                }));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Opens the list dialog modally with the current list. Once the dialog closes, its list
        /// becomes the new MessageList and its count is shown.
        /// </summary>
        private void BtnGetSmsMessages_Click(object sender, EventArgs e)
        {
            try
            {
                FrmGetMessageList frm = new FrmGetMessageList(MessageList);
                frm.ShowDialog();




                MessageList = frm.MessageList;
                LblListCount.Text = MessageList.Count.ToString();
                frm?.Dispose();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Keeps the per-SIM count between 1 and 70, the same range as the control's Minimum and
        /// Maximum.
        /// </summary>
        private void NumSendCountPerSim_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (NumSendCountPerSim.Value <= 0)
                {
                    NumSendCountPerSim.Value = 1;
                }
                else if (NumSendCountPerSim.Value > 70)
                {
                    NumSendCountPerSim.Value = 70;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs every 5 seconds while the bulk send is active, showing the list size and how many
        /// messages have a SentTime.
        /// </summary>
        private async void timer1_Tick(object sender, EventArgs e)
        {

            try
            {
                while (!this.IsHandleCreated && !this.IsDisposed)
                {
                    await Task.Delay(100);
                }
                if (this.IsDisposed)
                {
                    return;
                }
                this.BeginInvoke(new Action(() =>
                {
                    LblListCount.Text = MessageList.Count.ToString();
                    LblSentCount.Text = MessageList.Where(p => p.SentTime != null).Count().ToString();
                }));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Checks the currently selected device, reads its SIM, and enables the divert buttons only
        /// if both steps succeed. It uses its own token source and keeps its button disabled until
        /// it finishes, so clicks cannot overlap.
        /// </summary>
        private async void BtnReadSimInfo_Click(object sender, EventArgs e)
        {
            try
            {
                BtnReadSimInfo.Enabled = false;
                TokenSourceGetSimInfo?.Cancel();
                TokenSourceGetSimInfo = new CancellationTokenSource();
                var token = TokenSourceGetSimInfo.Token;

                var isconnect = await CheckGsmAsync(token);

                // The number is used only in messages. No device is selected here, so the check
                // runs on whatever device the control last selected.
                var deviceNum = sms._SMS_BAN.GSM_Get_Device_NO();
                if (!isconnect)
                {
                    ucGsmStatus1.WriteMessageAsync($"can not turn on the device number D{deviceNum}");
                    return;
                }
                ucGsmStatus1.WriteMessageAsync($"Gsm device D{deviceNum} is turn on now ");

                if (token.IsCancellationRequested)
                {
                    return;
                }
                if (!await InitModemAndSimcardAsync(token))
                {
                    ucGsmStatus1.WriteMessageAsync($"can not init modem and simcard on device D{deviceNum}");
                    return;
                }


                await EnableDivertBtnsAsync(true);
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                BtnReadSimInfo.Enabled = true;
            }
        }

        /// <summary>
        /// Sends a divert USSD code for the typed number to the current SIM. If the reply looks
        /// successful, it saves the divert target and the time in the SIM's account metadata.
        /// Success is judged only from the text RunUSSDAsync leaves in TbxAtResultCmd: an empty
        /// reply or one containing ERROR counts as failure.
        /// </summary>
        private async void BtnDivert_Click(object sender, EventArgs e)
        {
            try
            {
                TokenSourceSendSms?.Cancel();
                TokenSourceSendSms = new CancellationTokenSource(60000);
                var token = TokenSourceSendSms.Token;

                var divertNumber = TbxDivertNumber.Text.Trim();
                // Only digits and '+' pass. An empty box passes too, since Any on an empty string
                // is false.
                if (divertNumber.Any(c => !char.IsDigit(c) && c != '+'))
                {
                    ucGsmStatus1.WriteMessageAsync($"divert number {divertNumber} is not valid", true);
                    return;
                }

                // For number N the code is *21*N#, which RunUSSDAsync wraps into an AT+CUSD
                // command.
                await RunUSSDAsync("*21*" + divertNumber + "#", token);
                if (string.IsNullOrEmpty(TbxAtResultCmd.Text) || TbxAtResultCmd.Text.Contains("ERROR"))
                {
                    ucGsmStatus1.WriteMessageAsync($"divert to {divertNumber} was not done", true);
                    return;
                }

                // _SimNumber is the SIM read by the last initialisation, which is why the divert
                // buttons are enabled only after BtnReadSimInfo_Click.
                var acc = await PayamakDAL.Business.SMSNet_Account.GetAsync(_SimNumber);
                if (acc == null)
                {
                    ucGsmStatus1.WriteMessageAsync($"Not found netAccount for {_SimNumber} ");
                    return;
                }
                NetAccountMetaData metaData = new NetAccountMetaData();
                metaData.DevertTo = TbxDivertNumber.Text;
                metaData.DivertDate = DateTime.Now;
                // The metadata JSON is replaced as a whole, so other metadata values on the
                // account are not kept.
                acc.MetaData = metaData.ToStringJson();
                await acc.SaveAsync();
                ucGsmStatus1.WriteMessageAsync($"Save MetaData for netAccount {_SimNumber} done.");
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Wraps the code in the same AT+CUSD form as the default command text, runs it on the
        /// current device, and leaves the reply in TbxAtResultCmd, where the divert handlers read
        /// it. A failed GSM check or an exception leaves the box empty, and errors show a message
        /// box instead of reaching the caller.
        /// </summary>
        private async Task RunUSSDAsync(string UssdCode, CancellationToken token)
        {
            try
            {


                TbxAtResultCmd.ResetText();

                if (!await CheckGsmAsync(default(CancellationToken)))
                {
                    ucGsmStatus1.WriteMessageAsync($"gsm is not ready");
                    return;
                }
                var str = await sms.AtCmdRunAsync("AT + CUSD = 1,\"" + UssdCode + "\",15", token);
                if (!string.IsNullOrEmpty(str))
                {
                    TbxAtResultCmd.Text = str;
                }
            }
            catch (Exception exh)
            {

                MessageBox.Show(exh.Message);
            }

        }

        /// <summary>
        /// Sends #21# to undo a divert set with *21*...#. If the reply has no ERROR, it saves
        /// metadata with an empty divert target and the current time.
        /// </summary>
        private async void BtnCancelDivert_Click(object sender, EventArgs e)
        {
            try
            {
                TokenSourceSendSms?.Cancel();
                TokenSourceSendSms = new CancellationTokenSource(60000);
                var token = TokenSourceSendSms.Token;

                await RunUSSDAsync("#21#", token);
                if (string.IsNullOrEmpty(TbxAtResultCmd.Text) || TbxAtResultCmd.Text.Contains("ERROR"))
                {
                    ucGsmStatus1.WriteMessageAsync("cancel divert was not done", true);
                    return;
                }

                var acc = await PayamakDAL.Business.SMSNet_Account.GetAsync(_SimNumber);
                if (acc == null)
                {
                    ucGsmStatus1.WriteMessageAsync($"Not found netAccount for {_SimNumber} ");
                    return;
                }
                NetAccountMetaData metaData = new NetAccountMetaData();
                metaData.DevertTo = "";
                metaData.DivertDate = DateTime.Now;
                acc.MetaData = metaData.ToStringJson();
                await acc.SaveAsync();
                ucGsmStatus1.WriteMessageAsync($"Save MetaData for netAccount {_SimNumber} done.");
            }
            catch (Exception)
            {
                throw;
            }
        } 
        #endregion--------events-----------

       
    }
}
