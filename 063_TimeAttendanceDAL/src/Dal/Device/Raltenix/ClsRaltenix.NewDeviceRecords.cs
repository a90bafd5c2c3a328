/*
 * Reads data from a Raltenix device through the Riss.Devices connection API and wraps each result
 * in a ReturnedSaveFuncInfoWithValue that also collects the status of every step. The record
 * methods open the device, get a connection, query one DeviceProperty, close the device, and
 * convert the raw Record list with RecordAllDevice.GetAllFromRiss under ContextGuid. Every query
 * writes into the shared _currentDevice and _extraData fields by ref, and the result is read back
 * from _extraData, so calls on one instance should not overlap. Exceptions are added to the
 * returned info and logged rather than rethrown.
 */
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using static PacketParser.Extensions;
using System.Threading.Tasks;
using Riss.Devices;
using PacketParser.BusinessLayer;
using Riss.Devices.Events;
using SmartAssembly.Attributes;
using TimeAttendanceDAL.Dal.Device;

namespace TimeAttendanceDevices.Raltenix
{
    public partial class ClsRaltenix
    {
        /// <summary>
        /// Passes the flag true as the property argument and casts _extraData to List&lt;Record&gt;
        /// only when GetProperty reports success; otherwise recordSet stays empty.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<List<RecordAllDevice>>> GetNewAttendanceRecordAsync()
        {
            bool __flgNewLogs = true;
            var recordSet = new List<Record>();

            var _returnedValue = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<List<RecordAllDevice>>();

            try
            {
                var __openDeviceReturnInfo = await OpenDeviceAsync();
                _returnedValue.AddReturnedValue(__openDeviceReturnInfo);

                // If opening fails, no connection is made and an empty record list is converted
                // below.
                if (__openDeviceReturnInfo.value)
                {
                    DeviceConnection __connectedDevicePower;

                    {
                        var returnedValue = await GetRaltenixDeviceConnection();

                        _returnedValue.AddReturnedValue(returnedValue);

                        __connectedDevicePower = returnedValue.value;
                    }

                    // Get the device Device attendance records
                    if (__connectedDevicePower.GetProperty(DeviceProperty.AttendanceRecords, __flgNewLogs, ref _currentDevice, ref _extraData))
                        recordSet = (List<Record>)_extraData;


                    {
                        // Reached only when no earlier step threw; its status is merged with the
                        // open and connection results.
                        var returnedValue = await CloseDeviceAsync();

                        _returnedValue.AddReturnedValue(returnedValue);
                    }
                }
            }
            catch (Exception __excep)
            {
                _returnedValue.AddReturnedValue(__excep);

                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(__excep);
            }

            // Runs outside the try, so value is set even after a caught exception, from whatever
            // recordSet holds at that point.
            _returnedValue.value = RecordAllDevice.GetAllFromRiss(ContextGuid, recordSet);

            return _returnedValue;
        }

        /// <summary>
        /// Same open, query, close sequence as GetNewAttendanceRecordAsync, but asks for
        /// DeviceProperty.AttendanceSuperLog.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<List<RecordAllDevice>>> GetNewSuperLog()
        {
            var _returnedValue = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<List<RecordAllDevice>>();

            try
            {
                bool __flgNewLogs = true;
                var recordSetOfEvent = new List<Record>();

                var _openDeviceReturnInfo = await OpenDeviceAsync();
                _returnedValue.AddReturnedValue(_openDeviceReturnInfo);

                if (_openDeviceReturnInfo.value)
                {
                    DeviceConnection __connectedDevicePower;


                    {
                        var returnedValue = await GetRaltenixDeviceConnection();

                        _returnedValue.AddReturnedValue(returnedValue);

                        __connectedDevicePower = returnedValue.value;
                    }

                    // Get new logs from the device
                    if (__connectedDevicePower.GetProperty(DeviceProperty.AttendanceSuperLog, __flgNewLogs, ref _currentDevice, ref _extraData))
                        recordSetOfEvent = (List<Record>)_extraData;


                    {
                        var __returnInfo = await CloseDeviceAsync();

                        _returnedValue.AddReturnedValue(__returnInfo);
                    }

                }

                // Conversion sits inside the try here, so a failure anywhere falls to the catch,
                // which sets an empty list instead.
                _returnedValue.value = RecordAllDevice.GetAllFromRiss(ContextGuid, recordSetOfEvent);
            }
            catch (Exception __excep)
            {
                // Ensures callers get an empty list rather than a missing value after an
                // exception.
                _returnedValue.value = new List<RecordAllDevice>();

                _returnedValue.AddReturnedValue(__excep);

                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(__excep);
            }

            return _returnedValue;
        }

        /// <summary>
        /// Uses the connection directly without calling OpenDeviceAsync or CloseDeviceAsync.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>> GetProductCodeAsync()
        {
            var _returnedValue = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<string>();

            try
            {
                {
                    var returnedValue = await GetRaltenixDeviceConnection();

                    _returnedValue.AddReturnedValue(returnedValue);

                    var __connectedDevice = returnedValue.value;

                    // The shared _extraProperty field is passed as the query argument.
                    var __flgSuccess = __connectedDevice.GetProperty(DeviceProperty.ProductCode, _extraProperty, ref _currentDevice, ref _extraData);

                    // The product code is taken from _extraData as left by GetProperty; a throw
                    // here is caught below, leaving value unset.
                    _returnedValue.value = _extraData.ToString();
                }
            }
            catch (Exception __excep)
            {
                _returnedValue.AddReturnedValue(__excep);

                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(__excep);
            }

            return _returnedValue;
        }
    }
}
