/*
 * A generic response envelope that carries a value alongside a list of detail messages, each with
 * a state. HasError reports whether any detail is in the Error state. AddReturnedValue turns an
 * exception into one such Error detail.
 */
using Newtonsoft.Json;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace PacketParser.DepartmentApiModel
{
    public class WebResponseModel<T>
    {
        /// <summary>
        /// Computed rather than stored, and kept out of JSON and XML output; it is false when
        /// Result is null or holds no Error entry.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public bool HasError => Result?.Any(p => p.State == ReturnedState.Error) ?? false;
        public List<WebResponseModelDetail> Result { get; set; }
        public T Value { get; set; }

        public WebResponseModel<T> AddReturnedValue(Exception exception, string descriptions = "",
                [CallerMemberName] string memberName = "",
                [CallerFilePath] string sourceFilePath = "",
                [CallerLineNumber] int sourceLineNumber = 0)
        {
            // Creates the list on first use, so a response deserialized without details can still
            // record errors.
            Result ??= new List<WebResponseModelDetail>();
            Result.Add(new WebResponseModelDetail() { Message = exception.Message, State = ReturnedState.Error });
            // Returns the same instance so calls can be chained.
            return this;
        }
    }

    public class WebResponseModelDetail
    {
        public string Message { get; set; }
        public string Key { get; set; }
        public ReturnedState State { get; set; }
    }
}
