/*
 * Builds one comma-separated line of 23 identity, education, insurance and employment fields from
 * a Person. The constructor always runs LoadPersonInfo. That method copies names, codes and
 * address from the Person, passes three dates through MiladiToShamsi and RemoveNoNumbers, maps the
 * free-text education level to a number from 1 to 7, and sets the remaining fields to constants.
 * The private _loaded flag passes the result to GetTaXRecoedString, which returns null instead of
 * a record when loading failed. Exceptions are logged through Serilog, not rethrown.
 */
using System.Text;
using PacketParser;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using System;

namespace TimeAttendanceDAL.Tax_and_insurace
{
    public partial class ClsTaxPersonInfo
    {
        public short Melliat { get; set; } = (short)TaxEnums.EnMelliatType.Irani;
        public string NationalCode { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }
        public string FatherName { get; set; }
        public string BirthDate { get; set; }
        public string ShenasnameNumber { get; set; }
        public string MahalTavalod { get; set; }
        /// <summary>
        /// LoadPersonInfo always reassigns this to a level from 1 to 7; the 2 here is only the
        /// value before loading.
        /// </summary>
        public short MadrakTahsili { get; set; } = 2;

        public short BimeType { get; set; } = 2;
        public string BimeNumber { get; set; }
        public string BimeName { get; set; }
        public string MoafiatType { get; set; } = "1";
        /// <summary>
        /// MahalTabeiat, MahalZendegi, Raste and EstekhdamType keep their enum types.
        /// GetTaXRecoedString casts each one to short so the record gets the number: Iran writes
        /// 103, whereas appending the enum directly would write its name.
        /// </summary>
        public TaxEnums.EnCountry MahalTabeiat { get; set; } = TaxEnums.EnCountry.Iran;
        public TaxEnums.EnCountry MahalZendegi { get; set; } = TaxEnums.EnCountry.Iran;
        public string CodePosti { get; set; }
        public string Address { get; set; }
        public TaxEnums.EnRaste Raste { get; set; } = TaxEnums.EnRaste.EdiriMali;
        public string Semat { get; set; }
        public TaxEnums.EnEstekhdamType EstekhdamType { get; set; } = TaxEnums.EnEstekhdamType.Sayer;
        public string WorkStartDate { get; set; }
        public string WorkEndDate { get; set; }
        public string BazneshastegiDate { get; set; }
        public string ContextGuid { get; }
        private Person ClsPerson { get; set; }
        private bool _loaded;

        /// <summary>
        /// Loading runs even for a null Person. LoadPersonInfo then returns false, so _loaded stays
        /// false and the record is null.
        /// </summary>
        public ClsTaxPersonInfo(string contextGuid, Person person) 
        {
            try
            {
                ClsPerson = person;
                _loaded = LoadPersonInfo();
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A null CodeMeli or MadrakTahsili makes the call on it throw. The exception is caught and
        /// logged, and the method returns false, so the whole record is withheld rather than
        /// written with a gap. Null name or address strings do not throw here.
        /// </summary>
        private bool LoadPersonInfo()
        {
            try
            {
                if (ClsPerson == null)
                    return false;

                Melliat = (int)TaxEnums.EnMelliatType.Irani;
                NationalCode = ClsPerson.CodeMeli.Replace("-", "").Replace("_", "");
                Name = ClsPerson.Name;
                Family = ClsPerson.Family;
                FatherName = ClsPerson.FatherName;
                BirthDate = ClsPerson.DateMBirthday.MiladiToShamsi().RemoveNoNumbers("");
                ShenasnameNumber = ClsPerson.Shsh;
                MahalTavalod = ClsPerson.MTavalod;

                // The checks run from the highest level to the lowest, and the first match wins.
                // Order matters because longer phrases contain shorter ones: text with فوق دکتر
                // also contains دکتر, and کارشناسی ارشد contains کارشناس, so it gets 5 rather than
                // 4. Text that matches none of the phrases gets 1.
                if (ClsPerson.MadrakTahsili.Contains("فوق دکتر"))
                    MadrakTahsili = 7;
                else if (ClsPerson.MadrakTahsili.Contains("دکتر"))
                    MadrakTahsili = 6;
                else if (ClsPerson.MadrakTahsili.Contains("ارشد") || ClsPerson.MadrakTahsili.Contains("فوق لیسانس"))
                    MadrakTahsili = 5;
                else if (ClsPerson.MadrakTahsili.Contains("کارشناس") || ClsPerson.MadrakTahsili.Contains("لیسانس"))
                    MadrakTahsili = 4;
                else if (ClsPerson.MadrakTahsili.Contains("کاردان") || ClsPerson.MadrakTahsili.Contains("فوق دیپلم"))
                    MadrakTahsili = 3;
                else if (ClsPerson.MadrakTahsili.Contains("دیپلم"))
                    MadrakTahsili = 2;
                else
                    MadrakTahsili = 1;

                BimeType = 2;
                BimeNumber = ClsPerson.NoBimeh;
                BimeName = "اجباری";
                MoafiatType = 1.ToString();
                MahalTabeiat = TaxEnums.EnCountry.Iran;
                MahalZendegi = TaxEnums.EnCountry.Iran;
                CodePosti = ClsPerson.ZipCode;
                Address = ClsPerson.Address;
                Raste = TaxEnums.EnRaste.EdiriMali;
                Semat = "کارشناس";
                EstekhdamType = TaxEnums.EnEstekhdamType.Sayer;
                // Both employment dates go through the same conversion chain as BirthDate. A throw
                // from either conversion fails the whole load.
                WorkStartDate = ClsPerson.DateMStartWork.MiladiToShamsi().RemoveNoNumbers("");
                WorkEndDate = ClsPerson.DateMFinishW.MiladiToShamsi().RemoveNoNumbers("");
                BazneshastegiDate = "";

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return false;
        }

        /// <summary>
        /// Produces 23 values in the order of the Persian template below, separated by commas and
        /// not quoted. A null string property appends nothing, so it leaves an empty field but the
        /// line still has 23 fields.
        /// </summary>
        public string GetTaXRecoedString()
        {
            //<ملیت(ایرانی=1),کدملی(کد ملی 10 رقمی),نام,نام خانوادگی,نام پدر,تاریخ تولد,شماره شناسنامه,محل صدور شناسنامه,میزان تحصیلات,نوع بیمه ,شماره بیمه,نام بیمه ,نوع معافیت, محل تبعیت, محل زندگی,کد پستی,نشانی,رسته شغلی,سمت,نوع استخدام ,تاریخ استخدام,تاریخ پایان استخدام,تاریخ بازنشستگی

            try
            {
                if (!_loaded)
                    return null;
                StringBuilder sb = new StringBuilder();
                sb.Append(Melliat);                //ملیت(ایرانی=1)
                sb.Append(',');
                sb.Append(NationalCode);                //کدملی(کد ملی 10 رقمی)
                sb.Append(",");                         
                sb.Append(Name);                        //نام
                sb.Append(",");                         
                sb.Append(Family);                      //نام خانوادگی
                sb.Append(",");                         
                sb.Append(FatherName);                  //نام پدر
                sb.Append(",");                          
                sb.Append(BirthDate);                   //تاریخ تولد
                sb.Append(",");                         
                sb.Append(ShenasnameNumber);            //شماره شناسنامه
                sb.Append(",");                         
                sb.Append(MahalTavalod);                //محل صدور شناسنامه
                sb.Append(",");                          
                sb.Append(MadrakTahsili);               //میزان تحصیلات
                sb.Append(",");                         
                sb.Append(BimeType);                    //نوع بیمه
                sb.Append(",");                         
                sb.Append(BimeNumber);                  //شماره بیمه
                sb.Append(",");                         
                sb.Append(BimeName);                    //نام بیمه
                sb.Append(",");                         
                sb.Append(MoafiatType);                 //نوع معافیت
                sb.Append(",");                         
                // Without this cast, Append would receive the enum as an object and write the
                // member name instead of its code.
                sb.Append((short)MahalTabeiat);                 //محل تبعیت
                sb.Append(",");                         
                sb.Append((short)MahalZendegi);                 //محل زندگی
                sb.Append(",");                          
                sb.Append(CodePosti);                   //کد پستی
                sb.Append(",");                         
                sb.Append(Address);                     //نشانی
                sb.Append(",");                         
                sb.Append((short)Raste);                         //رسته شغلی
                sb.Append(",");                         
                sb.Append(Semat);                       //سمت
                sb.Append(",");                         
                sb.Append((short)EstekhdamType);                //نوع استخدام
                sb.Append(",");                           
                sb.Append(WorkStartDate);               //تاریخ استخدام
                sb.Append(",");                           
                sb.Append(WorkEndDate);                 //تاریخ پایان استخدام
                sb.Append(",");                         
                sb.Append(BazneshastegiDate);           //تاریخ بازنشستگی

                return sb.ToString();
            }
            catch (Exception ex)
            {
                // A failure while building is logged and returns null, the same as an instance
                // whose load failed.
                Log.Error(ex, "");
            }

            return null;
        }
    }
}
