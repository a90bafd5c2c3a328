/*
 * Hangup event data adding an int Cause and its text Cause_txt to the shared fields; the backing
 * fields act like plain auto-properties.
 */
namespace PacketParser.Entities.CRM.CallCenter.Asterisk
{
    public class AsteriskHangupEventArgs : BaseAsteriskEventArgs
    {
        private int _cause;
        private string _cause_txt;
        public int Cause
        {
            get => _cause;
            set => _cause = value;
        }

        public string Cause_txt
        {
            get => _cause_txt;
            set => _cause_txt = value;
        }
    }
}
