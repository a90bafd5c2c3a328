using PacketParser.Entities;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// Asks the server to recover a customer's password; the customer is looked up by these
    /// fields.
    /// </summary>
    public class CustomerPasswordRecoveryRequestEventArgs : BaseEventArgs
    {
        public string UserName { get; set; }
        public string MobileNumber { get; set; }
        public string Email { get; set; }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
