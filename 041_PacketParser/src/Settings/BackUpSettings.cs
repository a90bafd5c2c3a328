using System.ComponentModel;

namespace PacketParser.Settings
{
   /// <summary>
   /// Automatic backup options. All the switches default to on.
   /// </summary>
   public  class BackUpSettings
    {

        /// <summary>
        /// فعالسازی بکاپ گیری خودکار
        /// </summary>
       [DefaultValue(true)]
        public bool EnableAutoBackup { set; get; } = true;

        /// <summary>
        /// فعالسازی بکاپ گیری در تمامی درایو ها
        /// </summary>
       [DefaultValue(true)]
        public bool EnableAutoBackupAllPartions { set; get; } = true;


        /// <summary>
        /// زمان بین دو بکاپ
        /// </summary>
        int _backupTimeBetween;
        /// <summary>
        /// The interval has a floor of 3 on write, so smaller values, including 0 and negatives,
        /// are stored as 3.
        /// </summary>
        public int BackupTimeBetween
        {
            set { 
                if (value < 3)
                {
                    value = 3;
                }
                _backupTimeBetween = value; }
            get {
                // On read, an unset field (0) yields 30. Because the setter never stores less than
                // 3, this fallback only applies when nothing has been assigned yet.
                if (_backupTimeBetween <= 0)
                {
                    return 30;
                }
                return _backupTimeBetween; }
        }


        /// <summary>
        /// فعالسازی بکاپ به فرمت فشرده خام
        /// </summary>
       [DefaultValue(true)]
        public bool EnableZipBackup { set; get; } = true;

        /// <summary>
        /// پوشه پشتیبان گیری خودکار و پشتیبان هنگام خروج (by default the Backup folder beside the program)
        /// </summary>
        public string BackupPath { set; get; } = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Backup");
    }
}
