using PacketParser.Entities;
using System;

namespace BridaDor.bussiness
{
    /// <summary>
    /// بسته سازی اطلاعات خطای جمع آوری شده جهت ارسال به مرکز
    /// </summary>
    internal class ErrorLogPackedData
    {
        /// <summary>
        /// The signature joins class, function, level, source and version, so the same error at the
        /// same place gives the same string regardless of message or time. Error must not be null
        /// here.
        /// </summary>
        public string CalcHash()
        {
            return $"({this.Error.ClassName}).({this.Error.FuncName}),({this.Error.Level}),({this.Error.Source}),({this.Error.Version})";
        }

        public short DepId { get; set; }

        public WebErrorLog Error { get; set; }

        public string Ip { get; set; }

        public int UserId { get; set; }
    }
}
