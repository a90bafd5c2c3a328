/*
 * Drives a voice modem over a serial port with AT commands and turns its replies into events.
 * Bytes arriving on the port are split into lines by ATReciveDataSpliter and queued under
 * _reciveDataLock. ReadLine drains that queue, either from ExecCommnad right after each command or
 * from the TReadLine timer, and raises Ring, ConnectCall and EndCall from the lines it sees.
 * Connect opens the port and runs caller-ID and auto-answer setup, and several paths recover by
 * calling Disconnect and then Connect. _lastDate records the latest activity, and the
 * TResetConnection timer reconnects after 120 seconds without any.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities;

namespace Tele
{
    public class TelvebexPhone
    {
        /// <summary>
        /// Running transcript: every command sent by ExecCommnad and every batch returned by
        /// ReadLine is appended, separated by CRLF. Nothing shown ever shortens it.
        /// </summary>
        public string LastTerminalMessage = "";
        /// <summary>
        /// Time of the latest activity, refreshed by commands, events, Connect and playback. t_Tick
        /// reconnects once this is more than 120 seconds old.
        /// </summary>
        DateTime _lastDate = DateTime.Now;
        /// <summary>
        /// Filled by the serial DataReceived handler and emptied by ReadLine. It is touched only
        /// inside a lock on _reciveDataLock.
        /// </summary>
        private readonly List<string> _reciveData = new List<string>();
        private readonly object _reciveDataLock = new object();
        /// <summary>
        /// Windows Forms timers raise Tick on the thread running the message loop, so these fire
        /// only while that loop is pumping, including during the DoEvents calls in this class.
        /// </summary>
        public System.Windows.Forms.Timer TResetConnection = new System.Windows.Forms.Timer();
        public System.Windows.Forms.Timer TReadLine = new System.Windows.Forms.Timer();
        private readonly System.IO.Ports.SerialPort _serial = new System.IO.Ports.SerialPort();
        private readonly DateTime _lastReadError = DateTime.Now.AddDays(-5);
        public TelvebexPhone(string port, long speed, short dataBits, StopBits stopBits, Parity parity, Handshake handshake, short autoAnswerCount)
        {
            try
            {
                // The handler is attached before the port is opened by Connect at the end of the
                // constructor, so no early data is missed.
                this._serial.DataReceived += this._Serial_DataReceived;
                _serial.BaudRate = (int)speed;
                _serial.PortName = port;
                _serial.DataBits = dataBits;
                _serial.StopBits = stopBits;
                _serial.Parity = parity;
                _serial.Handshake = handshake;
                _autoAnswerCount = autoAnswerCount;
                _serial.DtrEnable = true;
                _serial.WriteBufferSize = 1024;

                // The watchdog checks inactivity once per second.
                TResetConnection.Tick += t_Tick;
                TResetConnection.Interval = 1000;
                TResetConnection.Enabled = true;
                TResetConnection.Start();



                // The first read comes after 100 ms; t_ReadLine_Tick then slows the timer to 2000
                // ms.
                TReadLine.Tick += t_ReadLine_Tick;
                TReadLine.Interval = 100;
                TReadLine.Enabled = true;
                TReadLine.Start();

                // The result is ignored; Status shows whether the port opened, because Connect
                // sets it to Dissconnectd on failure.
                Connect();
            }
            catch (Exception ex)
            {
                // If any setting above throws, the exception is logged, and the object is left
                // with the timers possibly not started and the port closed.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor");
            }
        }
        /// <summary>
        /// Once the watchdog has reconnected, this is set to false and SetTerminal_Message stops
        /// turning messages into tones. Nothing shown sets it back to true.
        /// </summary>
        bool _readData = true;
        /// <summary>
        /// Ring count sent as "AT S0=&lt;n&gt;"; the constructor overwrites this default of 3.
        /// </summary>
        private readonly short _autoAnswerCount = 3;
        public ENStatus Status { get; set; }
        /// <summary>
        /// Ring is raised with an empty number before Status changes, so handlers still see the
        /// previous Status.
        /// </summary>
        protected virtual void OnRing(string number)
        {
            try
            {
                _lastDate = DateTime.Now;
                if (Ring != null)
                    Ring(this, "");
                Status = ENStatus.Ringing;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "OnRing");
            }
        }
        /// <summary>
        /// The key last reported by OnTone; it is set before the Tone event is raised.
        /// </summary>
        public string InputCharacter = "";
      
        

        public delegate void RingEventHandler(object sender, string number);
        public event RingEventHandler Ring;
        /// <summary>
        /// Status is set before handlers run, so they see PlayingVoiceFinished.
        /// </summary>
        protected virtual void OnPlayingFinished()
        {
            try
            {
                Status = ENStatus.PlayingVoiceFinished;
                _lastDate = DateTime.Now;
                if (PlayingFinished != null)
                    PlayingFinished(this);
                
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "OnPlayingFinished");
            }
        }
        public delegate void PlayingFinishedEventHandler(object sender);
        public event PlayingFinishedEventHandler PlayingFinished;

        /// <summary>
        /// Called by ReadLine whenever a line contains CONNECT.
        /// </summary>
        protected virtual void OnConnect()
        {
            try
            {
                Status = ENStatus.AnsweringCall;
                _lastDate = DateTime.Now;
                if (ConnectCall != null)
                    ConnectCall(this);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "OnConnect");
            }
        }

        public delegate void ConnectEventHandler(object sender);
        public event ConnectEventHandler ConnectCall;
        public bool StopPlaying { get; set; }
        /// <summary>
        /// Only updates Status and the activity time; no event is raised.
        /// </summary>
        protected virtual void OnCallerID(string number)
        {
            try
            {
                Status = ENStatus.Ringing;
                _lastDate = DateTime.Now;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "OnCallerID");
            }
        }

        /// <summary>
        /// The port is closed and reopened before EndCall handlers run. Reopening reruns caller-ID
        /// and auto-answer setup, which can block for many seconds.
        /// </summary>
        protected virtual void OnEndCall(string number)
        {
            try
            {
                Disconnect();
                Connect();

                if (EndCall != null)
                    EndCall(this, "");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "OnEndCall");
            }
        }
        public delegate void EndCallEventHandler(object sender, string number);
        public event EndCallEventHandler EndCall;


        /// <summary>
        /// Same reset as HangUp: reopening the port, then sending caller-ID and auto-answer setup
        /// again after Connect has sent them on a fresh open.
        /// </summary>
        public void HookOff()
        {
            try
            {
                Disconnect();
                Connect();
                ActivateCallerID();
                AutoAnswerConfiguration();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "HookOff");
            }
        }

        public void HookOn()
        {
            // IsNoResponseCommand matches "ATD", so ExecCommnad returns "" without reading a
            // reply.
            this.ExecCommnad("ATD");
        }

        /// <summary>
        /// Holds the last message given to SetTerminal_Message, with CR and LF removed.
        /// </summary>
        public string TerminalMessage { get; set; } = "";

        
        public string Model { get; } = "--";

        protected virtual void OnTerminalNewMessage(string message)
        {
            try
            {
                _lastDate = DateTime.Now;
                if (TerminalNewMessage != null)
                    TerminalNewMessage(this, message);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "OnTerminalNewMessage");
            }
        }
        public delegate void TerminalNewMessageEventHandler(object sender, string message);
        public event TerminalNewMessageEventHandler TerminalNewMessage;

        /// <summary>
        /// Message processing is pumped twice around a 100 ms pause before Tone handlers run.
        /// </summary>
        protected virtual void OnTone(string number)
        {
            try
            {
                this.InputCharacter = number;
                Application.DoEvents();
                Thread.Sleep(100);
                Application.DoEvents();

                _lastDate = DateTime.Now;
                if (Tone != null)
                    this.Tone(this, number);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "OnTone");
            }
        }
        public delegate void ToneEventHandler(object sender, string tone);
        public event ToneEventHandler Tone;

        public bool SupportAtCommand { get; }
        /// <summary>
        /// SerialPort raises this on a worker thread. Text is lowercased before splitting and
        /// uppercased again in ReadLine, and the lock keeps it from racing ReadLine on the UI
        /// thread.
        /// </summary>
        private void _Serial_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            ATReciveDataSpliter Cds = new ATReciveDataSpliter(((SerialPort)sender).ReadExisting().ToLower());

            lock (_reciveDataLock)
            {
                foreach (string s in Cds.CommandList)
                {
                    this._reciveData.Add(s);
                }
            }
            Application.DoEvents();
        }


        public bool TestAT()
        {
            // True only when the reply to "at" reads as OK.
            return string2bool(this.ExecCommnad("at"));
        }


        private void SetTerminal_Message(string terminalMessage)
        {
            try
            {
                terminalMessage = terminalMessage.Replace("\r", "");
                terminalMessage = terminalMessage.Replace("\n", "");
                TerminalMessage = terminalMessage;
                // Once _readData is false, only TerminalMessage is updated and no tones are
                // raised.
                if (_readData == false)
                    return;

                terminalMessage = terminalMessage.TrimStart().TrimEnd();
                // After trimming, a message holding a single key, either alone or wrapped as char
                // 16, key, char 16, '~', raises that key as one tone and returns. The checks run
                // in the order *, #, then 0 to 9.
                if (terminalMessage == "*" || terminalMessage == "\x0010*\x0010~" || terminalMessage == "")
                {
                    OnTone("*");
                    return;
                }
                if (terminalMessage == "#" || terminalMessage == "\x0010#\x0010~" || terminalMessage == "")
                {
                    OnTone("#");
                    return;
                }
                if (terminalMessage == "0" || terminalMessage == "\x00100\x0010~" || terminalMessage == "")
                {
                    OnTone("0");
                    return;
                }
                if (terminalMessage == "1" || terminalMessage == "\x00101\x0010~" || terminalMessage == "")
                {
                    OnTone("1");
                    return;
                }
                if (terminalMessage == "2" || terminalMessage == "\x00102\x0010~" || terminalMessage == "")
                {
                    OnTone("2");
                    return;
                }
                if (terminalMessage == "3" || terminalMessage == "\x00103\x0010~" || terminalMessage == "")
                {
                    OnTone("3");
                    return;
                }
                if (terminalMessage == "4" || terminalMessage == "\x00104\x0010~" || terminalMessage == "")
                {
                    OnTone("4");
                    return;
                }
                if (terminalMessage == "5" || terminalMessage == "\x00105\x0010~" || terminalMessage == "")
                {
                    OnTone("5");
                    return;
                }
                if (terminalMessage == "6" || terminalMessage == "\x00106\x0010~" || terminalMessage == "")
                {
                    OnTone("6");
                    return;
                }
                if (terminalMessage == "7" || terminalMessage == "\x00107\x0010~" || terminalMessage == "")
                {
                    OnTone("7");
                    return;
                }
                if (terminalMessage == "8" || terminalMessage == "\x00108\x0010~" || terminalMessage == "")
                {
                    OnTone("8");
                    return;
                }
                if (terminalMessage == "9" || terminalMessage == "\x00109\x0010~" || terminalMessage == "")
                {
                    OnTone("9");
                    return;
                }
                // For other messages, any text GetInputNumber leaves is raised as one tone. Then
                // '*' and then '#' follow if the message contains them, in that order.
                string number = ATCommandManager.GetInputNumber(terminalMessage);
                if (number != "")
                {
                    OnTone(number);
                    if (terminalMessage.Contains("*"))
                        OnTone("*");
                    if (terminalMessage.Contains("#"))
                        OnTone("#");
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "SetTerminal_Message");
            }
        }
        /// <summary>
        /// Resets the modem, enables caller ID, switches to class 8 and dials. Each step is
        /// followed by a 1 s pause with DoEvents, so timers and events keep running. The dial reply
        /// is not read here and is left for ReadLine.
        /// </summary>
        public void Call(string number)
        {
            try
            {
                ExecCommnad("ATZ");
                ActivateCallerID();
                Thread.Sleep(1000);
                Application.DoEvents();
                ExecCommnad("AT+FCLASS=8");
                Thread.Sleep(1000);
                Application.DoEvents();
                ExecCommnad("ATD" + number);
                Thread.Sleep(1000);
                Application.DoEvents();

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Call");
            }
        }
        public void Call_Flash(string number)
        {
            // When "AT" does not answer OK, only AT+VTX is sent. Otherwise the number is dialled
            // with "!" before it and ";H" after.
            if (!string2bool(this.ExecCommnad("AT")))
                this.ExecCommnad("AT+VTX");
            else
                this.ExecCommnad("ATD!" + number + ";H");
        }

 
                
        public void HangUp()
        {
          
            try
            {
                Disconnect();
                Connect();
                ActivateCallerID();
                AutoAnswerConfiguration();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "HangUp");
            }
        }

        /// <summary>
        /// Replies to both commands are read and discarded.
        /// </summary>
        public void ActivateCallerID()
        {
            ExecCommnad("ATZ");
            ExecCommnad("AT+VCID=1");
        }
      
        public void Play_Wave(string path)
        {
            try
            {

                // Playback is refused while already playing or while the port is marked
                // disconnected.
                if (Status == ENStatus.PlayingVoice || Status == ENStatus.Dissconnectd)
                    return;

                // StopPlaying is checked once per chunk, about every 80 ms. When a handler sets it
                // during DoEvents, playback ends with OnPlayingFinished but without sending
                // AT+FCLASS=0.
                StopPlaying = false;
                Status = ENStatus.PlayingVoice;
                _lastDate = DateTime.Now;
                VoiceMode();
                ExecCommnad("AT+FCLASS=8");
                ExecCommnad("AT+VSM9,8000");
                ExecCommnad("AT+VSD" + (char)18 + "8,0");
                ExecCommnad("AT+VTX");
                // The whole file is loaded into memory, and sending starts at byte offset 44 in
                // 1024-byte chunks.
                byte[] buffer = File.ReadAllBytes(path);
                _serial.DtrEnable = true;
                int xS = 44;
                int xo = 1024;

                while (true)
                {
                    _lastDate = DateTime.Now;
                    Thread.Sleep(80);
                    Status = ENStatus.PlayingVoice;
                    if (StopPlaying == true)
                    {
                        Status = ENStatus.PlayingVoiceFinished;
                        StopPlaying = false;
                        OnPlayingFinished();
                        return;
                    }
                    try
                    {

                        // Write errors are swallowed, so a failed chunk does not end the loop.
                        _serial.Write(buffer, xS, xo);
                    }
                    catch (Exception)
                    {
                    }
                    // The loop ends after a write whose size is zero or less. For example, a
                    // 2092-byte file sends 44–1067 and 1068–2091; the remainder then becomes 0,
                    // and the next pass writes nothing and breaks.
                    if (xo <= 0)
                        break;
                    xS += xo;
                    // When fewer than 800 bytes remain, the chunk shrinks to exactly the remaining
                    // count.
                    if (buffer.Length - xS < 800)
                        xo = buffer.Length - xS;
                    Application.DoEvents();
                }
                // Reached only after the full file has been sent; this returns the modem to class
                // 0.
                ExecCommnad("AT+FCLASS=0");
                OnPlayingFinished();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Play_Wave");
            }
        }
        private static bool string2bool(string input)
        {
            try
            {
                // OK becomes TRUE and ERROR becomes FALSE, and bool.TryParse ignores surrounding
                // whitespace. A reply of just "ok" therefore gives true, while any other text,
                // including multi-line replies, gives false.
                input = input.ToUpper().Replace("OK", "TRUE").Replace("ERROR", "FALSE");
                bool result;
                bool.TryParse(input, out result);
                return result;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "string2bool");
                return false;
            }
        }

        public string ReadLine()
        {
            try
            {
                List<string> list = new List<string>();

                // Taking a copy and clearing under the lock means each queued line is returned by
                // exactly one ReadLine call. Returns "" when the queue is empty, without touching
                // LastTerminalMessage.
                lock (_reciveDataLock)
                {
                    if (_reciveData.Count == 0)
                        return "";

                    foreach (string s in this._reciveData)
                    {
                        list.Add(s);
                    }
                    _reciveData.Clear();
                }
                string res = "";
                foreach (string tmpStr in list)
                {
                    string s = tmpStr.ToUpper();
                    // Lines are uppercased and joined with CRLF; a blank result so far is replaced
                    // rather than extended.
                    if (res.Trim() == "")
                        res = s;
                    else
                        res = res + "\r\n" + s;

                    // Any line containing RING, or a line that is exactly "R", counts as a ring.
                    if (s.Contains("RING") || s == "R")
                    {
                        OnRing("");
                    }

                    if (s.Contains("CONNECT"))
                    {
                        OnConnect();
                    }

                    // A line of one to five B characters ends the call, which reopens the port
                    // from inside this loop.
                    if (s == "B" || s == "BB" || s == "BBB" || s == "BBBB" || s == "BBBBB")
                    {
                        OnEndCall("");
                    }
                }
                if (LastTerminalMessage.Trim() == "")
                    LastTerminalMessage = res;
                else
                    LastTerminalMessage = LastTerminalMessage + "\r\n" + res;
                return res;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "ReadLine");
                return null;
            }
        }
        public string ExecCommnad(string command)
        {
            try
            {
                if (LastTerminalMessage.Trim() == "")
                    LastTerminalMessage = command;
                else
                    LastTerminalMessage = LastTerminalMessage + "\r\n" + command;
                // Every command is logged to Output.txt and ALL.txt before it is sent.
                FileManager.Write(command);

                _lastDate = DateTime.Now;

                _serial.Write(command + "\r\n");
                // The 200 ms pause is the only wait for a reply. Data arriving later stays queued
                // for the next ReadLine, such as the timer's.
                Thread.Sleep(200);

                string res = "";
                _serial.ReadTimeout = 2000;
                // Dial commands are sent without reading, so their reply is left for the timer's
                // ReadLine.
                if (!ATCommandManager.IsNoResponseCommand(command))
                    res = this.ReadLine();

                OnTerminalNewMessage(command + "\r\n");
                return res;
            }
            catch (Exception ex)
            {
                // Only an exception whose message mentions both "port" and "closed" triggers a
                // reopen and full setup. Every failure returns an empty string.
                if (ex.Message.Contains("port") && ex.Message.Contains("closed"))
                    {
                        Disconnect();
                        Connect();
                        ActivateCallerID();
                        AutoAnswerConfiguration();
                    }
                return "";
            }
        }
        public bool Connect()
        {
            try
            {
                // Status becomes Ready before the open is tried and drops to Dissconnectd only if
                // opening or the setup after it throws.
                Status = ENStatus.Ready;
                _lastDate = DateTime.Now;
                // A port that is already open is not set up again; only TestAT is run.
                if (_serial.IsOpen)
                    return this.TestAT();

                try
                {
                    _serial.Open();
                    ActivateCallerID();
                    AutoAnswerConfiguration();
                    return this.TestAT();
                }
                catch (Exception)
                {
                    Status = ENStatus.Dissconnectd;
                    return false;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Connect");
                return false;
            }
        }

        /// <summary>
        /// Sends class 8 and then the auto-answer ring count, retrying each up to 20 times until it
        /// answers OK. Returns true only if both succeeded. With a count of 3, the second command
        /// is "AT S0=3", and the worst case blocks for about 40 seconds.
        /// </summary>
        public bool AutoAnswerConfiguration()
        {
            try
            {
                bool ret1 = false;
                bool ret2 = false;

                // Only ring counts from 1 to 19 are sent; any other value returns false without
                // touching the modem.
                if (_autoAnswerCount <= 0 || _autoAnswerCount >= 20)
                    return false;

                for (int i = 0; i < 20 && !ret1; i++)
                {
                    if (string2bool(ExecCommnad("AT+FCLASS=8;")))
                    {
                        ret1 = true;
                    }
                    // The pause also runs after a success, so each phase takes at least one
                    // second.
                    Thread.Sleep(1000);
                }

                for (int i = 0; i < 20 && !ret2; i++)
                {
                    if (string2bool(ExecCommnad("AT S0=" + _autoAnswerCount.ToString())))
                    {
                        ret2 = true;
                    }
                    Thread.Sleep(1000);
                }


                return ret1 & ret2;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "AutoAnswerConfiguration");
                return false;
            }
        }

        public bool Disconnect()
        {
            try
            {
                // Status is set before closing, so it reads Dissconnectd even if Close throws and
                // false is returned.
                Status = ENStatus.Dissconnectd;
                if (_serial.IsOpen)
                    _serial.Close();
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Disconnect");
                return false;
            }
        }
        public string Port
        {
            get { return _serial.PortName; }
        }
        public void CommandMode()
        {
            try
            {
                if (Mode == CurrentMode.Command)
                    return;
                Mode = CurrentMode.Command;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "CommandMode");
            }
        }
        public void VoiceMode()
        {
        }

        /// <summary>
        /// Starts as Command, the enum default; only CommandMode assigns it.
        /// </summary>
        public CurrentMode Mode { get; private set; }
        private void t_Tick(object sender, EventArgs e)
        {
            try
            {
                // Disconnected phones are skipped, so a port that failed to open is never retried
                // by this watchdog. The subtraction is negative, hence Math.Abs.
                if (Status != ENStatus.Dissconnectd && Math.Abs(_lastDate.Subtract(DateTime.Now).TotalSeconds) > 120)
                {
                    Disconnect();
                    Connect();
                    _lastDate = DateTime.Now;
                    _readData = false;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "t_Tick");
            }
        }

        private void t_ReadLine_Tick(object sender, EventArgs e)
        {
            try
            {
                // Slows reading after the first 100 ms tick. The ReadLine result is discarded; the
                // call drains the queue and raises ring, connect and end-call events.
                this.TReadLine.Interval = 2000;
                this.ReadLine();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "t_ReadLine_Tick");
            }
        }
    }
}
