/*
 * Talks to a POS terminal over either a TCP connection or a serial port through one shared
 * NetworkManager instance, sending raw byte requests and reading framed responses. Callers get the
 * instance from getInstance, which opens the chosen link on first use and later reconnects it or
 * keeps it. sendData and Close act on whichever link isLan selects. Each response frame is a
 * 16-byte header whose first four bytes give a big-endian payload length, followed by payload
 * length plus 20 bytes. The read paths hold lockThis, share the static header buffer, parse
 * through RD1, merge in status from the header and raise DataRecieved with the result.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Net.Sockets;
namespace PcPosClassLibrary
{
    /// <summary>
    /// The constructors are private and the object is kept in the static instance field, so
    /// getInstance is the only way to obtain one. LAN and serial calls from anywhere therefore
    /// reconfigure the same object and its shared read state.
    /// </summary>
    class NetworkManager
    {

        /// <summary>
        /// Created only by the serial constructor or the serial setNetWorkParameters. It stays null
        /// on an instance that has only used the LAN path, yet ComPort, discard, Close in serial
        /// mode and the serial readers dereference it directly.
        /// </summary>
        SerialPort sp;
        public string posIp;
        public int posPort;
        /// <summary>
        /// The one parser object used by every read path: parseFinancialResponse,
        /// parseInquiryResponse, SetSatus and setErrorTransactionStatus are all called on it.
        /// </summary>
        public RecievedData RD1 = new RecievedData();
        /// <summary>
        /// True while a header has been read into header and payloadLen but its body has not yet
        /// been consumed. The serial readers and sp_DataReceived skip reading a header while it is
        /// set; the LAN readers set it to true and leave it that way.
        /// </summary>
        private bool readHeader = false;
        /// <summary>
        /// Selects the transport for sendData and Close. The LAN constructor and LAN
        /// setNetWorkParameters set it to true, serial setNetWorkParameters sets it to false, and
        /// the serial constructor leaves it at its default of false.
        /// </summary>
        private bool isLan = false;
        /// <summary>
        /// Consumed by Close: when it is false, one Close call only sets it back to true and leaves
        /// the link open. Serial setNetWorkParameters sets it to false when it finds the port
        /// already open.
        /// </summary>
        private bool needToClose = false;
        /// <summary>
        /// Created at field initialisation, so client is not null on first use. LAN
        /// setNetWorkParameters replaces it with a fresh TcpClient before reconnecting.
        /// </summary>
        public TcpClient client = new TcpClient();
        public delegate void DataRecievedEventHandler(object source, DataRecievedArgs e);

        /// <summary>
        /// Subscribers receive every parsed response or error object. The constructors and
        /// setNetWorkParameters assign this event with = rather than +=, so a newly passed handler
        /// replaces any earlier one instead of being added to it.
        /// </summary>
        public event DataRecievedEventHandler DataRecieved;
        /// <summary>
        /// A static 16-byte buffer shared by every read path. The LAN readers, the serial readers
        /// and sp_DataReceived all read headers into it, and the status lookups and frame assembly
        /// read it back afterwards. Its contents therefore belong to whichever read filled it last.
        /// </summary>
        private static byte[] header = new byte[16];
        /// <summary>
        /// Payload length of the pending serial header, decoded big-endian from header bytes 0 to
        /// 3. The LAN readers use a local variable of the same name and leave this field alone.
        /// </summary>
        private int payloadLen = 0;


        /// <summary>
        /// Raises DataRecieved only when a handler is attached. With no subscriber, the parsed
        /// result reaches callers only through the read methods' return values.
        /// </summary>
        public virtual void OnDataRecieved(DataRecievedArgs e)
        {
            if (DataRecieved != null)
            {
                DataRecieved(this, e);
            }
        }
        private static NetworkManager instance = null;
        /// <summary>
        /// Reads and writes sp.PortName directly, so it needs sp to exist. The serial setup code
        /// sets it to the same name the SerialPort was built with.
        /// </summary>
        public string ComPort
        {
            get
            {
                return sp.PortName;
            }
            set
            {
                sp.PortName = value;
            }
        }
        /// <summary>
        /// LAN entry point. The first call builds the instance and connects to posIp1:posPort1.
        /// Later calls keep the same object and let setNetWorkParameters reconnect only if the
        /// current client is not connected. A failed connect does not throw; it sets lanHasError
        /// instead.
        /// </summary>
        public static NetworkManager getInstance(string posIp1, int posPort1, DataRecievedEventHandler DataRecieved1)
        {
            if (instance == null)
            {
                instance = new NetworkManager(posIp1, posPort1, DataRecieved1);
                return instance;
            }
            else
            {
                instance.setNetWorkParameters(posIp1, posPort1, DataRecieved1);
                return instance;
            }
        }

        /// <summary>
        /// Serial entry point using the same create-or-reconfigure pattern. An already open port is
        /// kept as it is, and a failure to open sets spHasError instead of throwing.
        /// </summary>
        public static NetworkManager getInstance(string portName, DataRecievedEventHandler DataRecieved1)
        {
            if (instance == null)
            {
                instance = new NetworkManager(portName, DataRecieved1);
                return instance;
            }
            else
            {
                instance.setNetWorkParameters(portName, DataRecieved1);
                return instance;
            }

        }

        /// <summary>
        /// isLan and the handler are set before Connect. If Connect throws, the instance is still
        /// in LAN mode, lanHasError is set and needToClose keeps its default of false.
        /// </summary>
        private NetworkManager(string posIp1, int posPort1, DataRecievedEventHandler DataRecieved1)
        {
            try
            {

                isLan = true;
                this.posIp = posIp1;
                this.posPort = posPort1;
                DataRecieved = DataRecieved1;
                client.Connect(posIp, posPort);
                needToClose = true;


            }
            catch
            {
                lanHasError = true;
            }
        }
        /// <summary>
        /// sp is always null when this constructor runs, so the branch that opens the port is the
        /// one taken. Any failure while configuring or opening the port sets spHasError.
        /// </summary>
        private NetworkManager(string portName, DataRecievedEventHandler DataRecieved1)
        {
            try
            {
                // sp_DataReceived runs on a SerialPort worker thread and calls DataRecieved
                // handlers from there. With this process-wide Windows Forms check turned off,
                // handlers that touch controls do not raise the cross-thread exception.
                Control.CheckForIllegalCrossThreadCalls = false;
                if (sp == null || !sp.IsOpen)
                {
                    sp = new SerialPort(portName);
                    // The port runs at 9600 baud with DTR and RTS raised. Data bits, parity and
                    // stop bits keep the SerialPort defaults.
                    sp.BaudRate = 9600;
                    sp.DtrEnable = true;
                    sp.RtsEnable = true;
                    ComPort = portName;
                    DataRecieved = DataRecieved1;
                    // Every new SerialPort gets this handler, so incoming frames can be consumed
                    // either here or by SpRecievedData and SpRecievedDataInquiry. lockThis keeps
                    // these from reading at the same time.
                    sp.DataReceived += new SerialDataReceivedEventHandler(sp_DataReceived);
                    sp.Open();
                    needToClose = true;
                }
                else
                {
                    needToClose = false;
                }
            }
            catch
            {
                spHasError = true;
            }
        }

        /// <summary>
        /// Set when opening the serial port fails. Nothing in this class clears it afterwards.
        /// </summary>
        public bool spHasError = false;
        /// <summary>
        /// Set by a failed LAN connect and cleared by setNetWorkParameters after a successful
        /// reconnect.
        /// </summary>
        public bool lanHasError = false;
        /// <summary>
        /// isLan is set to true first, so an instance that was on serial switches sendData and
        /// Close to TCP even if the connect then fails. A new TcpClient is built only when the
        /// current one is not connected. A connected client keeps its old address, port and
        /// handler, even when different values are passed in.
        /// </summary>
        private void setNetWorkParameters(string posIp1, int posPort1, DataRecievedEventHandler DataRecieved1)
        {
            try
            {
                isLan = true;

                //Open Connection Here.
                if (client != null && !client.Connected)
                {
                    this.posIp = posIp1;
                    this.posPort = posPort1;
                    DataRecieved = DataRecieved1;
                    client = new TcpClient();
                    client.Connect(posIp, posPort);
                    lanHasError = false;
                    needToClose = true;
                }
                else
                {
                    // The client is already connected, so the existing link is kept and the next
                    // Close will close it.
                    needToClose = true;
                }
            }
            catch
            {
                lanHasError = true;
            }
        }
        /// <summary>
        /// A new port is opened only when none is open. If one is already open, the name and
        /// handler passed in are ignored and needToClose is cleared, so the next Close leaves the
        /// port open.
        /// </summary>
        private void setNetWorkParameters(string portName, DataRecievedEventHandler DataRecieved1)
        {
            try
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                isLan = false;
                if (sp == null || !sp.IsOpen)
                {
                    sp = new SerialPort(portName);
                    sp.BaudRate = 9600;
                    sp.DtrEnable = true;
                    sp.RtsEnable = true;
                    ComPort = portName;
                    DataRecieved = DataRecieved1;
                    sp.DataReceived += new SerialDataReceivedEventHandler(sp_DataReceived);
                    sp.Open();
                    needToClose = true;
                }
                else
                {
                    needToClose = false;
                }
            }
            catch
            {
                spHasError = true;
            }
        }
        /// <summary>
        /// Closes and drops the serial port only if it is open. The TCP client is left alone, and a
        /// closed but non-null sp is kept.
        /// </summary>
        public void dispose()
        {
            if (sp != null)
            {
                if (sp.IsOpen)
                {
                    sp.Close();
                    sp = null;
                }
            }
        }
        /// <summary>
        /// needToClose works as a one-shot skip. For example: the port is opened, getInstance is
        /// called again and finds it open (needToClose becomes false), the first Close only sets
        /// needToClose back to true, and the second Close actually closes the port.
        /// </summary>
        public void Close()
        {
            try
            {
                if (isLan)
                {
                    //Close LAN Connection Here.
                    if (!needToClose)
                    {
                        needToClose = true;
                    }
                    else if (client.Connected)
                    {
                        client.Close();
                    }
                }
                else
                {
                    if (!needToClose)
                    {
                        needToClose = true;
                    }
                    else if (sp.IsOpen)
                    {
                        sp.Close();
                    }
                }
            }
            catch (Exception)
            {
                // Rethrows unchanged, so any failure here reaches the caller, for example sp being
                // null while in serial mode.
                throw;
            }
        }

        /// <summary>
        /// Drops the bytes waiting in the serial receive buffer. sp must not be null.
        /// </summary>
        public void discard()
        {
            sp.DiscardInBuffer();
        }
        /// <summary>
        /// Static sink for every trace line. When it is null, log discards the message.
        /// </summary>
        public static WriteLog logger;

        void log(string str)
        {
            if (logger != null)
            {
                logger.Invoke(str);
            }


        }

        /// <summary>
        /// Serialises the four read methods and sp_DataReceived, so only one of them at a time
        /// consumes bytes or touches header, payloadLen and readHeader. sendData does not take this
        /// lock.
        /// </summary>
        private object lockThis = new object();
        /// <summary>
        /// Sends the first length bytes of data over the link that isLan selects. Write failures,
        /// including a missing stream or a missing port, are caught here and not reported to the
        /// caller.
        /// </summary>
        public void sendData(byte[] data, int length)
        {

            byte[] buffer = new byte[length];
            // This copy runs outside the try, so a length larger than data.Length makes BlockCopy
            // throw to the caller before anything is sent.
            Buffer.BlockCopy(data, 0, buffer, 0, length);
            // Each byte is written as two lowercase hex digits and then parsed back, so buffer
            // ends up holding the bytes it started with. For example, {0x0A, 0xFF} with length 2
            // gives "0aff"; the new length is 4 / 2 = 2 and the bytes are 0x0A and 0xFF again.
            string sAry = "";
            for (int i = 0; i < length; i++)
            {
                sAry = sAry + string.Format("{0:x2}", buffer[i]);
            }
            length = sAry.Length / 2;
            buffer = new byte[length];
            for (int x = 0; x < sAry.Length - 1; x += 2)
            {
                string s = sAry.Substring(x, 2);
                buffer[x / 2] = Convert.ToByte(s, 16);
            }



            try
            {
                if (isLan)
                {
                    // GetStream throws when the client is not connected; the catch below absorbs
                    // that like any other write failure.
                    NetworkStream NetStream = client.GetStream();
                    NetStream.Write(buffer, 0, buffer.Length);
                }
                else
                {
                    sp.Write(buffer, 0, buffer.Length);
                }
            }
            catch (Exception E)
            {
            }
        }

        /// <summary>
        /// Returns the 16 bytes in header followed by the payloadLen + 20 bytes that come after the
        /// header on the stream, reading in chunks of at most 4096 bytes.
        /// </summary>
        private byte[] readLanFrame(NetworkStream ns, int payloadLen, DateTime T1)
        {
            // Rejects negative lengths and any length for which the full array of payloadLen + 36
            // bytes would exceed int.MaxValue. A header whose first byte is 0x80 or more produces
            // such a negative value when the length is decoded; under checked arithmetic it throws
            // an OverflowException at the decode step instead.
            if (payloadLen < 0 || payloadLen > int.MaxValue - 36)
            {
                throw new OverflowException();
            }
            // Example: header bytes 00 00 01 2C give payloadLen 300 and frameLen 320. The chunk
            // buffer is then 320 bytes, and a complete read returns 336 bytes.
            int frameLen = payloadLen + 20;
            byte[] chunk = new byte[Math.Min(frameLen, 4096)];
            using (MemoryStream frame = new MemoryStream())
            {
                // The header goes first because the parsers receive the whole frame including its
                // header, in the same layout the serial paths build in tempBuffer.
                frame.Write(header, 0, 16);
                int totalReadDataCount = 0;
                do
                {
                    // Never asks for more than the bytes still missing from this frame, so bytes
                    // belonging to the next frame stay on the stream.
                    int count = ns.Read(chunk, 0, Math.Min(chunk.Length, frameLen - totalReadDataCount));
                    if (count == 0)
                    {
                        // A zero-byte read means the peer closed the connection. The caller
                        // swallows this exception and then parses with a null frame.
                        throw new IOException("Connection closed by the remote host.");
                    }
                    frame.Write(chunk, 0, count);
                    totalReadDataCount += count;
                    TimeSpan TS3 = DateTime.Now - T1;
                    double ts3 = TS3.TotalSeconds;
                    // Time is measured from T1, the start of the header read, so the header and
                    // the body share one 300-second budget. When it runs out, the partial frame
                    // read so far is returned.
                    if (ts3 > 300)
                    {
                        break;
                    }
                } while (frameLen - totalReadDataCount != 0);
                return frame.ToArray();
            }
        }

        /// <summary>
        /// Waits for one response frame on the TCP client, parses it as a financial response,
        /// raises DataRecieved with the result and also returns it. When the client is not
        /// connected, it returns an empty RecievedData without raising the event.
        /// </summary>
        public RecievedData LanRecievedData()
        {
            lock (lockThis)
            {

                log("Starting Time :" + DateTime.Now);
                RecievedData rd = new RecievedData();
                byte[] charArray = null;

                int totalReadDataCount = 0;
                NetworkStream ns = null;

                if (client.Connected)
                {
                    bool isTimeOut = false;
                    bool isConnectionClosed = false;
                    try
                    {
                        DateTime T1 = DateTime.Now;
                        ns = client.GetStream();
                        // Five minutes in milliseconds, matching the 300-second limits below. A
                        // Read that waits this long throws, and the inner catch handles it.
                        ns.ReadTimeout = 5 * 60 * 1000;

                        do
                        {
                            try
                            {

                                int readCount = ns.Read(header, 0, 16 - totalReadDataCount);
                                // A return of 0 means the peer closed the connection, so the
                                // header loop stops at once.
                                if (readCount == 0)
                                {
                                    isConnectionClosed = true;
                                    break;
                                }
                                totalReadDataCount += readCount;

                                TimeSpan TS = DateTime.Now - T1;
                                double ts = TS.TotalSeconds;
                                // The elapsed-time check runs only after a successful read. A Read
                                // that blocks is bounded by ReadTimeout instead.
                                if (ts > 300)
                                {
                                    isTimeOut = true;
                                }
                            }
                            catch (Exception E)
                            {
                                // While the client still reports Connected, a failed read is
                                // simply retried. Once it reports disconnected, the loop keeps
                                // retrying until more than 300 seconds have passed since T1.
                                if (!client.Connected)
                                {


                                    TimeSpan TS2 = DateTime.Now - T1;
                                    double ts2 = TS2.TotalSeconds;
                                    if (ts2 > 300)
                                    {
                                        isTimeOut = true;
                                        if (!client.Connected)
                                        {
                                            isConnectionClosed = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        } while (totalReadDataCount != 16 && isConnectionClosed == false && isTimeOut == false);
                        totalReadDataCount = 0;
                        // Big-endian length taken from header bytes 0 to 3, decoded even if the
                        // loop above ended early. For example, 00 00 00 64 gives 100, so
                        // readLanFrame reads 120 more bytes. This local variable shadows the
                        // serial payloadLen field.
                        int payloadLen = (header[0] * 256 * 256 * 256) + (header[1] * 256 * 256) + (header[2] * 256) + header[3];

                        // Any exception from this call or from the header loop is swallowed by the
                        // empty catch, which leaves charArray null.
                        charArray = readLanFrame(ns, payloadLen, T1);

                    }
                    catch
                    {
                    }

                    if (charArray != null)
                    {
                        log("Recieved Data :" + BitConverter.ToString(charArray, 0));
                        log("Recieved Time :" + DateTime.Now);
                    }
                    else
                    {
                        log("Recieved Data :");
                        log("Recieved Time :" + DateTime.Now);
                    }
                    try
                    {
                        RecievedData rcvDataObj = new RecievedData();
                        // This flag is shared with the serial readers and stays true after this
                        // method returns. A later SpRecievedData or sp_DataReceived therefore
                        // treats a header as pending and reuses the payloadLen field instead of
                        // reading a new header.
                        readHeader = true;
                        if (readHeader)
                        {
                            readHeader = true;
                            // Header bytes 4 to 7 equal to 0x50 0x50 0x50 0x51 select
                            // parseFinancialResponse with argument 5; any other header uses 1.
                            // SpRecievedData and sp_DataReceived apply the same test.
                            if (header[4] == 0x50 && header[5] == 0x50 && header[6] == 0x50 && header[7] == 0x51)
                            {
                                rd = RD1.parseFinancialResponse(charArray, 5);
                            }
                            else
                            {
                                rd = RD1.parseFinancialResponse(charArray, 1);
                            }
                            // SetSatus sees both the header and the parsed transaction status. Its
                            // error fields are copied onto rd below rather than replacing rd.
                            rcvDataObj = RD1.SetSatus(header, rd.TransactionStatus);



                            if (!rcvDataObj.HasError)
                            {
                                // A closed connection overrides only a status that is not already
                                // an error, using code 133 from setErrorTransactionStatus. An
                                // error that SetSatus already reported is kept.
                                if (isConnectionClosed)
                                {
                                    rcvDataObj = RD1.setErrorTransactionStatus(133);

                                }

                            }
                            rd.HasError = rcvDataObj.HasError;
                            rd.ErrorCode = rcvDataObj.ErrorCode;
                            rd.ErrorMessage = rcvDataObj.ErrorMessage;
                            // When a serial port exists, its input is discarded too, even though
                            // this frame came over TCP.
                            if (rd.HasError && sp != null)
                            {
                                sp.DiscardInBuffer();
                            }

                            LogParsedData(rd);

                            DataRecievedArgs DRA = new DataRecievedArgs();
                            DRA.recievedData = rd;
                            OnDataRecieved(DRA);




                        }

                    }
                    catch (Exception E)
                    {
                        // Parse failures, including a null frame after a failed read, are reported
                        // through DataRecieved as an error object carrying only the exception
                        // message. The method still returns rd, which is the empty object if
                        // parseFinancialResponse itself threw.
                        DataRecievedArgs DRA = new DataRecievedArgs();
                        RecievedData rdErr = new RecievedData();
                        rdErr.ErrorMessage = E.Message;
                        rdErr.HasError = true;
                        DRA.recievedData = rdErr;
                        OnDataRecieved(DRA);
                    }
                }


                return rd;
            }
        }
        /// <summary>
        /// Reads one frame in the same way as LanRecievedData but parses it with
        /// parseInquiryResponse into one or more entries. It returns the entries, or null when the
        /// client is not connected or parsing throws; in both of those cases no event is raised.
        /// </summary>
        public RecievedData[] LanRecievedDataInquiry()
        {
            lock (lockThis)
            {
                log("Starting Time :" + DateTime.Now);
                RecievedData[] rdInq;
                byte[] charArray = null;
                int totalReadDataCount = 0;
                NetworkStream ns = null;

                if (client.Connected)
                {
                    bool isTimeOut = false;
                    bool isConnectionClosed = false;
                    try
                    {
                        DateTime T1 = DateTime.Now;
                        ns = client.GetStream();
                        ns.ReadTimeout = 5 * 60 * 1000;
                        do
                        {
                            try
                            {
                                int readCount = ns.Read(header, 0, 16 - totalReadDataCount);
                                if (readCount == 0)
                                {
                                    isConnectionClosed = true;
                                    break;
                                }
                                totalReadDataCount += readCount;
                                TimeSpan TS = DateTime.Now - T1;
                                double ts = TS.TotalSeconds;
                                if (ts > 300)
                                {
                                    isTimeOut = true;
                                }
                            }
                            catch (Exception E)
                            {
                                if (!client.Connected)
                                {


                                    TimeSpan TS2 = DateTime.Now - T1;
                                    double ts2 = TS2.TotalSeconds;
                                    if (ts2 > 300)
                                    {
                                        isTimeOut = true;
                                        if (!client.Connected)
                                        {
                                            isConnectionClosed = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        } while (totalReadDataCount != 16 && (isConnectionClosed == false) && isTimeOut == false);
                        totalReadDataCount = 0;
                        int payloadLen = (header[0] * 256 * 256 * 256) + (header[1] * 256 * 256) + (header[2] * 256) + header[3];
                        charArray = readLanFrame(ns, payloadLen, T1);

                    }
                    catch
                    {
                    }

                    if (charArray != null)
                    {
                        log("Recieved Data :" + BitConverter.ToString(charArray, 0));
                        log("Recieved Time :" + DateTime.Now);
                    }
                    else
                    {
                        log("Recieved Data :");
                        log("Recieved Time :" + DateTime.Now);
                    }
                    try
                    {
                        RecievedData rcvDataObj = new RecievedData();
                        readHeader = true;
                        if (readHeader)
                        {
                            readHeader = true;
                            rdInq = RD1.parseInquiryResponse(charArray);
                            // With several entries, each one gets its own SetSatus result and the
                            // connection-closed and timeout overrides are not applied. The event
                            // then carries the whole array in recievedDataInquiry.
                            if (rdInq.Length > 1)
                            {
                                for (int i = 0; i < rdInq.Length; i++)
                                {

                                    rcvDataObj = RD1.SetSatus(header, rdInq[i].TransactionStatus);
                                    rdInq[i].HasError = rcvDataObj.HasError;
                                    rdInq[i].ErrorCode = rcvDataObj.ErrorCode;
                                    rdInq[i].ErrorMessage = rcvDataObj.ErrorMessage;
                                    LogParsedData(rdInq[i]);
                                }
                            }
                            else
                            {

                                // An empty result makes rdInq[0] throw, and the catch turns that
                                // into a null return.
                                rcvDataObj = RD1.SetSatus(header, rdInq[0].TransactionStatus);
                                if (!rcvDataObj.HasError)
                                {
                                    // Only a status that is not already an error is overridden: a
                                    // closed connection gives 133, otherwise a timed-out header
                                    // read gives 132. LanRecievedData has no timeout override.
                                    if (isConnectionClosed)
                                    {
                                        rcvDataObj = RD1.setErrorTransactionStatus(133);
                                    }
                                    else
                                        if (isTimeOut)
                                        {
                                            rcvDataObj = RD1.setErrorTransactionStatus(132);
                                        }
                                }

                                rdInq[0].HasError = rcvDataObj.HasError;
                                rdInq[0].ErrorCode = rcvDataObj.ErrorCode;
                                rdInq[0].ErrorMessage = rcvDataObj.ErrorMessage;
                                LogParsedData(rdInq[0]);
                            }
                            // One entry is delivered in recievedData and several in
                            // recievedDataInquiry, so handlers have to check both fields.
                            if (rdInq.Length > 1)
                            {
                                DataRecievedArgs DRA = new DataRecievedArgs();
                                DRA.recievedDataInquiry = rdInq;

                                OnDataRecieved(DRA);
                            }
                            else
                            {
                                DataRecievedArgs DRA = new DataRecievedArgs();
                                DRA.recievedData = rdInq[0];
                                OnDataRecieved(DRA);
                            }
                            return rdInq;
                        }

                    }
                    catch (Exception E)
                    {
                        return null;
                    }
                }


                return null;
            }
        }
        /// <summary>
        /// Polls the serial buffer for a complete frame, parses it as a financial response, raises
        /// DataRecieved and returns the result. It waits up to 300 seconds for 16 header bytes and
        /// then up to 60 seconds for the body. Both waits spin on BytesToRead without sleeping.
        /// </summary>
        public RecievedData SpRecievedData()
        {
            lock (lockThis)
            {
                RecievedData rd = new RecievedData();
                int _errIndex = 0;
                try
                {
                    DateTime T1 = System.DateTime.Now;
                    while (sp.BytesToRead < 16)
                    {
                        TimeSpan TS = System.DateTime.Now - T1;
                        double ts = TS.TotalSeconds;
                        if (ts > 300)
                        {
                            break;
                        }
                    }
                    if (sp.BytesToRead >= 16)
                    {
                        RecievedData rcvDataObj = new RecievedData();
                        // A header left pending by an earlier call, by sp_DataReceived or by a LAN
                        // read is reused instead of reading a new one.
                        if (!readHeader)
                        {
                            int silen1 = 0;
                            while (silen1 < 16)
                            {
                                TimeSpan TS = System.DateTime.Now - T1;
                                double ts = TS.TotalSeconds;
                                if (ts > 300)
                                {
                                    break;
                                }
                                // SerialPort.Read can return fewer bytes than asked for, so silen1
                                // advances until all 16 are in. This timeout is measured from the
                                // start of the initial wait.
                                silen1 += sp.Read(header, silen1, 16 - silen1);
                            }
                            payloadLen = (header[0] * 256 * 256 * 256) + (header[1] * 256 * 256) + (header[2] * 256) + header[3];
                            readHeader = true;
                        }
                        // Ten minutes in milliseconds. The setting stays on the SerialPort, so it
                        // also applies to later Read calls from sp_DataReceived.
                        sp.ReadTimeout = 10 * 60 * 1000;
                        T1 = System.DateTime.Now;
                        do
                        {
                            TimeSpan TS = System.DateTime.Now - T1;
                            double ts = TS.TotalSeconds;
                            // The body gets only 60 seconds, counted from the T1 reset just above.
                            if (ts > 60)
                            {
                                break;
                            }
                        } while (sp.BytesToRead < payloadLen + 20);
                        if (readHeader)
                        {
                            // If the body did not arrive in time, nothing is read, no event is
                            // raised and the empty rd is returned. readHeader and payloadLen stay
                            // set, so the next reader of this port picks up the body of the same
                            // frame.
                            if (sp.BytesToRead >= payloadLen + 20)
                            {
                                readHeader = true;
                                byte[] tempBuffer;
                                // The parser receives 16 header bytes followed by payloadLen + 20
                                // body bytes. For example, a payloadLen of 100 gives a 136-byte
                                // buffer.
                                tempBuffer = new byte[payloadLen + 20 + 16];
                                Buffer.BlockCopy(header, 0, tempBuffer, 0, 16);
                                int tempSilen1 = 0; ;
                                while (tempSilen1 < payloadLen + 20)
                                {

                                    TimeSpan TS = System.DateTime.Now - T1;
                                    double ts = TS.TotalSeconds;
                                    if (ts > 300)
                                    {
                                        break;
                                    }
                                    tempSilen1 += sp.Read(tempBuffer, 16 + tempSilen1, payloadLen + 20 - tempSilen1);
                                }
                                // Cleared once the body has been consumed, so the next reader
                                // starts by reading a new header.
                                readHeader = false;

                                if (header[4] == 0x50 && header[5] == 0x50 && header[6] == 0x50 && header[7] == 0x51)
                                {
                                    rd = RD1.parseFinancialResponse(tempBuffer, 5);
                                }
                                else
                                {
                                    rd = RD1.parseFinancialResponse(tempBuffer, 1);
                                }
                                rcvDataObj = RD1.SetSatus(header, rd.TransactionStatus);
                                rd.HasError = rcvDataObj.HasError;
                                rd.ErrorCode = rcvDataObj.ErrorCode;
                                rd.ErrorMessage = rcvDataObj.ErrorMessage;
                                // On an error status, the rest of the serial input is dropped,
                                // which also keeps leftover bytes from being read as the next
                                // header.
                                if (rd.HasError)
                                {
                                    sp.DiscardInBuffer();
                                }

                                LogParsedData(rd);



                                DataRecievedArgs DRA = new DataRecievedArgs();
                                DRA.recievedData = rd;
                                OnDataRecieved(DRA);


                            }
                        }
                    }
                    else
                    {
                        // Fewer than 16 bytes arrived within 300 seconds, so rd is replaced by the
                        // error object that setError builds for errorTypes.Payload, and no event
                        // is raised.
                        _errIndex = Convert.ToInt16(PcPosClassLibrary.errorTypes.Payload);
                        rd = rd.setError(_errIndex);
                    }

                }
                catch (Exception E)
                {
                    // Exceptions are reported through DataRecieved as an error object carrying
                    // only the message. The returned rd is whatever it held when the exception
                    // occurred.
                    DataRecievedArgs DRA = new DataRecievedArgs();
                    RecievedData rdErr = new RecievedData();
                    rdErr.ErrorMessage = E.Message;
                    rdErr.HasError = true;
                    DRA.recievedData = rdErr;
                    OnDataRecieved(DRA);

                }
                return rd;
            }
        }
        /// <summary>
        /// Serial counterpart of LanRecievedDataInquiry, using the same waits as SpRecievedData. It
        /// returns the parsed entries, or null when the header or body did not arrive in time or an
        /// exception occurred. Unlike the LAN version, it applies no connection-closed or timeout
        /// status.
        /// </summary>
        public RecievedData[] SpRecievedDataInquiry()
        {
            lock (lockThis)
            {
                RecievedData[] rdInq = new RecievedData[5];
                try
                {
                    DateTime T1 = System.DateTime.Now;
                    while (sp.BytesToRead < 16)
                    {
                        TimeSpan TS = System.DateTime.Now - T1;
                        double ts = TS.TotalSeconds;
                        if (ts > 300)
                        {
                            break;
                        }
                    }
                    if (sp.BytesToRead >= 16)
                    {
                        RecievedData rcvDataObj = new RecievedData();
                        if (!readHeader)
                        {

                            int silen1 = 0;
                            while (silen1 < 16)
                            {
                                TimeSpan TS = System.DateTime.Now - T1;
                                double ts = TS.TotalSeconds;
                                if (ts > 300)
                                {
                                    break;
                                }
                                silen1 += sp.Read(header, silen1, 16 - silen1);
                            }
                            payloadLen = (header[0] * 256 * 256 * 256) + (header[1] * 256 * 256) + (header[2] * 256) + header[3];
                            readHeader = true;
                        }
                        sp.ReadTimeout = 10 * 60 * 1000;
                        T1 = System.DateTime.Now;
                        do
                        {
                            TimeSpan TS = System.DateTime.Now - T1;
                            double ts = TS.TotalSeconds;
                            if (ts > 60)
                            {
                                break;
                            }

                        } while (sp.BytesToRead < payloadLen + 20);

                        // If the body is still short after 60 seconds, the method falls through to
                        // return null with the header left pending.
                        if (readHeader && sp.BytesToRead >= payloadLen + 20)
                        {
                            readHeader = true;
                            byte[] tempBuffer;
                            tempBuffer = new byte[payloadLen + 20 + 16];
                            Buffer.BlockCopy(header, 0, tempBuffer, 0, 16);
                            int tempSilen1 = 0; ;
                            while (tempSilen1 < payloadLen + 20)
                            {
                                TimeSpan TS = System.DateTime.Now - T1;
                                double ts = TS.TotalSeconds;
                                if (ts > 300)
                                {
                                    break;
                                }
                                tempSilen1 += sp.Read(tempBuffer, 16 + tempSilen1, payloadLen + 20 - tempSilen1);
                            }
                            readHeader = false;
                            rdInq = RD1.parseInquiryResponse(tempBuffer);
                            if (rdInq.Length > 1)
                            {
                                for (int i = 0; i < rdInq.Length; i++)
                                {

                                    rcvDataObj = RD1.SetSatus(header, rdInq[i].TransactionStatus);
                                    rdInq[i].HasError = rcvDataObj.HasError;
                                    rdInq[i].ErrorCode = rcvDataObj.ErrorCode;
                                    rdInq[i].ErrorMessage = rcvDataObj.ErrorMessage;
                                    LogParsedData(rdInq[i]);
                                }
                            }
                            else
                            {

                                rcvDataObj = RD1.SetSatus(header, rdInq[0].TransactionStatus);
                                rdInq[0].HasError = rcvDataObj.HasError;
                                rdInq[0].ErrorCode = rcvDataObj.ErrorCode;
                                rdInq[0].ErrorMessage = rcvDataObj.ErrorMessage;
                                LogParsedData(rdInq[0]);
                            }
                            if (rdInq.Length > 1)
                            {
                                DataRecievedArgs DRA = new DataRecievedArgs();
                                DRA.recievedDataInquiry = rdInq;
                                OnDataRecieved(DRA);
                            }
                            else
                            {
                                DataRecievedArgs DRA = new DataRecievedArgs();
                                DRA.recievedData = rdInq[0];
                                OnDataRecieved(DRA);
                            }

                            return rdInq;
                        }
                    }
                    else
                    {
                        Convert.ToInt16(PcPosClassLibrary.errorTypes.Payload);
                        return null;

                    }

                }
                catch (Exception E)
                {
                    // Unlike the null returns above, an exception also raises DataRecieved with an
                    // error object before null is returned.
                    DataRecievedArgs DRA = new DataRecievedArgs();
                    RecievedData rdErr = new RecievedData();
                    rdErr.ErrorMessage = E.Message;
                    rdErr.HasError = true;
                    DRA.recievedData = rdErr;
                    OnDataRecieved(DRA);
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Runs on the SerialPort event thread when bytes arrive and, under lockThis, consumes a
        /// complete frame if one is buffered. If the body is not all there yet, it returns with
        /// readHeader still set; a later event or a SpRecievedData call finishes that frame. It
        /// never waits for bytes that are not yet buffered, apart from the 300-second read loops.
        /// </summary>
        private void sp_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            lock (lockThis)
            {
                try
                {
                    // Does nothing until at least 16 bytes are buffered.
                    if (((SerialPort)sender).BytesToRead >= 16)
                    {
                        RecievedData rcvDataObj = new RecievedData();
                        if (!readHeader)
                        {

                            int silen1 = 0;
                            DateTime T1 = System.DateTime.Now;
                            log("Starting Time :" + DateTime.Now);
                            while (silen1 < 16)
                            {

                                TimeSpan TS = System.DateTime.Now - T1;
                                double ts = TS.TotalSeconds;
                                if (ts > 300)
                                {
                                    break;
                                }
                                silen1 += sp.Read(header, silen1, 16 - silen1);

                            }
                            payloadLen = (header[0] * 256 * 256 * 256) + (header[1] * 256 * 256) + (header[2] * 256) + header[3];
                            readHeader = true;
                        }
                        if (readHeader)
                        {
                            if (sp.BytesToRead >= payloadLen + 20)
                            {
                                readHeader = true;
                                byte[] tempBuffer;
                                tempBuffer = new byte[payloadLen + 20 + 16];
                                Buffer.BlockCopy(header, 0, tempBuffer, 0, 16);
                                int tempSilen1 = 0;
                                // The 300-second limit for the body is counted from here, not from
                                // the header read.
                                DateTime T1 = System.DateTime.Now;
                                while (tempSilen1 < payloadLen + 20)
                                {

                                    TimeSpan TS = System.DateTime.Now - T1;
                                    double ts = TS.TotalSeconds;
                                    if (ts > 300)
                                    {

                                        break;
                                    }
                                    tempSilen1 += sp.Read(tempBuffer, 16 + tempSilen1, payloadLen + 20 - tempSilen1);
                                }
                                readHeader = false;
                                if (tempBuffer != null)
                                {
                                    log("Recieved Data :" + BitConverter.ToString(tempBuffer, 0));
                                    log("Recieved Time :" + DateTime.Now);
                                }
                                else
                                {
                                    log("Recieved Data :");
                                    log("Recieved Time :" + DateTime.Now);
                                }
                                RecievedData rdNew1 = null;
                                // Header bytes 4 and 5 equal to 0x0B 0x6C mark an inquiry
                                // response. It is parsed into entries, each entry gets its
                                // SetSatus status, and the result is delivered as an array or as a
                                // single entry. All other frames go to the financial branch with
                                // argument 5 or 1.
                                if (header[4] == 0x0B && header[5] == 0x6C)
                                {
                                    RecievedData[] rdNewArray;
                                    rdNewArray = RD1.parseInquiryResponse(tempBuffer);

                                    if (rdNewArray.Length > 1)
                                    {
                                        for (int i = 0; i < rdNewArray.Length; i++)
                                        {

                                            rcvDataObj = RD1.SetSatus(header, rdNewArray[i].TransactionStatus);

                                            rdNewArray[i].HasError = rcvDataObj.HasError;
                                            rdNewArray[i].ErrorCode = rcvDataObj.ErrorCode;
                                            rdNewArray[i].ErrorMessage = rcvDataObj.ErrorMessage;
                                            LogParsedData(rdNewArray[i]);


                                        }

                                        DataRecievedArgs DRA = new DataRecievedArgs();
                                        DRA.recievedDataInquiry = rdNewArray;
                                        OnDataRecieved(DRA);
                                    }
                                    else
                                    {

                                        rcvDataObj = RD1.SetSatus(header, rdNewArray[0].TransactionStatus);

                                        rdNewArray[0].HasError = rcvDataObj.HasError;
                                        rdNewArray[0].ErrorCode = rcvDataObj.ErrorCode;
                                        rdNewArray[0].ErrorMessage = rcvDataObj.ErrorMessage;
                                        LogParsedData(rdNewArray[0]);
                                        DataRecievedArgs DRA = new DataRecievedArgs();
                                        DRA.recievedData = rdNewArray[0];
                                        OnDataRecieved(DRA);


                                    }

                                }
                                else

                                    if (header[4] == 0x50 && header[5] == 0x50 && header[6] == 0x50 && header[7] == 0x51)
                                    {
                                        rdNew1 = RD1.parseFinancialResponse(tempBuffer, 5);
                                        rcvDataObj = RD1.SetSatus(header, rdNew1.TransactionStatus);
                                        rdNew1.HasError = rcvDataObj.HasError;
                                        rdNew1.ErrorCode = rcvDataObj.ErrorCode;
                                        rdNew1.ErrorMessage = rcvDataObj.ErrorMessage;
                                        if (rdNew1.HasError)
                                        {
                                            sp.DiscardInBuffer();
                                        }
                                    }

                                    else
                                    {
                                        rdNew1 = RD1.parseFinancialResponse(tempBuffer, 1);
                                        rcvDataObj = RD1.SetSatus(header, rdNew1.TransactionStatus);
                                        rdNew1.HasError = rcvDataObj.HasError;
                                        rdNew1.ErrorCode = rcvDataObj.ErrorCode;
                                        rdNew1.ErrorMessage = rcvDataObj.ErrorMessage;
                                        if (rdNew1.HasError)
                                        {
                                            sp.DiscardInBuffer();
                                        }
                                    }

                                // Inquiry frames have already raised their own event above, so
                                // they skip the financial logging and event.
                                if (header[4] == 0x0B && header[5] == 0x6C)
                                {
                                    return;
                                }

                                LogParsedData(rdNew1);
                                DataRecievedArgs DRAFinancial = new DataRecievedArgs();

                                DRAFinancial.recievedData = rdNew1;
                                OnDataRecieved(DRAFinancial);
                            }
                        }
                    }

                }

                catch (Exception E)
                {
                    DataRecievedArgs DRA = new DataRecievedArgs();
                    RecievedData rdErr = new RecievedData();
                    rdErr.ErrorMessage = E.Message;
                    rdErr.HasError = true;
                    DRA.recievedData = rdErr;
                    OnDataRecieved(DRA);
                }
            }
        }

        /// <summary>
        /// Writes one labelled line for each field of rcvDataObj, with nothing after the label when
        /// the field is null, and ends with a separator line. rcvDataObj itself must not be null.
        /// </summary>
        private void LogParsedData(RecievedData rcvDataObj)
        {
            log("Parsed Recieved Data :");
            if (rcvDataObj.Amount != null)
            {
                log("Amount :" + rcvDataObj.Amount.ToString());
            }
            else
            {
                log("Amount :");
            }
            if (rcvDataObj.CardNumber != null)
            {
                log("CardNumber :" + rcvDataObj.CardNumber.ToString());
            }
            else
            {
                log("CardNumber :");
            }
            if (rcvDataObj.Date != null)
            {
                log("Date :" + rcvDataObj.Date.ToString());
            }
            else
            {
                log("Date :");
            }
            log("ErrorCode :" + rcvDataObj.ErrorCode.ToString());
            if (rcvDataObj.ErrorMessage != null)
            {
                log("ErrorMessage :" + rcvDataObj.ErrorMessage.ToString());
            }
            else
            {
                log("ErrorMessage :");
            }
            log("Has Error :" + rcvDataObj.HasError.ToString());
            if (rcvDataObj.MerchantCode != null)
            {
                log("MerchantCode :" + rcvDataObj.MerchantCode.ToString());
            }
            else
            {
                log("MerchantCode :");
            }
            if (rcvDataObj.ReferenceNumber != null)
            {
                log("ReferenceNumber :" + rcvDataObj.ReferenceNumber.ToString());
            }
            else
            {
                log("ReferenceNumber :");
            }
            if (rcvDataObj.RequestCode != null)
            {
                log("RequestCode :" + rcvDataObj.RequestCode.ToString());
            }
            else
            {
                log("RequestCode :");
            }
            if (rcvDataObj.SequenceNumber != null)
            {
                log("SequenceNumber :" + rcvDataObj.SequenceNumber.ToString());
            }
            else
            {
                log("SequenceNumber :");
            }
            if (rcvDataObj.TerminalCode != null)
            {
                log("TerminalCode :" + rcvDataObj.TerminalCode.ToString());
            }
            else
            {
                log("TerminalCode :");
            }
            if (rcvDataObj.TransactionStatus != null)
            {
                log("TransactionStatus :" + rcvDataObj.TransactionStatus.ToString());
            }
            else
            {
                log("TransactionStatus :");
            }
            log("****************************************************");
        }
    }
}
