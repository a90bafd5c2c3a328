/*
 * Parses a software serial by its length. 16- and 17-character serials start with a two-character
 * package code and a four-character version, and 17-character ones also end in a check digit. 10-,
 * 12- and 14-character serials are demo, with the 14-character form holding a version in its first
 * four characters; any other length is invalid. The constructor runs parseSerial once. Isvalid
 * starts true and is only cleared, by a bad length, a failed check digit, an unknown package code
 * or an exception.
 */
using System;
using PacketParser;
using Serilog;

namespace SharedActivation.LKLogics
{
    /// <summary>
    /// نرم افزار مورد لاكی موجود در نصب شب
    /// </summary>
    public class SoftWareSerial
    {
        public string SoftSerial
        {
            get { return _SoftSerial; }
        }

        /// <summary>
        /// معتبر بودن یا نبودن
        /// </summary>
        public bool Isvalid
        {
            get { return _Isvalid; }
        }

        private bool _Isvalid = true;
        private string _SoftSerial = "";

        /// <summary>
        /// سازنده كلاس 
        /// </summary>
        /// <param name="SerialNumber"></param>
        public SoftWareSerial(string SerialNumber)
        {
            parseSerial(SerialNumber);
        }

        /// <summary>
        /// Set only for 14-, 16- and 17-character serials; the other forms leave it null.
        /// </summary>
        public string Version { get; set; }

        public  PacketParser.Entities.Package   InstancePackage { get; set; }
       
        /// <summary>
        /// متد تجزیه سریال نامبر نرم افزار
        /// </summary>
        /// <param name="Serial"></param>
        public void parseSerial(string Serial)
        {
            // A null Serial makes the Length access throw, which the catch turns into an invalid
            // result.
            try
            {
                if (Serial.Length == 16)
                {
                    _SoftSerial = Serial;
                    string package = null;
                    string version = null;
                    package = Serial.Substring(0, 2);
                    version = Serial.Substring(2, 4);
                    Version = version;
                    InstancePackage = ParsePackage(package);
                }
                else if (Serial.Length == 10)
                {
                    //دمو
                    InstancePackage = PacketParser.Entities.Package.Demo;
                    _SoftSerial = Serial;
                }
                else if (Serial.Length == 14)
                {
                    _SoftSerial = Serial;
                    Version = Serial.Substring(0, 4);
                    InstancePackage = PacketParser.Entities.Package.Demo;
                }
                else if (Serial.Length == 12)
                {
                    //دمو جدید  با طول 12
                    _SoftSerial = Serial;
                    InstancePackage = PacketParser.Entities.Package.Demo;
                }
                else if (Serial.Length == 17)
                {
                    // The check digit is verified before anything is stored, so a failing
                    // 17-character serial leaves SoftSerial empty and InstancePackage at its
                    // default.
                    if (ValidCheckSum(Serial) == false)
                    {
                        _Isvalid = false;
                        return;
                    }

                    _SoftSerial = Serial;
                    string package = null;
                    string version = null;
                    package = Serial.Substring(0, 2);
                    version = Serial.Substring(2, 4);
                    Version = version;
                    InstancePackage = ParsePackage(package);
                }
                else
                {
                    _Isvalid = false;
                }
            }
            catch (Exception x)
            {
                Log.Error(x, "");
                _Isvalid =  false;
            }
        }

        /// <summary>
        /// متد بررسی مقدار چک سام سریال نمبر بر اساس مقدار 95 الگوریتم
        /// </summary>
        /// <param name="serial"></param>
        /// <returns></returns>
        private bool ValidCheckSum(string serial)
        {
            try
            {
                // Takes the 17th character as the check digit and weights the other 16 from the
                // right: the last digit times 3, the one before times 1, and so on alternately.
                // Non-digits are skipped without switching the weight. Example: for
                // 0000000000000001 only the final 1 counts, weighted 3, so the sum is 3, remaind
                // is 7 and 00000000000000017 passes.
                string checkSum = null;
                checkSum = serial.Substring(16, 1);
                serial = serial.Remove(16, 1);
                int factor = 0;
                int sum = 0;
                sum = 0;
                factor = 3;
                char[] charArray = serial.ToCharArray();

                // Reversing makes the weighting start at the rightmost digit.
                Array.Reverse(charArray);
                serial = new string(charArray);
                foreach (char ch in serial)
                {
                    if ((ch >= '0') & (ch <= '9'))
                    {
                        sum += ((short) Utilities.ParseToShort(ch.ToString())) * factor;
                        if (factor == 3)
                            factor = 1;
                        else
                            factor = 3;
                    }
                }

                // A sum that is a multiple of 10 gives 10 here, which the next check folds to 0.
                int remaind = 10 - (sum % 10);
                if (remaind >= 10)
                    remaind = 0;

                if (checkSum == remaind.ToString())
                    return true;
                else
                    return false;
            }
            catch (Exception x)
            {
                Log.Error(x, "");
                return false;
            }
        }

        /// <summary>
        /// بازگشت مقدار محصول
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public PacketParser.Entities.Package ParsePackage(string type)
        {
            try
            {
                // Only codes 01, 05 and 12 are recognised. Any other code clears Isvalid as a side
                // effect and returns Unknown.
                switch (type)
                {
                    case "01":
                        return PacketParser.Entities.Package.Demo;
                    case "05":
                        return PacketParser.Entities.Package.Solomon;
                    case "12": // اسپرسو
                        return PacketParser.Entities.Package.Espresso;
                }

                _Isvalid = false;
                return PacketParser.Entities.Package.Unknown;
            }
            catch (Exception x)
            {
                Log.Error(x, "");
                _Isvalid = false;
                return PacketParser.Entities.Package.Unknown;
            }
        }
    }
}
