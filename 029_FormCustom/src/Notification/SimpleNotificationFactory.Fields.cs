namespace FormCustom.Notification
{
    public partial class SimpleNotificationFactory
    {
        /// <summary>The pop-up this context shows now; a new one is made when it is gone.</summary>
        private FrmSimpleNotification _frm;
    }
}
