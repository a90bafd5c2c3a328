/*
 * Packs a user's name, guid, password and access level into JSON and turns that JSON into a string
 * through Encryption with a fixed literal key. GetAccessLevel does the reverse and returns the
 * access level only when the stored name, guid and password match the given ones. ToJson and
 * FromJson wrap the Json helpers and return an empty string or null on failure. Because every
 * method catches and logs, callers get an empty string or null instead of an exception.
 */
using PacketParser.Access;
using PacketParser.Entities;
using System;
using PacketParser;

namespace AccountingDal.User
{
    public class CreateUserAccessProperty
    {
        public string Name { get; set; } = "";
        public Guid Guid { get; set; }
        public string Pass { get; set; } = "";
        public AccessLevel UserAccessLevel { get; set; }
        private static string ToJson(CreateUserAccessProperty obj)
        {
            using var monitor=new JaegerMonitor();
            try
            {
                return Json.ToStringJson(obj);
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex);
                return "";
            }
            finally
            {
            }
        }
        private static CreateUserAccessProperty? FromJson(string Json)
        {
            using var monitor=new JaegerMonitor();
            try
            {
                return PacketParser.Json.FromJson<CreateUserAccessProperty>(Json);
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
            finally
            {
            }
        }
      
        public static string SetAccessLevelString(string name, Guid guid, string pass, AccessLevel accessLevel)
        {
            using var monitor=new JaegerMonitor();
            try
            {
                // The JSON goes through Encryption.DecryptString with the same literal key that
                // GetAccessLevel uses. Any exception gives an empty string.
                return Encryption.DecryptString(ToJson(new CreateUserAccessProperty
                {
                    Name = name,
                    Guid = guid,
                    Pass = pass,
                    UserAccessLevel = accessLevel
                }), "ACCESS_KEY_PLACEHOLDER");
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex);
                return "";

            }
            finally
            {
            }
        }
        public static AccessLevel? GetAccessLevel(string name, Guid guid, string pass, string CryptoAccesslevel)
        {
            using var monitor=new JaegerMonitor();
            try
            {
                // A string that cannot be turned back or parsed gives null, through FromJson or
                // through the catch.
                var Json = FromJson(Encryption.DecryptString(CryptoAccesslevel, "ACCESS_KEY_PLACEHOLDER"));
                if (Json == null)
                    return null;
                // All three values must match exactly. String == is ordinal and case-sensitive, so
                // a name that differs only in case gives null.
                if (Json.Name == name && Json.Guid==guid && Json.Pass == pass)
                    return Json.UserAccessLevel;
                else
                    return null;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;

            }
            finally
            {
            }
        }
    }
}
