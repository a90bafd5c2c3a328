namespace TimeAttendanceDAL.Dal.User
{
    using System;
    using PacketParser.Entities;
    using SmartAssembly.Attributes;

    [DoNotPruneType]
    [Serializable]
    public class UserAttSetting
    {
        public int LockTime { get; set; } = 120;//حد زمانیبرای بستن تردد فردای شخص به دقیقه
        public string ManualAddTaradodCharacter { get; set; } = "#";//نوراتردد هایی که کاربر از فرم پشتیبانی اضافه میکند
        public string ManualEditTaradodCharacter { get; set; } = "*";//اصلاح تردد های ماشینی
        public bool ShowFrmEnter { get; set; } = true;//تب نمایشی فرم ورودی

        public bool viewGridLastTaradods { get; set; } = true;
        public int CountLastTaradods { get; set; } = 20;


        public bool viewGridReportDevices { get; set; } = false;
        public int CountReportDevices { get; set; } = 20;
        public bool ViewCalendar { get; set; } = true;

        public bool EnableCloudSignalR { get; set; } = true;

    }

}
