/*
 * Builds and checks time-limited unlock keys made of a lock serial followed by an expiry time in
 * Unix milliseconds. KeyValidatorAsync reads the first 12 characters as the serial, so the two
 * methods agree only when the serial is written as exactly 12 characters.
 */
using PacketParser.BusinessLayer;
using Serilog;
using System;
using System.Threading.Tasks;

namespace PacketParser.Access
{
    public class LockKeyGenerator
    {

        public async Task<string> KeyGeneratorAsync(long lockSerial)
        {
            try
            {
                // Expiry is 30 minutes from now; for serial 123456789012 and a millisecond value
                // of 5000 the key would be 1234567890125000.
                long expireDate = new DateTimeOffset(DateTime.Now.AddMinutes(30)).ToUnixTimeMilliseconds();
                string key = lockSerial + expireDate.ToString();
                return key;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return "Error";
            }
        }

        public async Task<ReturnedSaveFuncInfo> KeyValidatorAsync(string key, string lockSerial)
        {
            ReturnedSaveFuncInfo s = new ReturnedSaveFuncInfo();

            try
            {
                if (key.Contains(" "))
                {
                    s.AddError("رمز عبور نمی تواند شامل فاصله باشد. فاصله ها را پاک کنید");
                    return s;
                }

                if (key.Length < 12)
                {
                    s.AddError("رمز عبور باید حداقل 12 رقمی باشد");
                    return s;
                }

                string keyLockSerial = key.Substring(0, 12);
                string keyDateExpire = key.Replace(keyLockSerial, "");

                if (keyLockSerial != lockSerial)
                {
                    // There is no early return here, so a serial mismatch and an expired time can
                    // both be recorded on the same result.
                    s.AddError("سریال قفل با کلید منطبق نیست");
                }

                // A key of exactly 12 characters leaves an empty remainder, making Convert.ToInt64
                // throw FormatException, and too many digits throw OverflowException; the catch
                // turns both into messages.
                DateTime expireDateTime = DateTimeOffset.FromUnixTimeMilliseconds(Convert.ToInt64(keyDateExpire)).LocalDateTime;
                if (expireDateTime <= DateTime.Now)
                {
                    s.AddError("اعتبار رمز منقضی شده است");
                }
            }
            catch (Exception ex)
            {
                if (ex is OverflowException)
                {
                    s.AddError("رمز عبور غیر معتبر است");
                    return s;
                }

                if (ex is FormatException)
                {
                    s.AddError("فرمت رمز وارد شده معتبر نیست");
                    return s;
                }

                Log.Error(ex, "");
                s.AddReturnedValue(ex);
            }
            return s;
        }
    }
}
