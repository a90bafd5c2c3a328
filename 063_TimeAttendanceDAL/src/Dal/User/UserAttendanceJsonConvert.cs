/*
 * A Newtonsoft JsonConverter for UserAttendance. WriteJson emits a one-element array holding the
 * object that model.ToJson writes. ReadJson walks tokens until EndArray and passes each property
 * name to UserPermission.SetUserAttendanceProperty. The converter's ContextGuid is handed to every
 * UserAttendance it creates.
 */
namespace TimeAttendanceDAL.Dal.User
{
    using System;
    using System.Collections.Concurrent;
    using Newtonsoft.Json;
    using PacketParser.Entities;

    public class UserAttendanceJsonConvert : JsonConverter
    {
        [JsonIgnore]
        public string ContextGuid { get; set; }
        /// <summary>
        /// Static cache of one converter per context guid; nothing in this class ever removes an
        /// entry.
        /// </summary>
        private static ConcurrentDictionary<string, UserAttendanceJsonConvert> _dic = new ConcurrentDictionary<string, UserAttendanceJsonConvert>();
        /// <summary>
        /// If two threads miss at the same time, both create an instance, but TryAdd keeps only the
        /// first. The second caller still gets its own uncached converter.
        /// </summary>
        public static UserAttendanceJsonConvert GetInstance(string contextGuid)
        {
            if (_dic.TryGetValue(contextGuid, out UserAttendanceJsonConvert p))
                return p;
            else
            {
                p = new UserAttendanceJsonConvert(contextGuid);
                _dic.TryAdd(contextGuid, p);
                return p;
            }
        }
        public UserAttendanceJsonConvert(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// True for UserAttendance and for any type derived from it.
        /// </summary>
        public override bool CanConvert(Type objectType)
        {
            return ModelType.IsAssignableFrom(objectType);
        }

        private static readonly Type ModelType = typeof(UserAttendance);
        /// <summary>
        /// The value must be a UserAttendance. If the cast or ToJson fails, the error is logged and
        /// the writer may be left inside the array.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            try
            {
                UserAttendance model = (UserAttendance)value;
                writer.WriteStartArray();
                model.ToJson(ref writer);
                writer.WriteEndArray();
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }

        /// <summary>
        /// Ignores objectType and existingValue and always fills a new UserAttendance. StartObject
        /// is skipped, each PropertyName is handed to SetProperty, and EndArray returns the model.
        /// Other tokens, such as EndObject, fall through. If the input ends without an EndArray,
        /// the loop exits and the partly filled model is returned.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            UserAttendance model = new UserAttendance(ContextGuid);
            try
            {
                while (reader.Read())
                {
                    switch (reader.TokenType)
                    {
                        case JsonToken.StartObject:
                            break;
                        case JsonToken.PropertyName:
                            // This call also advances the reader onto the property's value, so the
                            // next Read moves on to the next property.
                            SetProperty(reader, model);
                            break;
                        case JsonToken.EndArray:
                            return model;
                    }
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
            return model;
        }

        /// <summary>
        /// Catches what SetUserAttendanceProperty throws before its own try, such as the cast of
        /// the property name.
        /// </summary>
        private static void SetProperty(JsonReader reader, UserAttendance model)
        {
            try
            {
                UserPermission.SetUserAttendanceProperty(reader, model);
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
        }
    }
}
