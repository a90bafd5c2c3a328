using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PacketParser.Settings
{
    /// <summary>
    /// Barcode lists and the alert switches.
    /// </summary>
    public class BarCodeSettings
    {
        List<TotalBarcodes> totalBarcodes;
        public List<TotalBarcodes> TotalBarcodes
        {
            // Getters return a shallow copy, so adding or removing items on the returned list does
            // not change the stored list. Assign a new list through the setter instead. A null
            // list stays null.
            get => totalBarcodes?.ToList();
            set => totalBarcodes = value;
        }
        List<OffLineBarCodes> offLineBarcodes;
        public List<OffLineBarCodes> OffLineBarcodes
        {
            get => offLineBarcodes?.ToList();
            set => offLineBarcodes = value;
        }

       /// <summary>
       /// Marked obsolete as an error, so any code that references it fails to compile. It remains
       /// only so the member still exists.
       /// </summary>
       [Obsolete("حذف شده", true)]
        public bool BarcodeEnableNEW { get; set; }//فعال سازی استفاده از بارکد های جدید

        /// <summary>
        /// Defaults to on, so an alert is raised for priced-less barcodes unless turned off.
        /// </summary>
        [DefaultValue(true)]
       public bool BarcodeAlarmIfWithOutPrice { get; set; } = true;//هشدار در صورت عدم وجود قیمت

        public bool BarcodeAlarmIfNotDefined { get; set; }//هشدار در صورت عدم تعریف بار کد
    }
}
