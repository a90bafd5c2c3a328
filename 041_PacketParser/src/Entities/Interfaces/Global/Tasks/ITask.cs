using System;

namespace PacketParser.Entities.Interfaces.Global.Tasks 
{
    /// <summary>واسطه وظیفه</summary>
    public interface ITask : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        /// <summary>عنوان وظیفه</summary>
        string Title { get; set; }

        /// <summary>واگذار کننده وظیفه</summary>
        Guid CashierGuid { get; set; }

        /// <summary>زمان علامت خوردن و ساختن وظیفه</summary>
        DateTime DateM { get; set; }

        /// <summary>زمان شروع درخواست</summary>
        DateTime? StartDate { get; set; }

        /// <summary>زمان پایان درخواست</summary>
        DateTime? EndDate { get; set; }

        /// <summary>وضعیت</summary>
        int StatusId { get; set; }

        /// <summary>توضیحات</summary>
        string Description { get; set; }

        /// <summary>ارجاع دهنده و یا وظیفه ای که دیگر وظیفه از آن پیروی می کند</summary>
        Guid? MasterGuid { get; set; }

        /// <summary>
        /// Id2 is a second numeric key beside the guid identity.
        /// </summary>
        int Id2 { get; set; }
    }
}
