namespace PacketParser.Settings.Accounting.UserSettings
{
   /// <summary>
   /// Column visibility flags for the transfer history report. Only RPTEnteghalDisplayDate is shown
   /// by default; every other column starts hidden until it is set to true.
   /// </summary>
   public class ReportSettings
   {
      #region Serial
      /// <summary>
      /// جعبه ابزار-گزارش-تاریخچه انتقال-سریال جدا شونده
      /// </summary>
      public bool RPTEnteghalDisplayProduct { get; set; }
      /// <summary>
      /// جعبه ابزار-گزارش-تاریخچه انتقال-سریال جدا شونده
      /// </summary>
      public bool RPTEnteghalDisplayProductGroup { get; set; }
      /// <summary>
      /// جعبه ابزار-گزارش-تاریخچه انتقال-سریال جدا شونده
      /// </summary>
      public bool RPTEnteghalDisplayHesab { get; set; }
      /// <summary>
      /// جعبه ابزار-گزارش-تاریخچه انتقال-سریال جدا شونده
      /// </summary>
      public bool RPTEnteghalDisplayPrice { get; set; }
      /// <summary>
      /// جعبه ابزار-گزارش-تاریخچه انتقال-سریال جدا شونده
      /// </summary>
      public bool RPTEnteghalDisplayUser { get; set; }
      /// <summary>
      /// جعبه ابزار-گزارش-تاریخچه انتقال-سریال جدا شونده
      /// </summary>
      public bool RPTEnteghalDisplayDepot { get; set; }
      /// <summary>
      /// جعبه ابزار-گزارش-تاریخچه انتقال-سریال جدا شونده
      /// </summary>
      public bool RPTEnteghalDisplaySerial { get; set; }
      /// <summary>
      /// جعبه ابزار-گزارش-تاریخچه انتقال-سریال جدا شونده
      /// </summary>
      public bool RPTEnteghalDisplayDescription { get; set; }
      /// <summary>
      /// جعبه ابزار-گزارش-تاریخچه انتقال-سریال جدا شونده
      /// </summary>
      public bool RPTEnteghalDisplayNumber { get; set; }
      /// <summary>
      /// جعبه ابزار-گزارش-تاریخچه انتقال-سریال جدا شونده
      /// </summary>
      public bool RPTEnteghalDisplayDate { get; set; } = true;
      #endregion
   }
}
