using PacketParser.BusinessLayer.Models;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// Holds only the values that can still change in the database, such as approval.
    /// </summary>
    public class WebNoteMetaData
    {
        //مقادیر قابل تغییر در دیتابیس
        //به عنوان نمونه مقدار تایید
        public List<CheckListModel> CheckList { get; set; }


    }
}
