using PacketParser.EventArgs;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// پاسخ درخواست ثبت یک مشترک جدید که از سمت 
    /// شماره گیر از طریق پاکت ارسال میگردد پر میشود
    /// این کلاس تنها برای ارتباط بین پرداختیار و درگاه
    /// استفاده میگردد
    /// </summary>
    public class CustomerSaveResponse
    {
        /// <summary>
        /// A parameterless constructor leaves SaveResponses null, so readers must check it before
        /// enumerating.
        /// </summary>
        public CustomerSaveResponse()
        {
        }

        public CusTmpCmtRsp Status { get; set; }

        public string VerificationCode { get; set; }

        public string LineNumber { get; set; }

        public List<SaveResponse> SaveResponses { get; set; }

    }
}
