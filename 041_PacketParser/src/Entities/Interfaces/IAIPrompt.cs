namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// Prompt record that can be delivered; the interfaces it extends supply its identity,
    /// modification time and status.
    /// </summary>
    public interface IAIPrompt : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IDeliverableEntity
    {
        /// <summary>نام فرم</summary>
        string FormName { get; set; }

        /// <summary>ترتیب نمایش</summary>
        short Ordinal { get; set; }

        /// <summary>مدل اقتصادی</summary>
        string ModelEconomic { get; set; }

        /// <summary>مدل حرفه‌ای</summary>
        string ModelProfessional { get; set; }

        /// <summary>میزان خلاقیت</summary>
        decimal Temperature { get; set; }

        /// <summary>ورژن پرامپ</summary>
        int PrompVersion { get; set; }

        /// <summary>توضیحات</summary>
        string Description { get; set; }

        /// <summary>پرامپ</summary>
        string Prompt { get; set; }

        /// <summary>آیا سیستمی است</summary>
        bool IsSystem { get; set; }
    }
}
