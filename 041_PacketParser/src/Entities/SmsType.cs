namespace PacketParser.Entities
{
  /// <summary>
  /// Implicit values: Gsm is 0 and WebSms is 1.
  /// </summary>
  public enum SmsType
  {
    Gsm,
    WebSms,
    // The name the SMS outbox's data layer (055 _SMSOutBox) gives the GSM modem channel.
    GMS = Gsm,
  }
}
