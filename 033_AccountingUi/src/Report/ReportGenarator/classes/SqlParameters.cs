/*
 * Holds pairs of a parameter token and its display label in Persian script, plus a fixed catalog
 * of those pairs. Instances come from the constructor or from GetAll, and the setters apply
 * FixString afterwards. GetAll builds the catalog fresh on each call and falls back to an empty
 * list if construction throws.
 */
using System;
using System.Collections.Generic;
using PacketParser;

namespace AccountingUi.Report.ReportGenarator.classes
{
    [Serializable]
    public class SqlParameters
    {
        private string _Name = "";
        private string _FaName = "";

        /// <summary>
        /// Writes the fields directly, so values given here skip the FixString normalization and
        /// the null-to-empty fallback that the property setters apply.
        /// </summary>
        public SqlParameters(string Name, string FaName)
        {
            _Name = Name;
            _FaName = FaName;
        }

        /// <summary>
        /// A null value is stored as ""; any other value is passed through FixString from
        /// PacketParser before storing.
        /// </summary>
        public string Name { get => _Name; set => _Name = value?.FixString() ?? ""; }
        public string FaName { get => _FaName; set => _FaName = value?.FixString() ?? ""; }

        /// <summary>
        /// Each call returns a new list, so a caller can change it without affecting later calls;
        /// every token in it ends with "@".
        /// </summary>
        public static List<SqlParameters> GetAll()
        {
            try
            {
                return
                    [
                    new("DateM1@","تاریخ شروع"),
                    new("DateM2@","تاریخ پایان"),
                    new("DateM@","تـاریــخ"),

                    new("Code1@","کــد1"),
                    new("Code2@","کــد2"),
                    new("Code@","کــد"),

                    new("Price@","مبـلغ"),
                    new("Price1@","مبـلغ1"),
                    new("Price2@","مبـلغ2"),

                    new("PRDGuid@","ردیـف کـالا"),
                    new("GroupGuid@","ردیف گروه کالا"),
                    new("DepotGuid@","ردیف انبار"),
                    new("ListGuidPrd@","لیست انتخابی کالا"),

                    new("HGuid@","ردیف حساب"),
                    new("HType@","نوع حساب"),
                    new("HTreeGuid@","ردیف درختی حساب"),

                    new("CustGroupGuid@","ردیف گروه اشخاص"),
                    new("ListGuid@","لیست انتخابی اشخاص"),

                    new("Serial@","سـریال"),
                    new("UGuid@","ردیف کاربر"),
                    new("Description@","شــرح"),
                    new("Garanti@","گارانتی"),
                    new("Section@","بخش لاک گیری"),

                    new("ShahrID@","ردیف شهر"),
                    new("NahiyeID@","ردیف ناحیه"),

                    new("Asli@","مسیر اصلی"),
                    new("Faree@","مسیر فرعی"),

                    new("Number1@","شمـاره1"),
                    new("Number2@","شمـاره 2"),
                    new("Number@","شمـاره"),
                    new("Percent@","درصد مشارکت"),

                    ];
            }
            catch (Exception ex)
            {

                // Logs the exception with an empty message and returns an empty list instead of
                // rethrowing, so callers see no parameters rather than an error.
                Serilog.Log.Error(ex, "");
                return new List<SqlParameters>();
            }

        }
    }
}
