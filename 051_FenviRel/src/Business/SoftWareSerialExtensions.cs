using SharedActivation.LKLogics;

namespace FenviRel.Business
{
    /// <summary>
    /// The prefix SoftwareSerialManager writes before a new software serial's package code. A
    /// serial is "package (2) + version (4) + number (10) + check digit" = 17 characters, the
    /// longest length SoftWareSerial.parseSerial accepts and the one GetSoftwareSerial_AccountingAsync
    /// keeps; so the prefix is empty. SoftWareSerial (JallaLio) holds no such member yet; one
    /// written there later takes precedence.
    /// </summary>
    public static class SoftWareSerialExtensions
    {
        extension(SoftWareSerial)
        {
            public static string ActivationStaticVersion => "";
        }
    }
}
