using System;

namespace PacketParser.BusinessLayer.Models.Account
{
    public class TafsilNumberModel
    {
        public Guid Guid { get; set; }
        public long Code { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Mobile and Phone are numbers, so a leading zero in the dialled form is not kept.
        /// </summary>
        public long Mobile { get; set; }
        public long Phone { get; set; }
        public string Address { get; set; }
        /// <summary>
        /// برای مشتریانی که واقعا برگه می خرند
        /// این فیلد ست می شود
        /// برای شرکت ها در صورتی که حتی یک برگه بخرند
        /// ست می شود
        /// مثلا شرکت بیمه ای از ما برگه خریده
        /// چون یک برگه خریده ست می شود
        /// اما اگر از طریق ادمین رمز یک موسسه داده شده نباید ست شود
        /// چون ما اصلا موسسه را نمی شناسیم و با ایشان قراردادی نداریم
        /// </summary>
        public bool CustomerMotefareqe { get; set; }
    }
}
