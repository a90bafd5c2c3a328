/*
 * Drives a point-of-sale terminal over a serial port behind IModem. The constructor creates the
 * SerialPort without opening it, sets 115200 baud, 8 data bits, no parity, one stop bit and no
 * handshake, and clamps the timeout to at least 5 seconds. Connect opens the port under a lock.
 * Send discards pending input and writes a message's built bytes, one byte at a time with
 * TTD-millisecond pauses for Bitel devices. Receive waits on an AutoResetEvent for up to the
 * timeout, then returns a copy of ReceiveBuffer and zeroes the buffer. Disconnect and
 * CancelReceive set that event so a waiting Receive wakes at once.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using PacketParser.Entities;
using PacketParser.PosToPc.Belrotor.Interface;

namespace PacketParser.PosToPc.Belrotor.Classes
{
    internal class SerialModem : IModem
    {
        #region Properties

        public delegate void Action();


        /// <summary>
        /// Each of these setters stores the value and pushes it straight to Connection, so they
        /// need a non-null port; after Disconnect has set Connection to null, setting one throws.
        /// </summary>
        public int BaudRate
        {
            get => baudRate;

            set
            {
                var i = value;
                var num = i;
                baudRate = i;
                Connection.BaudRate = num;
            }
        }

        public SerialPort Connection { get; private set; }

        public int DataBits
        {
            get => dataBits;

            set
            {
                var i = value;
                var num = i;
                dataBits = i;
                Connection.DataBits = num;
            }
        }

        public EnBelrotorDeviceType DeviceType { get; set; }

        public Handshake Handshake
        {
            get => handshake;

            set
            {
                var num = value;
                var handshake1 = num;
                handshake = num;
                Connection.Handshake = handshake1;
            }
        }

        public bool HasTimeoutError { get; set; }

        public EnBelrotorPcPosConnectionType MediaType { get; set; }

        public Parity Parity
        {
            get => parity;

            set
            {
                var num = value;
                var parity1 = num;
                parity = num;
                Connection.Parity = parity1;
            }
        }

        /// <summary>
        /// Starts empty in the constructor and also serves as the lock object in both Receive
        /// overloads.
        /// </summary>
        private byte[] ReceiveBuffer { get; set; }

        public StopBits StopBits
        {
            get => stopBits;

            set
            {
                var num = value;
                var stopBits1 = num;
                stopBits = num;
                Connection.StopBits = stopBits1;
            }
        }

        public int Timeout { get; set; }

        public int TTD { get; set; }

        #endregion Properties

        #region Fields

        /// <summary>
        /// Set by Connection_Disposed when the SerialPort is disposed.
        /// </summary>
        private bool isDisposed = false;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// On a new instance Connection is always null, so the port is always created and both
        /// handlers are subscribed here. A timeout of 2000 becomes 5000, and the port is not opened
        /// until Connect.
        /// </summary>
        public SerialModem(EnBelrotorDeviceType deviceType, string portName, int? timeout = 5000, int ttd = 1)
        {
            MediaType = EnBelrotorPcPosConnectionType.Serial;
            if ((Connection == null) || !Connection.PortName.Equals(portName) || isDisposed)
            {
                Connection = null;
                Connection = new SerialPort(portName);

                Connection.Disposed += Connection_Disposed;
                Connection.DataReceived += Connection_DataReceived;
            }

            DeviceType = deviceType;
            TTD = ttd;
            BaudRate = 115200;
            Parity = Parity.None;
            DataBits = 8;
            StopBits = StopBits.One;
            Handshake = Handshake.None;
            SetTimeout(timeout);
            ReceiveBuffer = new byte[] { };
            HasTimeoutError = false;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Disconnect closes the port. Setting the signal then frees a Receive blocked in WaitOne;
        /// with an empty buffer it returns an empty array and HasTimeoutError stays false.
        /// </summary>
        public void CancelReceive()
        {
            Disconnect();

            signal.Set();
        }

        /// <summary>
        /// پاک کردن اطلاعات بافر ورودی و خروجی پورت
        /// </summary>
        public void ClearBuffer()
        {
            // ReadExisting reads and discards whatever input has already arrived. A null or closed
            // port is skipped.
            if ((Connection != null) && Connection.IsOpen)
            {
                Connection.ReadExisting();
                Connection.ReadExisting();
            }
        }

        /// <summary>
        /// اتصال به دستگاه پوز
        /// </summary>
        public void Connect()
        {
            try
            {
                lock (locker)
                {
                    // Opens only when a port exists, is closed and isDisconnected is true; an
                    // already open port is left as it is.
                    if ((Connection != null) && !Connection.IsOpen && isDisconnected)
                    {
                        Connection.Open();
                        // Stops the base stream's finalizer from running; Disconnect re-registers
                        // it before closing the port, so both calls stay paired.
                        if (Connection != null && Connection.BaseStream != null)
                            GC.SuppressFinalize(Connection.BaseStream);
                    }
                }
            }
            catch (UnauthorizedAccessException e)
            {
                // When access to the port is denied, the port is dropped and Connection is set to
                // null, so later Send calls write nothing. Other exceptions propagate to the
                // caller.
                Disconnect();
                Connection = null;
            }
        }

        private void Connection_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
        }

        private void Connection_Disposed(object sender, System.EventArgs e)
        {
            isDisposed = true;
        }

        /// <summary>
        /// قطع کردن ارتباط با دستگاه پوز
        /// </summary>
        public void Disconnect()
        {
            try
            {
                lock (locker)
                {
                    // The whole teardown runs only while isDisconnected is true. The flag is
                    // cleared while the port is being closed and set again at the end.
                    if (isDisconnected)
                    {
                        if (Connection != null && Connection.IsOpen)
                        {
                            isDisconnected = false;
                            Connection.DiscardInBuffer();
                            Connection.DiscardOutBuffer();
                            Connection.BaseStream.Flush();
                            GC.ReRegisterForFinalize(Connection.BaseStream);
                            Connection?.Close();
                            // Signalling here and again below wakes any Receive that is waiting
                            // for data.
                            signal.Set();
                            Thread.Sleep(300);
                        }

                        signal.Set();

                        isDisconnected = true;

                        // With Connection null, Connect does nothing and the property setters
                        // throw until a new SerialModem is created.
                        Connection = null;
                    }
                }
            }
            catch (Exception )
            {
                // The flag is restored so a later Disconnect can try again, and the error is
                // rethrown.
                isDisconnected = true;
                throw;
            }
        }

        /// <summary>
        /// دریافت داده از سمت دستگاه پوز
        /// </summary>
        /// <returns></returns>
        public byte[] Receive()
        {
            HasTimeoutError = false;

            // An AutoResetEvent releases one waiter per Set and then resets, so each Receive
            // consumes one signal. If no signal comes within Timeout, the call reports a timeout.
            if (!signal.WaitOne(Timeout))
            {
                HasTimeoutError = true;
                return new byte[] { };
            }

            try
            {
                lock (ReceiveBuffer)
                {
                    if ((ReceiveBuffer == null) || (ReceiveBuffer.Length == 0))
                        return new byte[] { };

                    // The caller gets its own copy; ReceiveBuffer is then zeroed in place with its
                    // length kept.
                    var rcvBuffer = new byte[ReceiveBuffer.Length];
                    ReceiveBuffer.CopyTo(rcvBuffer, 0);

                    Array.Clear(ReceiveBuffer, 0, ReceiveBuffer.Length);

                    return rcvBuffer;
                }
            }
            catch (Exception e)
            {
                return new byte[] { };
            }
        }

        /// <summary>
        /// دریافت داده از سمت دستگاه پوز با زمان دلخواه
        /// </summary>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public byte[] Receive(int timeout)
        {
            HasTimeoutError = false;

            if (!signal.WaitOne(timeout))
            {
                // HasTimeoutError is set only when the wait used the configured Timeout, so a
                // shorter poll that expires returns empty without reporting an error.
                if (timeout == Timeout)
                    HasTimeoutError = true;

                return new byte[] { };
            }

            try
            {
                lock (ReceiveBuffer)
                {
                    if ((ReceiveBuffer == null) || (ReceiveBuffer.Length == 0))
                        return new byte[] { };

                    var rcvBuffer = new byte[ReceiveBuffer.Length];
                    ReceiveBuffer.CopyTo(rcvBuffer, 0);

                    Array.Clear(ReceiveBuffer, 0, ReceiveBuffer.Length);

                    return rcvBuffer;
                }
            }
            catch (Exception e)
            {
                return new byte[] { };
            }
        }

        /// <summary>
        /// ارسال داده به سمت دستگاه پوز
        /// </summary>
        /// <param name="message"></param>
        public void Send(PcPosBaseMessage message)
        {
            // Any input still unread is discarded before sending.
            ClearBuffer();

            var data = message.Build();

            // Unlike NetworkModem, Send does not connect; if the port is not open, the message is
            // not written.
            if ((Connection != null) && Connection.IsOpen)
            {
                // Bitel devices get one byte at a time with a TTD-millisecond sleep after each
                // byte. With the default TTD of 1, a 100-byte message takes at least about 100 ms.
                // Other devices get one write, a flush and a 10 ms pause.
                if (DeviceType == EnBelrotorDeviceType.Bitel)
                {
                    foreach (var b in data)
                    {
                        Connection.BaseStream.WriteByte(b);
                        Thread.Sleep(TTD);
                    }
                }
                else
                {
                    Connection.Write(data, 0, data.Length);
                    Connection.BaseStream.Flush();
                    Thread.Sleep(10);
                }
                
            }
        }

        /// <summary>
        /// Values below 5000 ms, or null, become 5000: 8000 stays. The value sets the port's read
        /// and write timeouts and the wait used by Receive.
        /// </summary>
        public void SetTimeout(int? timeout)
        {
            if (!timeout.HasValue || timeout.Value < TimeSpan.FromSeconds(5).TotalMilliseconds)
            {
                timeout = (int)TimeSpan.FromSeconds(5).TotalMilliseconds;
            }
            try
            {
                if (Connection != null)
                {
                    Connection.ReadTimeout = timeout.Value;
                    Connection.WriteTimeout = timeout.Value;
                }
            }
            catch (Exception e)
            {

            }
            
            Timeout = timeout.Value;
        }
        #endregion Methods

        #region Fields
        private readonly object locker = new object();

        private int baudRate;
        private int dataBits;
        private Handshake handshake;
        private bool isDisconnected = true;
        private Parity parity;
        /// <summary>
        /// Starts unsignalled, so a Receive waits until Disconnect or CancelReceive sets the event.
        /// </summary>
        private readonly AutoResetEvent signal = new AutoResetEvent(false);
        private StopBits stopBits;

        #endregion Fields
    }
}
