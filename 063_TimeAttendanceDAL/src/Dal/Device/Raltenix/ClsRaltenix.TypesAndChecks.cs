using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Threading.Tasks;

namespace TimeAttendanceDevices.Raltenix
{
    /// <summary>  
    /// کلاس اصلی پیاده سازی سیستم های ایزن
    /// </summary>  
    public partial class ClsRaltenix
    {
        #region 1- Fields (5)

        /// <summary>
        /// نوع روش ارتباطی دستگاه
        /// </summary>  
        public enum CommunicatinTypeName
        { Serial,
          TcpIp,
          Usb,
          TypeError
        }

        /// <summary>
        /// مدل دستگاه
        /// </summary>  
        private enum ConnectionModel
        { Unknown,
          Zd100,
          Zd101,
          Zd2910,
          Zd3000
        }
        private enum DeviceZd100Status
        {
            /// <summary>
            /// مدیران
            /// </summary>
            Managers = 1,
            /// <summary>
            /// کاربران
            /// </summary>
            Users = 2,
            /// <summary>
            /// اثر انگشت ها
            /// </summary>
            Fingerprints = 3,
            /// <summary>
            /// پسورد ها
            /// </summary>
            Passwords = 4,
            /// <summary>
            /// مدیریت جدید
            /// </summary>
            NewlyManagement = 5,
            /// <summary>
            /// نمایش جدید
            /// </summary>
            NewlyAttendance = 6,
            /// <summary>
            /// کارت ها
            /// </summary>
            Cards = 7,
            /// <summary>
            /// تمام نمایش ها
            /// </summary>
            AllAttendance = 8,
            /// <summary>
            /// همه سجل های مدیریتی
            /// </summary>
            AllManagement = 9

        }



        /// <summary>
        /// اطلاعات سیستم دستگاه
        /// </summary>  
        public struct SystemInfo
        {
            /// <summary>
            /// تعداد مدیران ثبت شده در دستگاه
            /// </summary>  
            public int MangerCount;
            /// <summary>
            /// تعداد کاربران ثبت شده در دستگاه
            /// </summary>  
            public int UserCount;
            /// <summary>
            /// تعداد اثر انگشت های ثبت شده در دستگاه
            /// </summary>  
            public int FingerPrintCount;
            /// <summary>
            /// تعداد رمز های ثبت شده در دستگاه
            /// </summary>  
            public int PasswordCount;
            /// <summary>
            /// تعداد کارت های ثبت شده در دستگاه
            /// </summary>  
            public int CardIdCount;

            /// <summary>
            /// تعداد سجل های مدیریتی جدید ثبت شده در دستگاه
            /// </summary>  
            public int NewManagmentCount;

            /// <summary>
            /// تعداد نمایش های جدید ثبت شده در دستگاه
            /// </summary>  
            public int NewAttendanceCount;
            /// <summary>
            /// تعداد سجل های مدیریتی ثبت شده در دستگاه
            /// </summary>  
            public int AllManagmentCount;
            /// <summary>
            /// تعداد نمایش های ثبت شده در دستگاه
            /// </summary>  
            public int AllAttendanceCount;

            /// <summary>
            /// نخسه فریمور دستگاه
            /// </summary>  
            public string FirmwareVersion;

        }

        /// <summary>
        /// وضعیت سیستم
        /// </summary>  
        public enum Systemcase
        {
            Ready ,
            NotReady,
            NoData,
            DataRead,
            UserNotExist,
            UserExist,
            DataEdited,
            UserAdded ,
            SpaceIsFull,
            NotAllUser
        }

        /// <summary>
        /// اطلاعات کاربر
        /// </summary>  
        public struct UserInfo
        {
            /// <summary>
            /// حذف کاربران
            /// </summary>  
            public bool DeleteUser;
            /// <summary>
            /// تغییر آی دی
            /// </summary>  
            public bool ChangeId;


            /// <summary>
            /// چک کردن انگشت اول
            /// </summary>  
            public bool Finger1Check;
            /// <summary>
            /// چک کردن انگشت دوم
            /// </summary>  
            public bool Finger2Check;
            /// <summary>
            /// چک کردن انگشت سوم
            /// </summary>  
            public bool Finger3Check;
            /// <summary>
            /// چک کردن انگشت چهارم
            /// </summary>  
            public bool Finger4Check;
            /// <summary>
            /// چک کردن انگشت پنجم
            /// </summary>  
            public bool Finger5Check;
            /// <summary>
            /// چک کردن انگشت ششم
            /// </summary>  
            public bool Finger6Check;
            /// <summary>
            /// چک کردن انگشت هفتم
            /// </summary>  
            public bool Finger7Check;
            /// <summary>
            /// چک کردن انگشت هشتم
            /// </summary>  
            public bool Finger8Check;
            /// <summary>
            /// چک کردن انگشت نهم
            /// </summary>  
            public bool Finger9Check;
            /// <summary>
            /// چک کردن انگشت دهم
            /// </summary>  
            public bool Finger10Check;

            /// <summary>
            /// چک کردن سطح دسترسی
            /// </summary>  
            public bool PrivilegeCheck;
            /// <summary>
            /// چک کردن رمز کاربر
            /// </summary>  
            public bool PasswordCheck;
            /// <summary>
            /// چک کردن کارت کاربر
            /// </summary>  
            public bool CardIdCheck;


            /// <summary>
            /// سطح دسترسی
            /// </summary>  
            public UserPrivilege Privilege;

            /// <summary>
            /// آی دی کاربر
            /// </summary>  
            public Int64 Id;
            /// <summary>
            /// آی دی جدید کاربر
            /// </summary>  
            public Int64 NewId;

            /// <summary>
            /// نام کاربر
            /// </summary>  
            public string UserName;
            /// <summary>
            /// رمز کاربر
            /// </summary>  
            public string Password;
            /// <summary>
            /// کارت کاربر
            /// </summary>  
            public string CardId;



            /// <summary>
            /// انگشت اول
            /// </summary>  
            public string Finger1;
            /// <summary>
            /// انگشت دوم
            /// </summary>  
            public string Finger2;
            /// <summary>
            /// انگشت سوم
            /// </summary>  
            public string Finger3;
            /// <summary>
            /// انگشت چهارم
            /// </summary>  
            public string Finger4;
            /// <summary>
            /// انگشت پنجم
            /// </summary>  
            public string Finger5;
            /// <summary>
            /// انگشت ششم
            /// </summary>  
            public string Finger6;
            /// <summary>
            /// انگشت هفتم
            /// </summary>  
            public string Finger7;
            /// <summary>
            /// انگشت هشتم
            /// </summary>  
            public string Finger8;
            /// <summary>
            /// انگشت نهم
            /// </summary>  
            public string Finger9;
            /// <summary>
            /// انگشت دهم
            /// </summary>  
            public string Finger10;


        }

        /// <summary>
        /// سطح دسترسی های کاربران
        /// </summary>  
        public enum UserPrivilege
        {
            User,
            Manager,
            SuperManeger,
            Undefine
        }

        /// <summary>
        /// نوع عملیاتی که برای کاربر میشه انجام داد
        /// </summary>  
        public enum UserSetType
        {
            ChangeUserId,
            DeleteUser,
            ChangeUserName,
            DeleteUserName,
            ChangeUserPrivilege,
            SetFingerPrint1,
            DeleteFingerPrint1,
            SetFingerPrint2,
            DeleteFingerPrint2,
            SetFingerPrint3,
            DeleteFingerPrint3,
            SetFingerPrint4,
            DeleteFingerPrint4,
            SetFingerPrint5,
            DeleteFingerPrint5,
            SetFingerPrint6,
            DeleteFingerPrint6,
            SetFingerPrint7,
            DeleteFingerPrint7,
            SetFingerPrint8,
            DeleteFingerPrint8,
            SetFingerPrint9,
            DeleteFingerPrint9,
            SetFingerPrint10,
            DeleteFingerPrint10,
            SetAllFingerPrint,
            DeleteAllFingerPrint,
            ChangePassword,
            DeletePassword,
            ChangeCardId,
            DeleteCardId,
            SetAllInformation,
            CreateNewUser
        }

        #endregion Fields

        #region 3- Methods (1)

        #region 3.1- Public-Methods (1)

        #region 3.1.7- Check-Device (3)

        /// <summary>
        /// بررسی عملکرد دستگاه
        /// </summary>  
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<Systemcase>> SystemCheckAsync()
        {
            // The result starts as NotReady, so any path that does not reach a successful open,
            // including an exception, reports NotReady.
            var result = new PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<Systemcase>();
            var returnValue = Systemcase.NotReady;
            try
            {
                // Opening the device is itself the readiness test; nothing else is queried.
                var openResult= await OpenDeviceAsync();
               result.AddReturnedValue(openResult, ReturnedState.Success);
                if (openResult.value == true)
                {
                    returnValue = Systemcase.Ready;
                    // The device is closed only after a successful open, so a failed open never
                    // issues a close.
                    var closeDeviceResult = await CloseDeviceAsync();
                    result.AddReturnedValue(closeDeviceResult, ReturnedState.Success);
                }

                // The value is set even when the open fails, so callers always get a Systemcase
                // rather than the default.
                result.value = returnValue;

            }

            catch (Exception ex)
            {
                // Exceptions are recorded in the result and logged instead of thrown, so callers
                // must inspect the result rather than rely on a catch.
                result.AddReturnedValue(ex, "");
                result.value = returnValue;
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
            return result;

        }


        /// <summary>
        /// خاموش کردن دستگاه
        /// </summary>  
        /// <returns></returns>  
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> SystemPowerOffAsync()
        {
            // The value stays false unless the power-off command is actually sent.
            var result = new ReturnedSaveFuncInfoWithValue<bool>();

            try
            {
                var openResult = await OpenDeviceAsync();
                result.AddReturnedValue(openResult, ReturnedState.Success);

                // The power-off command is issued only after the device opened successfully;
                // otherwise the method returns false with the open result attached.
                if (openResult.value == true)
                {
                    // The extra data is reset to zero before the call because SetProperty receives
                    // it and the field is shared with other operations on this instance.
                    _extraData = 0;
                    var openDevice = await GetRaltenixDeviceConnection();

                    result.AddReturnedValue(openDevice, ReturnedState.Success);
                    // If the connection result is not a DeviceConnection, the cast yields null and
                    // the next call throws, which the catch turns into a logged failure.
                    var deiceConnection = openDevice.value as Riss.Devices.DeviceConnection;
                    deiceConnection.SetProperty(Riss.Devices.DeviceProperty.Power_OFF, null, _currentDevice, _extraData);
                    // True here means the command was sent without an exception, not that the
                    // device confirmed it turned off.
                    result.value = true;
                }
            }
            catch (Exception ex)
            {
                result.AddReturnedValue(ex, "");
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }

            return result;
        }


        #endregion

        #region 3.1.12- User-And-Device (1)

        /// <summary>
        /// بررسی وجود کاربر در دستگاه
        /// </summary>  
        /// <param name="userId">آی دی کاربر</param>  
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> UserCheckAsync(Int64 userId)
        {
            // The result is false unless at least one enroll type reports the user as existing.
            var result = new ReturnedSaveFuncInfoWithValue<bool>();
            var returnValue = false;
            try
            {
                // Enroll types 0 through 11 are probed in turn; the user counts as present as soon
                // as any one of them exists.
                for (int i = 0; i < 12; i++)
                {
                    // A fresh user object is built on every pass because GetProperty takes it by
                    // ref and may replace it.
                    _currentUser = new Riss.Devices.User { DIN = (ulong)userId };
                    Riss.Devices.Enroll nowEnroll = new Riss.Devices.Enroll {DIN= (ulong)userId, EnrollType = (Riss.Devices.EnrollType)i, Fingerprint = null };
                    _currentUser.Enrolls.Add(nowEnroll);
                    // The extra property and extra data are shared fields reset before each probe
                    // so a previous call does not leak into this one.
                    _extraProperty = true;
                    _extraData = null;

                    // A connection is requested on every iteration, so twelve lookups can happen
                    // for a user who is not enrolled.
                    var deviceConnectionResult = await GetRaltenixDeviceConnection();
                    result.AddReturnedValue(deviceConnectionResult, ReturnedState.Success);
                    Riss.Devices.DeviceConnection deviceConnection = deviceConnectionResult.value;
                    if (deviceConnection.GetProperty(Riss.Devices.UserProperty.Exist, _extraProperty, ref _currentUser, ref _extraData))
                    {
                        // The loop stops at the first match, leaving the remaining enroll types
                        // unchecked.
                        returnValue = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception anywhere in the probing reports the user as absent, even if an
                // earlier probe had found it.
                returnValue = false;
                result.AddReturnedValue(ex, "");
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }

            result.value = returnValue;
            return result;

        }
        #endregion

        #endregion

        #endregion
    }
}
