namespace PacketParser.Entities.Interfaces.Attendance
{
    /// <summary>
    /// واسطه گروههای پرسنلی
    /// </summary>
    public interface IPersonGroup : IHasGuid,IHasModified,IHasStatus, IHasJustGuid, IHasContext
    {
        /// <summary>
        /// شماره گروه
        /// </summary>
        short Id { get;}
        /// <summary>
        /// شماره گروه والد
        /// </summary>
        int ParentId { get; set; }
        /// <summary>
        /// تعداد زیر گروه ها
        /// </summary>
        short SubGroups { get; set; }
        /// <summary>
        /// سطح گروه
        /// </summary>
        short Level { get; set; }
        /// <summary>
        /// کد گروه
        /// </summary>
        string Code { get; set; }
        /// <summary>
        /// نام گروه
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Check has no summary, unlike the other members; it is settable, whereas Id is read-only.
        /// </summary>
        bool Check { get; set; }

    }
}
