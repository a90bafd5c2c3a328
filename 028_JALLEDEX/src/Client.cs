/*
 * Runs a single request and response licensing handshake with a TCP server and stores the returned
 * values in shared static fields. ConnectAsync builds a message from the package, the client GUID
 * from ReturnId and the current time. It encrypts the message with one key, sends it, and decrypts
 * the reply with another key. RemoveSequrityOption splits the reply at the first '$', parses the
 * comma-separated prefix into the activation fields for the package, and returns the rest, which
 * must equal the sent plaintext. Failures are reported through notvalid and errorText rather than
 * exceptions, so callers read those fields after each call.
 */
using System;
using System.Net.Sockets;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace JALLEDEX
{
    public class Client
    {
        /// <summary>
        /// Encrypts outgoing messages; Ypass decrypts the server's reply.
        /// </summary>
        private static string Xpass = "XPASS_PLACEHOLDER";
        private static string Ypass = "YPASS_PLACEHOLDER";
        public static string ActiveCode = "";
        public static string SoftSerial = "";
        private static long _lkSerial = 0L;

        public static bool Showmessage;
        public static string ScaleNo = "";
        public static string BarcodeActiveCode = "";
        public static string TolidActiveCode = "";
        public static string SpecialActiveCode = "";

        public static string errorText = "";
        /// <summary>
        /// Reset at the start of each ConnectAsync and set by any failed check there or in
        /// RemoveSequrityOption.
        /// </summary>
        public static bool notvalid = false;

        public static long LkSerial
        {
            get { return _lkSerial;}
            // Each assignment also writes the serial to the registry through
            // CLSRegistry.WriteLKForErrorHandler, so every parsed reply touches the registry.
            set
            {
                _lkSerial = value;
                CLSRegistry.WriteLKForErrorHandler("LKSerial", value.ToString());
            }
        }

        public static async Task<bool> ConnectAsync(Package package, string ip, short port, bool PreCon = false)
        {
            notvalid = false;
            var clientSocket = new TcpClient();
            NetworkStream Stream;
            try
            {
                // The message is the package name, '@', the client GUID, '@', then DateTime.Now's
                // string followed directly by its millisecond count.
                string SendMessage = package + "@" + ReturnId(package).value + "@" + DateTime.Now +
                                     DateTime.Now.Millisecond;
                SendMessage = Text.FixString(SendMessage);
                // Keeps the normalised plaintext so that the server's echo can be compared with it
                // after decryption.
                var temp = SendMessage;
                try
                {
                    await clientSocket.ConnectAsync(ip, port);
                    Stream = clientSocket.GetStream();
                }
                catch (Exception ex1)
                {
                    clientSocket.Close();
                    notvalid = true;
                    // A PreCon caller shows its own not-connected dialog, so Showmessage is raised
                    // only for direct calls.
                    if (!PreCon)
                    {
                        Showmessage = true;
                    }
                    errorText = "برقراری ارتباط  با سرورامکان پذیر نمی باشد خطا در ایجاد کانکشن" + Environment.NewLine +
                                ex1.Message;
                    return false;
                }

                SendMessage = Encryption.EncryptData(SendMessage, Xpass);
                var by = System.Text.Encoding.ASCII.GetBytes(SendMessage);
                Stream.Write(by, 0, by.Length);
                Stream.Flush();
                // Waits a fixed second before reading; Read then blocks for up to 10 seconds.
                await Task.Delay(1000);
                Stream.ReadTimeout = 10000;
                var dc = 0;
                var dd = new byte[1025];
                // Only one Read call is made, so the reply is whatever arrived by then, up to 1024
                // bytes.
                dc = Stream.Read(dd, 0, 1024);
                if (dc == 0)
                {
                    notvalid = true;
                    errorText = "خطا در سمت کلاینت عدم دریافت  داده از سرور ";
                    Stream.Dispose();
                    clientSocket.Close();
                    return false;
                }

                // The whole buffer is decoded and then trimmed to the dc bytes actually read.
                string de = System.Text.Encoding.ASCII.GetString(dd);
                de = de.Substring(0, dc);
                if (string.IsNullOrEmpty(de))
                {
                    errorText = "خطا در تبدیل داده دریافتی از سرور ";
                    notvalid = true;
                    Stream.Dispose();
                    clientSocket.Close();
                    return false;
                }

                de = Encryption.DecryptString(de, Ypass);
                if (string.IsNullOrEmpty(de))
                {
                    errorText = "خطا در رمز گشایی داده ارسال شده از سرور ";
                    notvalid = true;
                    Stream.Dispose();
                    clientSocket.Close();
                    return false;
                }

                de = RemoveSequrityOption(de, package);
                // Any mismatch fails here, including an 'ERROR' reply or the empty string
                // RemoveSequrityOption returns on a short field list. The reply is shown in
                // errorText.
                if (de != temp)
                {
                    notvalid = true;
                    errorText = "از بروز بودن نرم افزار سرور اطمینان حاصل فرمائید" + Environment.NewLine + de;
                    Stream.Dispose();
                    clientSocket.Close();
                    notvalid = true;
                    return false;
                }

                clientSocket.Close();
                Stream.Dispose();
                return true;
            }
            catch (Exception ex1)
            {
                // Errors thrown while sending, reading or decrypting end here, and the socket is
                // closed.
                notvalid = true;
                errorText = ex1.Message;
                Log.Error(ex1, "");
                clientSocket.Close();
                return false;
            }
        }

        /// <summary>
        /// Parses the activation fields in front of the first '$' into static fields and returns
        /// the remaining echo. It may set notvalid while still returning a matching echo, so
        /// callers must check notvalid as well as the ConnectAsync result.
        /// </summary>
        private static string RemoveSequrityOption(string dataFromServer, Package package)
        {
            string current_dataFromServer = dataFromServer;
            try
            {
                // A reply containing 'ERROR' is returned whole, so it will not match the sent
                // message.
                if (dataFromServer.Contains("ERROR"))
                {
                    notvalid = true;
                    return dataFromServer;
                }

                string anothermsg = "";
                // For example, 'A1,42,S9$Lk@...' with Package.Lk sets ActiveCode 'A1', LkSerial 42
                // and SoftSerial 'S9', and returns 'Lk@...'. With no '$', IndexOf gives -1,
                // Substring throws, and the catch runs.
                anothermsg = dataFromServer.Substring(0, dataFromServer.IndexOf("$"));
                dataFromServer = dataFromServer.Remove(0, dataFromServer.IndexOf("$") + 1);
                if (package == Package.Lk)
                {
                    var items = anothermsg.Split(",".ToCharArray());
                    if (items.Length < 3)
                    {
                        notvalid = true;
                        return "";
                    }

                    ActiveCode = items[0];
                    LkSerial = Utilities.ParseToLong(items[1]);
                    SoftSerial = items[2];
                }
                else if (package == Package.Base)
                {
                    var items = anothermsg.Split(",".ToCharArray());
                    // Base expects six fields: active code, serial, soft serial, then the Tolid,
                    // Barcode and Special codes.
                    if (items.Length < 6)
                    {
                        notvalid = true;
                        return "";
                    }

                    ActiveCode = items[0];
                    LkSerial = Utilities.ParseToLong(items[1]);
                    SoftSerial = items[2];
                    TolidActiveCode = items[3];
                    BarcodeActiveCode = items[4];
                    SpecialActiveCode = items[5];
                }
                else if (package == Package.Tolid)
                {
                    var items = anothermsg.Split(",".ToCharArray());
                    if (items.Length < 3)
                    {
                        notvalid = true;
                        return "";
                    }

                    TolidActiveCode = items[0];
                    LkSerial = Utilities.ParseToLong(items[1]);
                    SoftSerial = items[2];
                }
                else if (package == Package.Special)
                {
                    var items = anothermsg.Split(",".ToCharArray());
                    if (items.Length < 3)
                    {
                        notvalid = true;
                        return "";
                    }

                    SpecialActiveCode = items[0];
                    LkSerial = Utilities.ParseToLong(items[1]);
                    SoftSerial = items[2];
                }
                else if (package == Package.BarCode)
                {
                    var items = anothermsg.Split(",".ToCharArray());
                    if (items.Length < 3)
                    {
                        notvalid = true;
                        return "";
                    }

                    BarcodeActiveCode = items[0];
                    LkSerial = Utilities.ParseToLong(items[1]);
                    SoftSerial = items[2];
                }
                else if (package == Package.Scale)
                {
                    var items = anothermsg.Split(",".ToCharArray());
                    // Scale needs a fourth field, the scale number.
                    if (items.Length < 4)
                    {
                        notvalid = true;
                        return "";
                    }

                    ActiveCode = items[0];
                    LkSerial = Utilities.ParseToLong(items[1]);
                    SoftSerial = items[2];
                    ScaleNo = items[3];
                }

                // The non-short-circuit | evaluates all three checks. ActiveCode is tested for
                // every package, so Tolid, Special and BarCode replies pass only if ActiveCode was
                // already set by an earlier call.
                if (ActiveCode.Length == 0 | LkSerial == 0 | SoftSerial.Length == 0)
                {
                    notvalid = true;
                }

                return dataFromServer;
            }
            catch (Exception ex)
            {
                // Logs both the original reply and the partly trimmed one. The returned text never
                // equals the sent message, so ConnectAsync fails.
                WebErrorLog.ErrorLogInstance.StartLog(ex,
                    $"dataFromServer:{current_dataFromServer}\r\ncurrent_dataFromServer:{dataFromServer}");
                notvalid = true;
                return "خطا در بازیابی اطلاعات فرستاده شده از سمت سرور" + ex.Message;
            }
        }
               
               
        /// <summary>
        /// Reads the package's registry object and gets its client GUID. If the GUID is empty, a
        /// new one is passed to SetGuidClient with the package, and the GUID is then read back as a
        /// string.
        /// </summary>
        private static ReturnedSaveFuncInfoWithValue<string> ReturnId(Package package)
        {
            ReturnedSaveFuncInfoWithValue<string> ret = new();
            try
            {
                var regObj = CLSRegistry.GetRegObject(package);
                ret.AddReturnedValue(regObj);
                RegistryObject objr = regObj.value;
                if (objr.GetGuidClient() == Guid.Empty)
                {
                    ret.AddReturnedValue(objr.SetGuidClient(Guid.NewGuid(), package));
                }

                ret.value = objr.GetGuidClient().ToString();
            }
            catch (Exception ex)
            {
                // An empty id does not stop ConnectAsync; the message is still sent with an empty
                // GUID.
                ret.value = "";
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
            }
            return ret;
        }
    }
}
