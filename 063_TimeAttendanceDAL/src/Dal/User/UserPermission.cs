/*
 * Keeps a user's password and own access level in an encrypted byte array, _userPermissionJson.
 * ConstructUserPermission decrypts and parses that array through UserAttendanceJsonConvert, or,
 * when it is null, takes the given userid and password. It then applies AccessLevelSelf to
 * AccessLevelMerg. ConvertToJsonAndEncrypt runs the reverse path. ToJson and
 * SetUserAttendanceProperty write and read the same property names, so the two must change
 * together. After a failed load, CheckPassWord refuses every password.
 */
namespace TimeAttendanceDAL.Dal.User
{
    using System;
    using System.Text;
    using Newtonsoft.Json;
    using PacketParser.Attendance.Access;
    using PacketParser.Entities;

    public partial class UserPermission
    {
        [JsonIgnore]
        public string ContextGuid { get; set; }
        /// <summary>
        /// The user id kept inside the encrypted data. When it is -1, SetPassword changes the
        /// password even without force.
        /// </summary>
        protected short PermissionUserID;
        /// <summary>
        /// Null means nothing is stored yet, and ConstructUserPermission then takes its own
        /// arguments.
        /// </summary>
        protected byte[] _userPermissionJson;
        /// <summary>
        /// Created on first read and has no setter; its contents change only through
        /// ApllyAndTwoClass in ConstructUserPermission.
        /// </summary>
        public AccessLevelClass AccessLevelMerg
        {
            get => _accessLevelMerg == null ? _accessLevelMerg = new AccessLevelClass() : _accessLevelMerg;
        }
        /// <summary>
        /// Setting null is allowed, but the next read replaces it with a new empty
        /// AccessLevelClass, so readers never see null.
        /// </summary>
        public AccessLevelClass AccessLevelSelf
        {
            get => _accessLevelSelf == null ? _accessLevelSelf = new AccessLevelClass() : _accessLevelSelf;
            set => _accessLevelSelf = value;
        }
        private AccessLevelClass _accessLevelMerg;
        private AccessLevelClass _accessLevelSelf;
        private string _password;
        private bool _permissionLoadFailed;

        /// <summary>
        /// ConvertToJsonAndEncrypt and ConstructUserPermission both use this value, so stored data
        /// decrypts only while it stays the same.
        /// </summary>
        private readonly string _passPhrase = "PASS_PHRASE_PLACEHOLDER";
        protected UserPermission(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Resets the failure flag before loading. If the data deserializes to null, the id,
        /// password and access level all keep their previous values.
        /// </summary>
        protected void ConstructUserPermission(string oldPass, short userid)
        {
            try
            {
                _permissionLoadFailed = false;
                if (_userPermissionJson != null)
                {
                    // The bytes are read as UTF-8, while ConvertToJsonAndEncrypt writes them as
                    // ASCII; the two agree for any text within ASCII.
                    string usAtJsonString = System.Text.Encoding.UTF8.GetString(_userPermissionJson);
                    string decryptedString = PacketParser.Encryption.DecryptString(usAtJsonString, _passPhrase);
                    var usAtModel = JsonConvert.DeserializeObject<UserAttendance>(decryptedString, new UserAttendanceJsonConvert(ContextGuid));
                    if (usAtModel != null)
                    {
                        usAtModel.ContextGuid = ContextGuid;
                        PermissionUserID = usAtModel.PermissionUserID;
                        // A 0 means the stored JSON had no id, so the caller's userid is used
                        // instead.
                        if (PermissionUserID == 0)
                            PermissionUserID = userid;
                        _password = usAtModel._password;
                        AccessLevelSelf = usAtModel.AccessLevelSelf;
                    }
                }
                else
                {
                    AccessLevelSelf = new AccessLevelClass();
                    PermissionUserID = userid;
                    _password = oldPass;
                }
                // Runs after either branch, so the merged level always reflects the
                // AccessLevelSelf just set.
                AccessLevelMerg.ApllyAndTwoClass(AccessLevelSelf);
            }
            catch (Exception exception)
            {
                _permissionLoadFailed = true;
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// Serializes this object through the UserAttendance converter, whose WriteJson casts the
        /// value to UserAttendance, then encrypts the JSON. On error _userPermissionJson keeps its
        /// previous bytes.
        /// </summary>
        protected void ConvertToJsonAndEncrypt()
        {
            try
            {
                string usAtJsonString = JsonConvert.SerializeObject(this, new UserAttendanceJsonConvert(ContextGuid));
                usAtJsonString = PacketParser.Encryption.EncryptData(usAtJsonString, _passPhrase);
                // ASCIIEncoding writes any character outside ASCII as '?'.
                ASCIIEncoding enc = new ASCIIEncoding();
                _userPermissionJson = enc.GetBytes(usAtJsonString);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||. A password matches either when both values are empty
        /// or null, or when they are exactly equal. For example, a stored null and a given ""
        /// match, while "abc" and "ABC" do not.
        /// </summary>
        protected bool CheckPassWord(string pass, short userid)
        {
            if (_permissionLoadFailed)
                return false;
            return string.IsNullOrEmpty(_password) && string.IsNullOrEmpty(pass) || _password == pass;
        }

        /// <summary>
        /// Without isForce, the password changes only while PermissionUserID is -1; in any other
        /// case the call does nothing.
        /// </summary>
        protected void SetPassword(string pass, bool isForce)
        {
            try
            {
                if (isForce)
                    _password = pass;
                else
                {
                    if (PermissionUserID == -1)
                        _password = pass;
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        /// <summary>
        /// Returns "" unless id matches the stored PermissionUserID.
        /// </summary>
        protected string GetPassword(short id)
        {
            return PermissionUserID == id ? _password : "";
        }
        /// <summary>
        /// Always writes PermissionUserID, and writes Password and accessLevel only when they are
        /// not empty. SetUserAttendanceProperty reads back exactly these three names.
        /// </summary>
        public void ToJson(ref JsonWriter writer)
        {
            try
            {
                writer.WriteStartObject();
                {
                    writer.WritePropertyName("PermissionUserID");
                    writer.WriteValue(PermissionUserID);
                }
                if (!string.IsNullOrEmpty(_password))
                {
                    writer.WritePropertyName("Password");
                    writer.WriteValue(_password);
                }
                if (!string.IsNullOrEmpty(AccessLevelSelf.ToString()))
                {
                    writer.WritePropertyName("accessLevel");
                    writer.WriteValue(AccessLevelSelf.ToString());
                }
                writer.WriteEndObject();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
        public static void SetUserAttendanceProperty(JsonReader reader, UserAttendance model)
        {
            // The reader must stand on a PropertyName token; Read then moves it onto the value
            // that the switch consumes. An unknown name leaves that value read but unused.
            string type = (string)reader.Value;
            reader.Read();
            try
            {
                switch (type)
                {
                    case "PermissionUserID":
                        // JSON integers arrive as long, so a value outside the short range throws
                        // here and is logged.
                        model.PermissionUserID = Convert.ToInt16(reader.Value);
                        break;
                    case "Password":
                        model._password = (string)reader.Value;
                        break;
                    case "accessLevel":
                        // A null or empty accessLevel leaves the model's current AccessLevelSelf
                        // in place.
                        if (reader.Value != null && reader.Value.ToString() != "")
                            model.AccessLevelSelf = AccessLevelClass.FromString((string)reader.Value);
                        break;
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
    }
}
