using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using ScaleWirelessApi.Dibal.Entities;
using System.Collections.Generic;
using System.Linq;
using Serilog;

namespace ScaleWirelessApi.Dibal
{
    public static class HardwareCommands
    {
        #region Extended Commands
        /// <summary>
        /// Sends the products (without listed to Dibal scales).
        /// </summary>
        ///<param name="scales">Array of Dibal scales.</param>
        ///<param name="items">Array of Dibal items.</param>   
        ///<returns>Send result [OK if it is successfull]</returns>
        [DllImport(@"Dibalscop.dll")]
        static extern IntPtr ItemsSend(DibalScale[] myScales,int numberScales, DibalItem[] myItems, int numberItems, int showWindow, int closeTime);
        /// <summary>
        /// Sends the products in taped format (without listed to Dibal scales).
        /// </summary>
        /// <param name="scales">Array of Dibal scales.</param>
        /// <param name="items">Array of Dibal items.</param>   
        /// <returns>Send result [OK if it is successfull]</returns>
        [DllImport(@"Dibalscop.dll")]
        static extern IntPtr ItemsSend2(DibalScale[] myScales, int numberScales, DibalItem2[] myItems, int numberItems, int showWindow, int closeTime);
        /// <summary>
        /// Sends the registers to scale.
        /// </summary>
        ///<param name="scales">Array of Dibal scales.</param>
        /// <param name="registers">Array of Dibal registers.</param>   
        ///<returns>Send result [OK if it is successfull]</returns>
        [DllImport(@"Dibalscop.dll")]
        static extern IntPtr RegistersSend(DibalScale[] myScales, int numberScales, DibalRegister[] myRegisters, int numberRegisters, int showWindow, int closeTime);
        /// <summary>
        /// Cleans Espro scales memory and reboots.
        /// </summary>
        /// <returns>Send result [OK if it is successfull]</returns>
        [DllImport(@"Dibalscop.dll")]
        static extern IntPtr DataSend();
        /// <summary>
        /// Cleans Espro scales memory (tared) and reboots.
        /// </summary>
        /// <returns>Send result [OK if it is successfull]</returns>
        [DllImport(@"Dibalscop.dll")]
        static extern IntPtr DataSend2();


        #endregion

        #region Universal Commands

        /// <summary>
        /// Reads a receipt from scale.
        /// </summary>
        /// <param name="serverHandle">Handler associated with one or more callbacks functions.For "simple" use you have to set this variable with 0. </param>
        /// <param name="register">Register to be read(ver 1.03 MAX_LENGTH_REGISTER = 130).</param>
        /// <param name="scaleIpAddress">Scale IP direction.</param>
        /// <param name="scalePortTx">Numeric scale port.</param>
        /// <param name="pcIpAddress">PC IP direction.Void variable for local scale.</param>
        /// <param name="pcPorRx">Numeric port for remote scale.Void variable for local scale.</param>
        /// <param name="timeOut">Max time in seconds for wait the "end receipt" before close the read daemon thread.Void variable for local scale.</param>
        /// <param name="pathLogs">Path fot get errors log file </param>
        /// <returns></returns>
        [DllImport(@"Dibalscop.dll")]
        static extern int ReadRegister(ref int serverHandle, byte[] register,
                    string scaleIpAddress, int scalePortTx,
                    string pcIpAddress, int pcPorRx, 
                    int timeOut, string pathLogs);

        /// <summary>
        /// Static method that allows cancel pending receipts in CEspro software.
        /// </summary>
        /// <param name="serverHandle">Handler associated with one or more callbacks functions.For "simple" use you have to set this variable with 0.</param>
        /// <param name="pathLogs">Error Log's path.</param>
        /// <returns></returns>
        [DllImport(@"Dibalscop.dll")]
        static extern int CancelReadRegister(ref int serverHandle, string pathLogs);
        #endregion

        /// <summary>
        /// Sends the products in extended format(allows sent the tara, EAN13 barcode).
        /// It sends the products to Disbal scales
        /// </summary>
        /// <param name="scales">Dibal scales</param>
        /// <param name="items">Dibal items in extended format</param>
        /// <returns>Send result</returns>
        public static ReturnedSaveFuncInfo SendFullProducts(IEnumerable<DibalScale> scales, IEnumerable<DibalItem2> items)
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            var arrayScale = scales.ToArray();
            var arrayItem = items.ToArray();
            try
            {
                IntPtr retPtr = ItemsSend2(arrayScale, arrayScale.Length, arrayItem, arrayItem.Length, 0, 0);//  myScales, myItems
                string retCode = Marshal.PtrToStringAnsi(retPtr);
                switch (retCode)
                {
                    case "OK":
                        break;
                    case "No commL.dll":
                        result = result.AddError("برای ارتباط با دیبال به فایل commL.dll نیاز است.");
                        break;
                    default:
                        result = result.AddError("عدم ارتباط با ترازوهای مقابل: " + retCode);
                        break;
                }
            }
            catch (ExternalException ex)
            {
                System.Console.WriteLine(ex.Message);
                return result.AddError(ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Sends the products in standard format.
        /// It sends the products to Disbal scales
        /// </summary>
        /// <param name="scales">Dibal scales</param>
        /// <param name="items">Dibal items in standard format</param>
        /// <returns>Send result</returns>
        public static ReturnedSaveFuncInfo SendCompactProducts(IEnumerable<DibalScale> scales, IEnumerable<DibalItem> items)
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            var arrayScale = scales.ToArray();
            var arrayItem = items.ToArray();
            try
            {
                IntPtr retPtr = ItemsSend(arrayScale, arrayScale.Length, arrayItem, arrayItem.Length, 0, 0);//  myScales, myItems
                string retCode = Marshal.PtrToStringAnsi(retPtr);
                switch (retCode)
                {
                    case "OK":
                        break;
                    case "No commL.dll":
                        result = result.AddError("برای ارتباط با دیبال به فایل commL.dll نیاز است.");
                        break;
                    default:
                        result = result.AddError("عدم ارتباط با ترازوهای مقابل: " + retCode);
                        break;
                }
            }
            catch (ExternalException ex)
            {
                System.Console.WriteLine(ex.Message);
                return result.AddError(ex.Message);
            }
            return result;
        }

        public static async Task<List<string>> ReadReceipts(string scaleIpAddress, int scaleTxPort, string pcIpAddress, int pcRxPort, ILogger logger)
        {
            try
            {
                #region read Dibal's receipt

                int serverHandle = 0;
                int readRetVal = 0;
                int registerCounter = 0;
                string res = string.Empty;
                bool finishReadRegister = false;
                byte[] byteArray = new byte[130];
                List<string> receipts = new List<string>();
                do
                {
                    logger.Verbose("Step from HardwareCommands.ReadReceipts");
                    Array.Clear(byteArray, 0, byteArray.Length);
                    readRetVal = ReadRegister(ref serverHandle, byteArray, scaleIpAddress, scaleTxPort, pcIpAddress, pcRxPort, 15, string.Empty);
                    logger.Information("Dibal's read receipt result is: {result}", DibalResultToString(readRetVal));
                    if (readRetVal == 1)
                    {
                        registerCounter++;
                        res = ConvertByteArrayToString(byteArray);
                        logger.Information(res);
                        receipts.Add(res);
                    }
                    else
                    {
                        finishReadRegister = true;
                    }

                } while (!finishReadRegister);

                return receipts;
                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private static string ConvertByteArrayToString(byte[] msgBytes)
        {
            try
            {
                string winfa = Encoding.Default.GetString(msgBytes);
                return Encoding.GetEncoding(Thread.CurrentThread.CurrentCulture.TextInfo.ANSICodePage).GetString(msgBytes);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns a string from Dibal output result.
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        private static string DibalResultToString(int result)
        {
            try
            {
                string resultDescription = string.Empty;
                switch (result)
                {
                    case 0:
                        resultDescription = "0.Waiting...Nothing to read";
                        break;
                    case 1:
                        resultDescription = "1.Reading register";
                        break;
                    case 2:
                        resultDescription = "2.Finished";
                        break;
                    case -1:
                        resultDescription = "-1. Inaccessible socket";
                        break;
                    case -2:
                        resultDescription = "-2.Scale ends communication";
                        break;
                    case -3:
                        resultDescription = "-3. Socket is not connected";
                        break;
                    case -4:
                        resultDescription = "-4.Net error";
                        break;
                    case -5:
                        resultDescription = "-5.Connection error";
                        break;
                    case -6:
                        resultDescription = "-6.Length of register < 2";
                        break;
                    case -7:
                        resultDescription = "-7. Logs file error";
                        break;
                    case -9:
                        resultDescription = "-9.ReadRegister Error";
                        break;
                    case -10:
                        resultDescription = "-10.Timeout without connection";
                        break;
                    case -11:
                        resultDescription = "-11.Connecting error";
                        break;
                    case -12:
                        resultDescription = "-12.Unexpected scale connection";
                        break;
                    case -13:
                        resultDescription = "-13.Logs file error";
                        break;
                    case -14:
                        resultDescription = "-14.Scale Ip format error";
                        break;
                    case -15:
                        resultDescription = "-15.PC Ip format error";
                        break;
                    case -19:
                        resultDescription = "-19.Open Server error";
                        break;
                    case -21:
                        resultDescription = "-21.Closing socket error";
                        break;
                    case -22:
                        resultDescription = "-22.Closing socket error";
                        break;
                    case -23:
                        resultDescription = "-23.Releasing resources error";
                        break;
                    case -24:
                        resultDescription = "-24.Pending registers error";
                        break;
                    case -25:
                        resultDescription = "-25.Logs file error";
                        break;
                    case -29:
                        resultDescription = "-29.Close Server error";
                        break;
                    case -30:
                        resultDescription = "-30.Cancelled";
                        break;
                    case -31:
                        resultDescription = "-31.FIN sending error";
                        break;
                    case -32:
                        resultDescription = "-32.Logs file error";
                        break;
                    case -39:
                        resultDescription = "-39.Canceling error";
                        break;
                }
                return resultDescription;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
