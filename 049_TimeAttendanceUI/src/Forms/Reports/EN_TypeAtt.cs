/*
 * Named kinds used in reports, numbered upward from none at zero.
 */
namespace TimeAttendanceUI.Forms.Reports
{

    public enum EN_TypeAtt
    {
        none = 0,        //   هیچ کدام
        /// <summary>
        /// Members without explicit values take consecutive numbers, so EzaferKar is 1 and
        /// NobatKari3 is 10.
        /// </summary>
        EzaferKar,
        KasrKar,
        Mission,
        Vacation,//مرجصي پرداختی
        Friday,          //           کارکرد جمعه
        NobatKari1,
        Absent,
        Night,
        NobatKari2,
        NobatKari3
    }


}
