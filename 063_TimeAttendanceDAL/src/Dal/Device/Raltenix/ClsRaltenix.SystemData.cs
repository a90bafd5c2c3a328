/*
 * Reads a device's stored counters and its clock, opening the device for each call and closing it
 * afterwards. Each method returns a ReturnedSaveFuncInfoWithValue that collects the result of
 * every awaited step and any exception, and its value is set even when a step fails. GetSystemData
 * reuses one connection to request nine counters in turn through the shared fields _extraProperty,
 * _currentDevice and _extraData, then stores the product code as the firmware version.
 * GetSystemTimeAsync follows the same open, read, close order for a single time value. Because
 * those fields belong to the instance, values left by one call are visible to the next.
 */
using System;
using System.Threading.Tasks;
using Riss.Devices;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using Nito.AsyncEx;
using System.IO.Ports;
using JallaLio;

namespace TimeAttendanceDevices.Raltenix
{
    public partial class ClsRaltenix
    {
        #region System

        /// <summary>
        /// متد گرفتن اطلاعات سیستم
        /// </summary>
        /// <returns></returns>
        public async Task<ReturnedSaveFuncInfoWithValue<SystemInfo>> GetSystemData()
        {
            // returnedValue is returned on every path. If the open fails, no counter is read and
            // all of them keep the SystemInfo defaults rather than -1.
            SystemInfo returnedValue = new SystemInfo();
            // Every step's result and any caught exception are added here. The method never
            // rethrows, so callers must inspect this object to find failures.
            ReturnedSaveFuncInfoWithValue<SystemInfo> innerMessage = new ReturnedSaveFuncInfoWithValue<SystemInfo>();
            // The flag is set after a successful open and cleared just before the normal close.
            // The catch uses it so that an exception thrown by that close does not lead to a
            // second close.
            bool deviceOpened = false;

            try
            {
                // The status stays NotReady if the open fails. It becomes NoData once the open
                // succeeds, and DataRead once any counter reply is four bytes long.
                _systemStatus = Systemcase.NotReady;
                // A false result skips the whole block, including CloseDeviceAsync, because no
                // device was opened.
                ReturnedSaveFuncInfoWithValue<bool> helpDevice = await OpenDeviceAsync();
                bool helpOBool = helpDevice.value;
                innerMessage.AddReturnedValue(helpDevice);
                if (helpOBool)
                {
                    deviceOpened = true;
                    _systemStatus = Systemcase.NoData;

                    #region اطلاعات ادمین تعداد
                    // _extraProperty selects which counter the ZKTECO_STATUS request returns. It
                    // stays set after this method ends, and GetSystemTimeAsync passes it as it
                    // finds it.
                    _extraProperty = DeviceZd100Status.Managers;
                    // The connection is fetched once here and reused for all nine counter requests
                    // and the product code.
                    ReturnedSaveFuncInfoWithValue<DeviceConnection> helpDeviceConnection = await GetRaltenixDeviceConnection();
                    innerMessage.AddReturnedValue(helpDeviceConnection);
                    DeviceConnection device = helpDeviceConnection.value;

                    // A failed request replaces the reply with an empty array, so the length check
                    // below stores -1.
                    if (!device.GetProperty(DeviceProperty.ZKTECO_STATUS, _extraProperty, ref _currentDevice, ref _extraData))
                        _extraData = new byte[0];

                    // A counter is accepted only as exactly four bytes, read as an Int32 in the
                    // machine's byte order. Any other length stores -1, so -1 means "not read",
                    // not zero; a failed read gives an empty reply, so it stores -1 rather than
                    // what the read before left in _extraData. If _extraData is not a byte array,
                    // the cast throws and the remaining counters are skipped.
                    byte[] outdata = (byte[])_extraData;
                    if (outdata.Length == 4)
                    {
                        // For example, the reply bytes 05 00 00 00 on a little-endian machine give
                        // a count of 5.
                        returnedValue.MangerCount = BitConverter.ToInt32(outdata, 0);
                        // DataRead is never reset. One good counter is enough to keep this status,
                        // even if every later counter stores -1.
                        _systemStatus = Systemcase.DataRead;
                    }
                    else
                        returnedValue.MangerCount = -1;
                    #endregion

                    #region اطلاعات کاربر تعداد
                    // Each of the following blocks repeats the request, length check and -1
                    // fallback with a different selector.
                    _extraProperty = DeviceZd100Status.Users;
                    if (!device.GetProperty(DeviceProperty.ZKTECO_STATUS, _extraProperty, ref _currentDevice, ref _extraData))
                        _extraData = new byte[0];

                    outdata = (byte[])_extraData;
                    if (outdata.Length == 4)
                    {
                        returnedValue.UserCount = BitConverter.ToInt32(outdata, 0);
                        _systemStatus = Systemcase.DataRead;
                    }
                    else
                        returnedValue.UserCount = -1;

                    #endregion

                    #region فینگر پرینت تعداد
                    _extraProperty = DeviceZd100Status.Fingerprints;
                    if (!device.GetProperty(DeviceProperty.ZKTECO_STATUS, _extraProperty, ref _currentDevice, ref _extraData))
                        _extraData = new byte[0];

                    outdata = (byte[])_extraData;
                    if (outdata.Length == 4)
                    {
                        returnedValue.FingerPrintCount = BitConverter.ToInt32(outdata, 0);
                        _systemStatus = Systemcase.DataRead;
                    }
                    else
                        returnedValue.FingerPrintCount = -1;
                    #endregion

                    #region پسورد تعداد
                    _extraProperty = DeviceZd100Status.Passwords;
                    if (!device.GetProperty(DeviceProperty.ZKTECO_STATUS, _extraProperty, ref _currentDevice, ref _extraData))
                        _extraData = new byte[0];

                    outdata = (byte[])_extraData;
                    if (outdata.Length == 4)
                    {
                        returnedValue.PasswordCount = BitConverter.ToInt32(outdata, 0);
                        _systemStatus = Systemcase.DataRead;
                    }
                    else
                        returnedValue.PasswordCount = -1;
                    #endregion

                    #region کارت Id تعداد
                    _extraProperty = DeviceZd100Status.Cards;
                    if (!device.GetProperty(DeviceProperty.ZKTECO_STATUS, _extraProperty, ref _currentDevice, ref _extraData))
                        _extraData = new byte[0];

                    outdata = (byte[])_extraData;
                    if (outdata.Length == 4)
                    {
                        returnedValue.CardIdCount = BitConverter.ToInt32(outdata, 0);
                        _systemStatus = Systemcase.DataRead;
                    }
                    else
                        returnedValue.CardIdCount = -1;
                    #endregion

                    #region ورود و خروج جدید تعدادین
                    // As in the blocks above, a successful read both stores the count and sets
                    // DataRead.
                    _extraProperty = DeviceZd100Status.NewlyAttendance;
                    if (!device.GetProperty(DeviceProperty.ZKTECO_STATUS, _extraProperty, ref _currentDevice, ref _extraData))
                        _extraData = new byte[0];

                    outdata = (byte[])_extraData;
                    if (outdata.Length == 4)
                    {
                        returnedValue.NewAttendanceCount = BitConverter.ToInt32(outdata, 0);
                        _systemStatus = Systemcase.DataRead;
                    }
                    else
                        returnedValue.NewAttendanceCount = -1;
                    #endregion

                    #region ورود و خروج کل تعداد
                    _extraProperty = DeviceZd100Status.AllAttendance;
                    if (!device.GetProperty(DeviceProperty.ZKTECO_STATUS, _extraProperty, ref _currentDevice, ref _extraData))
                        _extraData = new byte[0];

                    outdata = (byte[])_extraData;
                    if (outdata.Length == 4)
                    {
                        returnedValue.AllAttendanceCount = BitConverter.ToInt32(outdata, 0);
                        _systemStatus = Systemcase.DataRead;
                    }
                    else
                        returnedValue.AllAttendanceCount = -1;
                    #endregion

                    #region جدید Management تعداد
                    _extraProperty = DeviceZd100Status.NewlyManagement;
                    if (!device.GetProperty(DeviceProperty.ZKTECO_STATUS, _extraProperty, ref _currentDevice, ref _extraData))
                        _extraData = new byte[0];

                    outdata = (byte[])_extraData;
                    if (outdata.Length == 4)
                    {
                        returnedValue.NewManagmentCount = BitConverter.ToInt32(outdata, 0);
                        _systemStatus = Systemcase.DataRead;
                    }
                    else
                        returnedValue.NewManagmentCount = -1;
                    #endregion

                    #region جمع Management تعداد
                    // This is the last counter. After it, _extraData keeps this reply until the
                    // next request on the instance.
                    _extraProperty = DeviceZd100Status.AllManagement;
                    if (!device.GetProperty(DeviceProperty.ZKTECO_STATUS, _extraProperty, ref _currentDevice, ref _extraData))
                        _extraData = new byte[0];

                    outdata = (byte[])_extraData;
                    if (outdata.Length == 4)
                    {
                        returnedValue.AllManagmentCount = BitConverter.ToInt32(outdata, 0);
                        _systemStatus = Systemcase.DataRead;
                    }
                    else
                        returnedValue.AllManagmentCount = -1;
                    #endregion

                    #region نسخه فریمور
                    // The product code is stored unchanged as FirmwareVersion. If
                    // GetProductCodeAsync reports a failure, its message is still added to the
                    // collected results below.
                    ReturnedSaveFuncInfoWithValue<string> helpOReturnedSaveFuncInfoString = await GetProductCodeAsync();
                    string helpO = helpOReturnedSaveFuncInfoString.value;
                    innerMessage.AddReturnedValue(helpOReturnedSaveFuncInfoString);
                    returnedValue.FirmwareVersion = helpO;
                    #endregion

                    // The device is closed here on the success path. An exception thrown between
                    // open and here goes to the catch, which closes the device instead.
                    deviceOpened = false;
                    // A failed close only adds its message and does not change the counters that
                    // were already read.
                    ReturnedSaveFuncInfo helpClose = await CloseDeviceAsync();
                    innerMessage.AddReturnedValue(helpClose);
                }
            }
            catch (Exception ex)
            {
                // The exception is both recorded in the result and logged. Counters read before
                // the throw keep their values, and counters not reached keep the defaults.
                innerMessage.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // The device is closed here only when the open succeeded and the normal close was
                // not yet reached.
                if (deviceOpened)
                {
                    ReturnedSaveFuncInfo helpCloseOnError = await CloseDeviceAsync();
                    innerMessage.AddReturnedValue(helpCloseOnError);
                }
            }

            // The value is assigned after the try/catch, so partial data reaches the caller on
            // failure as well.
            innerMessage.value = returnedValue;
            return innerMessage;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<DateTime>> GetSystemTimeAsync()
        {
            // The default DateTime is returned when the open fails, when the property request
            // fails, or when the reply is not a DateTime.
            DateTime returnedValue = new DateTime();
            ReturnedSaveFuncInfoWithValue<DateTime> innerMessage = new ReturnedSaveFuncInfoWithValue<DateTime>();

            try
            {
                ReturnedSaveFuncInfoWithValue<bool> helpOpen = await OpenDeviceAsync();
                bool helpOOpen = helpOpen.value;
                innerMessage.AddReturnedValue(helpOpen);
                if (helpOOpen)
                {
                    ReturnedSaveFuncInfoWithValue<DeviceConnection> helpOpenDevice = await GetRaltenixDeviceConnection();
                    innerMessage.AddReturnedValue(helpOpenDevice);
                    DeviceConnection device = helpOpenDevice.value;
                    // _extraProperty is not set in this method, so the request carries whatever
                    // selector the field last held, for example AllManagement after GetSystemData
                    // has run.
                    if (device.GetProperty(DeviceProperty.SYSTEM_TIME, _extraProperty, ref _currentDevice, ref _extraData))
                    {
                        try
                        {
                            // The unboxing cast throws unless _extraData holds a boxed DateTime.
                            // The inner catch turns that case into the default value, so it never
                            // reaches the outer handler.
                            returnedValue = (DateTime)_extraData;
                        }
                        catch 
                        {
                            returnedValue = new DateTime();
                        }
                    }
                    // The close runs whether or not the time was read, but only when the open
                    // succeeded.
                    ReturnedSaveFuncInfo helpClose = await CloseDeviceAsync();
                    innerMessage.AddReturnedValue(helpClose);
                }
            }
            catch (Exception ex)
            {
                innerMessage.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // This handler has no open flag. It calls CloseDeviceAsync after any exception,
                // including one thrown by the open or by the close above.
                innerMessage.AddReturnedValue(await CloseDeviceAsync());
            };

            // The value is assigned after the handler, so the default DateTime is returned on any
            // failure.
            innerMessage.value = returnedValue;
            return innerMessage;
        }
        #endregion
    }
}
