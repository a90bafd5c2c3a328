using System;

namespace PacketParser.Entities.Interfaces.Department 
{
    /// <summary>
    /// واسطه بخش کاربران
    /// </summary>
    public interface IUserDepartmentCompact
    {
        /// <summary>
        /// شماره بخش
        /// </summary>
        int Id { get; set; }
        /// <summary>
        /// نام بخش
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// شماره موبایل مدیر بخش
        /// </summary>
        string Mob { get; set; }
        /// <summary>
        /// تاریخ انقضاء بخش
        /// </summary>
        DateTime ExpireDate { get; set; }
        /// <summary>
        /// تاریخ ثبت بخش
        /// </summary>
        DateTime DateRegister { get; set; }
        /// <summary>
        /// نام مدیر بخش
        /// </summary>
        string UserFullName { get; set; }
        /// <summary>
        /// تاریخ آخرین فعالیت بخش
        /// </summary>
        DateTime LastLogin { get; set; }
        /// <summary>
        /// نوع منبع بخش
        /// </summary>
        ENSource Type { get; set; }
        /// <summary>
        /// دلپان بخش
        /// </summary>
        short DepId { get; set; }

    }
}
