using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using Microsoft.AspNetCore.SignalR.Client;
using Serilog;
using System;
using System.Threading.Tasks;

namespace ClientHub
{
    /// <summary>
    /// همدیگر SignalR کلاینت هاب مربوط به ارتباطات 
    /// یعنی همین سامانه وب سرویس SignalR این کلاینت هاب مربوط به ارتباطات 
    /// SignalR Client
    /// </summary>
    public class SmsNotificationClientHub : RetriableHubConnection, ISmsNotificationSignalRClient
    {
        #region event
        /// <summary>
        /// اطلاعات از سمت وب سرویس ارسال می شود در صورت دریافت برنامه
        /// Data recieved event
        /// </summary>
        public event Func<BaseSmsNotification, Task> DataRecieved;
        #endregion

        #region properties
        /// <summary>
        /// مجموعه کلیدها
        /// در حال حاضر مقدار آیدی حساب کاربری ذخیره میشود تا در وب سرویس بتوانیم با چک کردن نام ادرس آیپی و مقدار جی یو آی دی مطمئن شویم کاربر همان است که ادعا می کند و درخواستشون را لاگ کنیم
        /// در صورتی که جی یو آی در اینجا کلید خوانده شود کافی می باشد و نیازی به نام اکسترنال و ادرس آی پی نمی باشد
        /// </summary>
        public string ContextGuid { get; set; }
        #endregion

        #region constructor
        /// <summary>
        /// The guid is only stored here; nothing in this class sends it to the service.
        /// </summary>
        public SmsNotificationClientHub(string contextGuid, string endPointUrl, ILogger logger)
            : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region overrides
        /// <summary>
        /// راه اندازی اتصال
        /// initialize connection
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // "OnNotification" must match the method name the server sends on. The handler is
                // synchronous, so the Task from DataRecieved is not awaited and a subscriber's
                // failure is not observed here.
                Connection.On<BaseSmsNotification>("OnNotification",
                           e =>
                           {
                               // With no subscriber the notification is dropped. With several
                               // subscribers all of them run, but only the last one's Task is
                               // returned.
                               DataRecieved?.Invoke(e);
                           });
            }
            catch (Exception e)
            {
                // A registration failure is logged and swallowed, so the method still completes
                // and the connection has no handler.
                Log.Error(e, "");
            }

            return Task.CompletedTask;
        }
        #endregion
    }
}
