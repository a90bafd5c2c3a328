using Newtonsoft.Json;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// ArgsInfo(Packet pack)
    /// pack.PacketContents=Json List<SaveResponse>
    /// </summary>
    public class SaveResponseEventArgs : BaseEventArgs
    {
        /// <summary>
        /// SaveResponses is excluded from JSON, so ToString never writes the decoded records; it
        /// writes only the base event fields.
        /// </summary>
        [JsonIgnore]
        public List<SaveResponse> SaveResponses{ get; set; }
        public SaveResponseEventArgs() { }
        /// <summary>
        /// PacketContents must hold a JSON array of SaveResponse; whatever Json.FromJson returns
        /// for empty or malformed content becomes SaveResponses unchecked.
        /// </summary>
        public SaveResponseEventArgs(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            this.ConnectionUniqueId = connectionUniqueId;
            this.Connection = connection;
            this.SaveResponses = Json.FromJson <List<SaveResponse>>(pack.PacketContents);
        }
        public override string ToString()
        {
            try
            {
                // A serialization failure is logged and turned into an empty string, so ToString
                // never throws here.
                return Json.ToStringJson(this);
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return "";
            }
        }
    }
    /// <summary>
    /// Generic counterpart for records keyed by TKey instead of an int id plus Guid; PacketContents
    /// must hold a JSON array of SaveResponse&lt;TKey&gt;.
    /// </summary>
    public class SaveResponseEventArgs<TKey> : BaseEventArgs
    {
        [JsonIgnore]
        public List<SaveResponse<TKey>> SaveResponses { get; set; }
        public SaveResponseEventArgs() { }
        public SaveResponseEventArgs(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            this.ConnectionUniqueId = connectionUniqueId;
            this.Connection = connection;
            this.SaveResponses = Json.FromJson<List<SaveResponse<TKey>>>(pack.PacketContents);
        }
        public override string ToString()
        {
            try
            {
                return Json.ToStringJson(this);
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return "";
            }
        }
    }
    /// <summary>
    /// Shared fields of one save confirmation; the defaults describe a successful save of no
    /// particular request part.
    /// </summary>
    public class BaseSaveResponse
    {
        /// <summary>
        /// بخش اطلاعاتی که نیاز به ذخیره 
        /// تاییدیه دارد
        /// </summary>
        public int PartitionId { get; set; }
        public override string ToString()
        {
            try
            {
                return Json.ToStringJson(this);
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                // Unlike the event args, this ToString rethrows after logging, so callers see the
                // serialization error.
                throw;
            }
        }
        /// <summary>
        /// این فیلد فقط جهت نمایش 
        /// کلاسی که درگیر ذخیره تایید بوده 
        /// استفاده میشود لطفا در هنگام مقدار دهی
        /// نوع کلاسی که درگیر ذخیره فایل بوده 
        /// برای مثال 
        /// CusIn
        /// ....
        /// وارد شود
        /// بهترین متد برای پر کردن این فیلد 
        /// استفاده از متد
        /// NameOf
        /// میباشد
        /// </summary>
        public string HostRefrenced { get; set; } = "";
        public DateTime Date { get; set; } = DateTime.Now;
        public string Shortmessage { get; set; } = "";
        public string Message { get; set; } = "";
        /// <summary>
        /// DefaultValue only informs serializers about the default; the initializer is what
        /// actually sets true on construction.
        /// </summary>
        [DefaultValue(true)]
        public bool SaveResultStatus { get; set; } = true;
        /// <summary>
        /// بسته ای که ارمال شده  
        /// </summary>
        [DefaultValue(-1)]
        public int RequestPart { get; set; } = -1;
        /// <summary>
        /// Guid.Empty means the confirmation is tied to no request.
        /// </summary>
        public Guid RequestRefrencedId { get; set; } = Guid.Empty;
    }
    /// <summary>
    /// کلاسی جهت تثبیت ذخیره رکوردها
    /// </summary>
    public class SaveResponse : BaseSaveResponse
    {
        /// <summary>
        /// اتکاء به رکورد
        /// برای مثال اسنادی که با موفقیت ذخیره شده
        /// </summary>
        public int ReferencedId { get; set; }
        public Guid Guid { get; set; } = Guid.Empty;
        /// <summary>
        /// The kind of record confirmed, for responses that carry several kinds (the sync of
        /// entities); default when the response names none.
        /// </summary>
        public Entities.EntityPart EntityPart { get; set; }
        public SaveResponse()
        {

        }
        /// <summary>
        /// Every argument is a plain assignment, so the catch only logs and the object is still
        /// returned.
        /// </summary>
        public SaveResponse(int referencedId,Guid guid,DateTime date,bool saveResultStatus,string shortMessage="",string message="")
        {
            try
            {
                this.ReferencedId = referencedId;
                this.Guid = guid;
                this.Date = date;
                this.SaveResultStatus = saveResultStatus;
                this.Shortmessage = shortMessage;
                this.Message = message;
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
           
        }
    }
    public class SaveResponse<TKey> : BaseSaveResponse
    {
        /// <summary>
        /// اتکاء به رکورد
        /// برای مثال اسنادی که با موفقیت ذخیره شده
        /// </summary>
        public TKey Key { get; set; }
        
        /// <summary>
        /// referencedId is accepted but never stored, and this type has no parameterless
        /// constructor.
        /// </summary>
        public SaveResponse(int referencedId, TKey key, DateTime date, bool saveResultStatus, string shortMessage = "", string message = "")
        {
            try
            {
                this.Key = key;
                this.Date = date;
                this.SaveResultStatus = saveResultStatus;
                this.Shortmessage = shortMessage;
                this.Message = message;
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
            }

        }
    }
}
