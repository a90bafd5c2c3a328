/*
 * Performs one request/reply handshake with a license server over TCP for a given package and
 * exposes what the reply contains through public properties. ConnectAsync gets or creates a client
 * GUID via ReturnIdAsync and sends an encrypted message made of package, GUID and timestamp. It
 * then reads a single reply, decrypts it and passes it to RemoveSequrityOption. That method moves
 * the fields before the first "$" into package-specific properties and returns the rest, which
 * must equal the plain message that was sent. Failures set IsNotValid and ErrorText and return
 * false rather than throwing.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.LkService;
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Text;
using EntityCache.LockService;

namespace EntityCache.Business.LkService
{
    public class LkClientBusiness
    {
        /// <summary>
        /// Xpass is the key for encrypting the outgoing message and Ypass the key for decrypting
        /// the reply.
        /// </summary>
        private static string Xpass = "<XPASS_PLACEHOLDER>";
        private static string Ypass = "<YPASS_PLACEHOLDER>";

        /// <summary>
        /// Set to true on every failure path and never reset here, so a reused instance keeps
        /// reporting invalid.
        /// </summary>
        public bool IsNotValid { get; private set; }
        /// <summary>
        /// Set only when the socket connection fails and the call was not a pre-connection.
        /// </summary>
        public bool IsShowMessage { get; private set; }
        public string ErrorText { get; private set; }
        /// <summary>
        /// Which of these values get filled depends on the package handled in RemoveSequrityOption;
        /// unmatched packages leave earlier values in place.
        /// </summary>
        public string ActiveCode { get; private set; }
        public string SoftSerial { get; private set; }
        public long LkSerial { get; private set; }
        public string TolidActiveCode { get; private set; }
        public string BarcodeActiveCode { get; private set; }
        public string SpecialActiveCode { get; private set; }
        public string ScaleNo { get; private set; }
        public string TaxActiveCode { get; private set; }
        public string AghsatActiveCode { get; private set; }
        public string Cheque_KhazaneActiveCode { get; private set; }
        public string CustomerClubActiveCode { get; private set; }
        public string ProductDepot_PishraftehActiveCode { get; private set; }
        public string ServiceActiveCode { get; private set; }
        public string VoiceCallActiveCode { get; private set; }
        public string ProductSerialActiveCode { get; private set; }
        public string MultiCurrencyActiveCode { get; private set; }

        /// <summary>
        /// Supplies the Environment used by ReturnIdAsync to read and store lock information.
        /// </summary>
        public ObdaDexInstances Instance
        {
            get;
            private set;
        }

        public LkClientBusiness(ObdaDexInstances instance)
        {
            this.Instance = instance;
        }

        /// <summary>
        /// Returns true only when the decrypted, stripped reply equals the sent plain message;
        /// preCon true keeps IsShowMessage unset on connection failure.
        /// </summary>
        public async Task<bool> ConnectAsync(Package package, string ip, short port, bool preCon = false)
        {

            TcpClient clientSocket = new TcpClient();
            try
            {

                var info = await ReturnIdAsync(package);
                string Id = info.value;
                // The millisecond count is appended directly to the date text, e.g. package
                // Accounting, id g and 7 ms give "Accounting@g@" followed by the date text and
                // then "7".
                string sendMessage = package.ToString() + "@" + Id + "@" + DateTime.Now.ToString() + DateTime.Now.Millisecond.ToString();
                sendMessage = PacketParser.Text.FixString(sendMessage);
                // temp keeps the fixed plain message so the server's echo can be compared after
                // decryption.
                string temp = sendMessage;
                NetworkStream tcpStream;
                try
                {
                    await clientSocket.ConnectAsync(ip, (int)port);
                    tcpStream = clientSocket.GetStream();
                }
                catch (Exception ex)
                {
                    // Closed here because this return bypasses the outer catch.
                    clientSocket.Close();
                    IsNotValid = true;
                    if (!preCon)
                        IsShowMessage = true;
                    ErrorText = "برقراری ارتباط  با سرورامکان پذیر نمی باشد خطا در ایجاد کانکشن" + System.Environment.NewLine + ex.Message;
                    return false;
                }

                sendMessage = PacketParser.Encryption.EncryptData(sendMessage, Xpass);
                byte[] outStream = Encoding.ASCII.GetBytes(sendMessage);
                tcpStream.Write(outStream, 0, outStream.Length);
                tcpStream.Flush();

                // Only one Read follows, so only what has arrived after this one-second wait (up
                // to 1024 bytes) is used.
                await Task.Delay(1000);

                // If 10000 ms pass without data, Read throws an IOException, which the outer catch
                // turns into a false result.
                tcpStream.ReadTimeout = 10000;
                int numberOfBytesRead = 0;
                byte[] message = new byte[1024 + 1];
                numberOfBytesRead = tcpStream.Read(message, 0, 1024);

                if (numberOfBytesRead == 0)
                {
                    IsNotValid = true;
                    ErrorText = "خطا در سمت کلاینت عدم دریافت  داده از سرور ";
                    tcpStream.Dispose();
                    clientSocket.Close();
                    return false;
                }

                // The whole buffer is decoded and then cut to the bytes actually read; ASCII maps
                // one byte to one character, so the lengths agree.
                string dataFromServer = System.Text.Encoding.ASCII.GetString(message);
                dataFromServer = dataFromServer.Substring(0, numberOfBytesRead);
                if (string.IsNullOrEmpty(dataFromServer))
                {
                    ErrorText = "خطا در تبدیل داده دریافتی از سرور ";
                    IsNotValid = true;
                    tcpStream.Dispose();
                    clientSocket.Close();
                    return false;
                }

                dataFromServer = PacketParser.Encryption.DecryptString(dataFromServer, Ypass);
                if (string.IsNullOrEmpty(dataFromServer))
                {
                    ErrorText = "خطا در رمز گشایی داده ارسال شده از سرور ";
                    IsNotValid = true;
                    tcpStream.Dispose();
                    clientSocket.Close();
                    return false;
                }

                // The result is the text after the first "$", the whole text if it contains
                // "ERROR", an empty string for too few fields, or an error message; only a correct
                // echo passes the comparison.
                dataFromServer = RemoveSequrityOption(dataFromServer, package);
                if (dataFromServer != temp)
                {
                    ErrorText = "از بروز بودن نرم افزار سرور اطمینان حاصل فرمائید" + System.Environment.NewLine + dataFromServer;
                    tcpStream.Dispose();
                    clientSocket.Close();
                    IsNotValid = true;
                    return false;
                }
                clientSocket.Close();
                tcpStream.Dispose();
                return true;

            }
            catch (Exception ex)
            {
                IsNotValid = true;
                ErrorText = ex.Message;
                Serilog.Log.Error(ex, "");
                clientSocket.Close();
                return false;
            }
        }

        /// <summary>
        /// Returns the client GUID stored in the lock information for the package. When GuidClient
        /// is missing or equals Guid.Empty, a new GUID is generated and saved so that later calls
        /// reuse it. On an exception the value is an empty string, and the message then carries no
        /// id.
        /// </summary>
        private async Task<ReturnedSaveFuncInfoWithValue<string>> ReturnIdAsync(Package package,
            System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        {
            ReturnedSaveFuncInfoWithValue<string> ret = new ReturnedSaveFuncInfoWithValue<string>();
            try
            {
                var info = await Instance.Environment.GetLockInformationAsync(package, token);
                ret.AddReturnedValue(info, ReturnedState.Normal);
                LockInformation regObject = info.value;
                if (string.IsNullOrEmpty(regObject.GuidClient) || regObject.GuidClient == Guid.Empty.ToString())
                {
                    regObject.GuidClient = Guid.NewGuid().ToString();
                    ret.AddReturnedValue(await Instance.Environment.SetLockInformationAsync(regObject, package, token),
                        ReturnedState.Normal);
                }
                ret.value = regObject.GuidClient.ToString();
            }
            catch (Exception ex)
            {
                ret.value = "";
                ret.AddReturnedValue(ex);
                Serilog.Log.Error(ex, "");
            }
            return ret;
        }

        /// <summary>
        /// A null value gives 0, and text that ParseToLong cannot read also defaults to 0; a 0
        /// serial makes RemoveSequrityOption mark the result invalid.
        /// </summary>
        private static long Parse(string value)
        {
            return value == null ? 0L : PacketParser.Utilities.ParseToLong(value, 0L);
        }

        /// <summary>
        /// Parses the reply header into properties and returns the payload that ConnectAsync
        /// compares with what was sent.
        /// </summary>
        private string RemoveSequrityOption(string dataFromServer, Package package)
        {
            string ret = dataFromServer;
            try
            {
                if (dataFromServer.Contains("ERROR"))
                {
                    IsNotValid = true;
                    return dataFromServer;
                }

                string firstSectionOfData = "";
                // Without a "$", IndexOf returns -1 and Substring throws; the catch below then
                // returns an error text.
                firstSectionOfData = dataFromServer.Substring(0, dataFromServer.IndexOf("$"));
                // For example, "A1,55,S9$hello" gives a header of "A1,55,S9" and a remainder of
                // "hello".
                dataFromServer = dataFromServer.Remove(0, dataFromServer.IndexOf("$") + 1);



                string[] dataMembers;
                switch (package)
                {
                    default:
                        break;

                    // Needs at least code, lock serial and software serial, in that order; extra
                    // fields are ignored.
                    case Package.Accounting:
                        dataMembers = firstSectionOfData.Split(",".ToCharArray());
                        if (dataMembers.Length < 3)
                        {
                            IsNotValid = true;
                            return "";
                        }
                        ActiveCode = dataMembers[0];
                        LkSerial = Parse(dataMembers[1]);

                        SoftSerial = dataMembers[2];
                        break;

                    // ActiveAll adds the production, barcode and special codes as fields 4 to 6,
                    // so it needs six fields.
                    case Package.ActiveAll:
                        dataMembers = firstSectionOfData.Split(",".ToCharArray());
                        if (dataMembers.Length < 6)
                        {
                            IsNotValid = true;
                            return "";
                        }
                        ActiveCode = dataMembers[0];
                        LkSerial = Parse(dataMembers[1]);
                        SoftSerial = dataMembers[2];
                        TolidActiveCode = dataMembers[3];
                        BarcodeActiveCode = dataMembers[4];
                        SpecialActiveCode = dataMembers[5];
                        break;

                    case Package.Tolid:
                        dataMembers = firstSectionOfData.Split(",".ToCharArray());
                        if (dataMembers.Length < 3)
                        {
                            IsNotValid = true;
                            return "";
                        }
                        // This case sets TolidActiveCode, not ActiveCode, so the check below sees
                        // whatever ActiveCode already held.
                        TolidActiveCode = dataMembers[0];
                        LkSerial = Parse(dataMembers[1]);
                        SoftSerial = dataMembers[2];
                        break;

                    case Package.SpecialActiveCode:
                        dataMembers = firstSectionOfData.Split(",".ToCharArray());
                        if (dataMembers.Length < 3)
                        {
                            IsNotValid = true;
                            return "";
                        }
                        SpecialActiveCode = dataMembers[0];
                        LkSerial = Parse(dataMembers[1]);
                        SoftSerial = dataMembers[2];
                        break;

                    case Package.BarCode:
                        dataMembers = firstSectionOfData.Split(",".ToCharArray());
                        if (dataMembers.Length < 3)
                        {
                            IsNotValid = true;
                            return "";
                        }
                        BarcodeActiveCode = dataMembers[0];
                        LkSerial = Parse(dataMembers[1]);
                        SoftSerial = dataMembers[2];
                        break;

                    // The fourth field is stored as ScaleNo.
                    case Package.Mozuni:
                        dataMembers = firstSectionOfData.Split(",".ToCharArray());
                        if (dataMembers.Length < 4)
                        {
                            IsNotValid = true;
                            return "";
                        }
                        ActiveCode = dataMembers[0];
                        LkSerial = Parse(dataMembers[1]);
                        SoftSerial = dataMembers[2];
                        ScaleNo = dataMembers[3];
                        break;
                }

                // The non-short-circuit | evaluates all three parts, so a null ActiveCode or
                // SoftSerial throws and is handled by the catch.
                if ((ActiveCode.Length == 0 | LkSerial == 0 | SoftSerial.Length == 0))
                {
                    IsNotValid = true;
                }

                return dataFromServer;
            }
            catch (Exception ex)
            {
                // Logs both the original text and the partly trimmed text to show where parsing
                // stopped.
                Serilog.Log.Error(ex, "dataFromServer:" + ret + "\r\n current_dataFromServer:" + dataFromServer);
                IsNotValid = true;
                // This text never equals the sent message, so ConnectAsync reports failure.
                return "خطا در بازیابی اطلاعات فرستاده شده از سمت سرور" + ex.Message;
            }
        }
    }
}
