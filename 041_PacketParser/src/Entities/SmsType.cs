namespace PacketParser.Entities
{
  /// <summary>
  /// Implicit values: Gsm is 0 and WebSms is 1.
  /// </summary>
  public enum SmsType
  {
    Gsm,
    WebSms,
  }
}
