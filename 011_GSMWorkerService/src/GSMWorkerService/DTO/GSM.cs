using PacketParser.Entities;

namespace GSMWorkerService.DTO;

/// <summary>A GSM modem as the SMS service reports it to the desktops: its account, SIM and state.</summary>
public class GSM
{
    public int Id { get; set; }
    public string IMEI { get; set; }
    public string SenderNumber { get; set; } = "0";
    public bool SimNotActive { get; set; }
    public decimal GsmCrecit { get; set; }
    public DateTime? GsmUpdate { get; set; }
    public short GsmMaxSent { get; set; }
    public bool GSMPDUMode { get; set; }
    public bool GSM_On_Sendeng_Message { get; set; }
    public bool GSM_Connection { get; set; }
    public string GSMSignal { get; set; }

    /// <summary>Takes what the worker has just read from its modem, as SMSNet_Account.UpdateGsmAsync does for an account.</summary>
    public Task UpdateGsmAsync(string gsmSimNumber, decimal gsmsimCredit, bool gsmPDUMode, bool onsending, bool isConnect, string gsmSignal)
    {
        SenderNumber = gsmSimNumber;
        GsmCrecit = gsmsimCredit;
        GSMPDUMode = gsmPDUMode;
        GSM_On_Sendeng_Message = onsending;
        GSM_Connection = isConnect;
        GSMSignal = gsmSignal;
        GsmUpdate = DateTime.Now;
        return Task.CompletedTask;
    }
}
