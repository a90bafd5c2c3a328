/*
 * Shows a log window of caller-ID modem events. The constructor subscribes handlers to the
 * context's WebModem events, and each handler turns every item in the event's ConnectionData into
 * one call to ShowMsgInList. ShowMsgInList waits for the window handle and posts a timestamped
 * line to ListBox1 on the UI thread. Load hides the window when the ShowUI registry value is
 * false, ends other processes with the same name and initializes the Dal singleton with the
 * context. Closing the window only minimizes it, a FormClosed event ends the process, and Dispose
 * is guarded by a flag that ShowMsgInList also checks through IsDisposed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Assistance;
using FormCustom.Cache;
using FormCustom.Forms;
using Modem.Dal;
using Modem.Settings;
using Modem.TCP;
using PacketParser.Entities;
using PacketParser.Entities.CRM;
using PacketParser.EventArgs;
using static PacketParser.ResourceManagement;
using Serilog;

namespace Modem
{
    public partial class FrmTest : CacheBaseForm
    {
        private bool _isDisposed;
        /// <summary>
        /// Holds the context passed in; its WebModem raises the events this form lists, and it is
        /// handed both to the Dal initialization and to the settings form.
        /// </summary>
        public WebContextHolder Context { get; private set; }
        private readonly List<bool> _testedLites = new List<bool>();
        public FrmTest(string contextGuid, WebContextHolder context) : base(contextGuid)
        {
            Context = context;
            InitializeComponent();
            this.FormClosed += FrmTest_FormClosed;
            // Without administrator rights the form shows a dialog, asks the application to exit
            // and returns before any modem event is subscribed.
            if (!IsRunAdministrator.IsAdministrator())
            {
                FrmRunAsAdmin frmRunAsAdmin = new FrmRunAsAdmin(contextGuid);
                frmRunAsAdmin.ShowDialog(this);
                Application.Exit();
                return;
            }


            // Each handler is removed before it is added, so this instance ends up subscribed
            // exactly once to each event even if that handler was already attached.
            context.WebModem.HookOnEvent -= HookOnEventArgumentOnHookOnEvent;
            context.WebModem.HookOnEvent += HookOnEventArgumentOnHookOnEvent;
            context.WebModem.HookOffEvent -= HookOffEventArgumentOnHookOffEvent;
            context.WebModem.HookOffEvent += HookOffEventArgumentOnHookOffEvent;
            context.WebModem.RingEvent -= RingEventArgumentOnRingEvent;
            context.WebModem.RingEvent += RingEventArgumentOnRingEvent;
            context.WebModem.DialedEvent -= DialedEventArgumenOnDialedEvent;
            context.WebModem.DialedEvent += DialedEventArgumenOnDialedEvent;
            context.WebModem.DeviceConnecEvent -= CallerIdInstance_DeviceConnecEvent;
            context.WebModem.DeviceConnecEvent += CallerIdInstance_DeviceConnecEvent;
            context.WebModem.DeviceDisconnectEvent -= CallerIdInstance_DeviceDisconnectEvent;
            context.WebModem.DeviceDisconnectEvent += CallerIdInstance_DeviceDisconnectEvent;
            context.WebModem.NumberEvent -= NumberEventArgumentOnNumberEvent;
            context.WebModem.NumberEvent += NumberEventArgumentOnNumberEvent;
            context.WebModem.MissEvent -= MissedCallEventArgumentOnMissEvent;
            context.WebModem.MissEvent += MissedCallEventArgumentOnMissEvent;
            context.WebModem.AnswerEvent -= AnswerEventArgumentOnAnswerEvent;
            context.WebModem.AnswerEvent += AnswerEventArgumentOnAnswerEvent;
            context.WebModem.LineDisEvent -= CallerIdInstanceOnLineDisEvent;
            context.WebModem.LineDisEvent += CallerIdInstanceOnLineDisEvent;
        }

        /// <summary>
        /// Runs alongside the designer-wired FRMTest_FormClosed; because Dispose is guarded by a
        /// flag, a second call does nothing.
        /// </summary>
        private void FrmTest_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Each handler returns a completed task at once: ShowMsgInList is started without being
        /// awaited, and its line reaches the list later through BeginInvoke. An exception while
        /// enumerating is logged, and the remaining items of that event are skipped.
        /// </summary>
        private Task CallerIdInstanceOnLineDisEvent(object sender, ConnectionEventArgs<LineDisconnectEventArgs> e)
        {
            try
            {
                foreach (LineDisconnectEventArgs v in e.ConnectionData)
                {
                    ShowMsgInList(v.LineNumber, "LineDisconnect", "", v.DeviceSerial, v.DeviceNumber);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }
        private Task CallerIdInstance_DeviceDisconnectEvent(object sender, ConnectionEventArgs<OtherEventArgumant> e)
        {
            try
            {
                foreach (OtherEventArgumant v in e.ConnectionData)
                {
                    // The action text is prefixed with DeviceDisconnect so these lines can be told
                    // apart from connect lines, which show Action unchanged; LineCount fills the
                    // line column.
                    ShowMsgInList(v.LineCount, "DeviceDisconnect" + v.Action, v.Msg, v.DeviceSerial, v.DeviceNumber);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        private Task CallerIdInstance_DeviceConnecEvent(object sender, ConnectionEventArgs<OtherEventArgumant> e)
        {
            try
            {
                foreach (OtherEventArgumant v in e.ConnectionData)
                {
                    ShowMsgInList(v.LineCount, v.Action, v.Msg, v.DeviceSerial, v.DeviceNumber);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Lists one Answered line per item with an empty message; this handler and the missed-call
        /// one have no try/catch of their own, so an exception while enumerating propagates to the
        /// code raising the event.
        /// </summary>
        private Task AnswerEventArgumentOnAnswerEvent(object sender, ConnectionEventArgs<AnswerEventArgument> e)
        {
            foreach (AnswerEventArgument v in e.ConnectionData)
            {
                ShowMsgInList(v.LineNumber, "Answered", "", v.DeviceSerial, v.DeviceNumber);
            }
            return Task.CompletedTask;
        }
        private Task MissedCallEventArgumentOnMissEvent(object sender, ConnectionEventArgs<MissedCallEventArgument> e)
        {
            foreach (MissedCallEventArgument v in e.ConnectionData)
            {
                // The missed-call Action is shown as the message text.
                ShowMsgInList(v.LineNumber, "Missed", v.Action, v.DeviceSerial, v.DeviceNumber);
            }
            return Task.CompletedTask;
        }
        private Task NumberEventArgumentOnNumberEvent(object sender, ConnectionEventArgs<NumberEventArgument> e)
        {
            try
            {
                foreach (NumberEventArgument v in e.ConnectionData)
                {
                    // The message is the prefix's string form followed directly by the number,
                    // with no separator between them.
                    ShowMsgInList(v.LineNumber, "Number", v.Prefix.ToString() + v.Number, v.DeviceSerial, v.DeviceNumber);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        private Task DialedEventArgumenOnDialedEvent(object sender, ConnectionEventArgs<DialedEventArgumen> e)
        {
            try
            {
                foreach (DialedEventArgumen v in e.ConnectionData)
                {
                    ShowMsgInList(v.LineNumber, "Dialed", v.Number, v.DeviceSerial, v.DeviceNumber);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        private Task RingEventArgumentOnRingEvent(object sender, ConnectionEventArgs<RingEventArgument> e)
        {
            try
            {
                foreach (RingEventArgument v in e.ConnectionData)
                {
                    // RingNo is converted to text and shown as the message.
                    ShowMsgInList(v.LineNumber, "Ring", v.RingNo.ToString(), v.DeviceSerial, v.DeviceNumber);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        private Task HookOffEventArgumentOnHookOffEvent(object sender,
            ConnectionEventArgs<HookOffEventArgument> e)
        {
            try
            {
                foreach (HookOffEventArgument v in e.ConnectionData)
                {
                    ShowMsgInList(v.LineNumber, "HookOff", "", v.DeviceSerial, v.DeviceNumber);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        private void LineEventReceived(short lineNumber)
        {
            if (_testedLites.Count >= lineNumber)
                _testedLites[lineNumber - 1] = true;
            if (_testedLites.Count(p => p == false) == 0)
            {
                MessageBox.Show(this, @"test Passed!!");
            }
        }

        private Task HookOnEventArgumentOnHookOnEvent(object sender,
            ConnectionEventArgs<HookOnEventArgument> e)
        {
            try
            {
                foreach (HookOnEventArgument v in e.ConnectionData)
                {
                    ShowMsgInList(v.LineNumber, "HookOn", "", v.DeviceSerial, v.DeviceNumber);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Async void because it is an event handler; errors before and after the await are caught
        /// by the surrounding try and logged.
        /// </summary>
        public async void FRMTest_Load(object? sender, EventArgs? e)
        {
            try
            {
                // ShowUI defaults to true when the registry value is absent; when it is false the
                // window is hidden but still shown in the taskbar.
                if (!CLSRegistry.ReadBool("ShowUI", true))
                {
                    this.Visible = false;
                    this.ShowInTaskbar = true;
                    this.TopMost = false;
                    this.Hide();
                }
                Process thisProc = Process.GetCurrentProcess();
                Process[] allProcs = Process.GetProcesses();
                // Ends every other process with this process's name, so only the current instance
                // keeps running; the current one is skipped by comparing Id.
                foreach (Process process in allProcs)
                {
                    if (process.ProcessName == thisProc.ProcessName)
                    {
                        if (process.Id != thisProc.Id)
                            process.Kill();
                    }
                }
                // The initialization result is posted with device 0, which selects the short
                // format in ShowMsgInList, giving for example 10:15:30 Line:0)  : Init:<result>.
                string x = await Dal.Dal.Instance.Init(Context);
                ShowMsgInList(0, "", "Init:" + x, "", 0);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public void BTNSave_Click(object? sender, EventArgs? e)
        {
            try
            {
                // Opens the settings form modally with the same context; errors while creating or
                // showing it are logged.
                FrmSettings frmSettings = new FrmSettings(ContextGuid, Context);
                this.CheckVisibility();
                frmSettings.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void FRMTest_FormClosed(object? sender, FormClosedEventArgs? e)
        {
            try
            {
                // Killing the current process ends the application at once, without running any
                // further shutdown code.
                Process thisProc = Process.GetCurrentProcess();
                thisProc.Kill();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public void FRMTest_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Every close request is cancelled so the application keeps running, and the
                // window is minimized instead.
                e.Cancel = true;
                this.WindowState = FormWindowState.Minimized;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private delegate void ShowMsgInListDelegate(int line, string action, string msg, string serial, int device);

        private async Task ShowMsgInList(int line, string action, string msg, string serial, int device = 0, CancellationToken token = default)
        {
            try
            {
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                // BeginInvoke queues the update on the UI thread and returns without waiting, so
                // the text is built and added there.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        string now = DateTime.Now.ToString("HH:mm:ss");
                        if (device <= 0)
                        {
                            msg = $"{now} Line:{line}) {action} : {msg}";
                        }
                        else
                        {
                            msg = $"{now} Device:{device} Line:{line}) {action} : {msg} Device Serial:{serial}";
                        }

                        ListBox1.Items.Add(msg);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Also true once this class's Dispose has started, so the wait loop in ShowMsgInList stops
        /// even before the base form reports disposal.
        /// </summary>
        private new bool IsDisposed => base.IsDisposed || _isDisposed;
        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag makes repeated calls do nothing.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void ListBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicking the list clears all logged lines.
            ListBox1.Items.Clear();
        }
    }
}
