/*
 * Holds one record per URL and moves it to and from the _Net_Phone data layer. The record has
 * extraction patterns and descriptive text (company, names, phones, addresses, mobiles, location
 * and work fields, R1 to R5) plus a ReadSt integer. The constructors create an empty instance,
 * load one by URL, or fill every field from arguments. Every string setter except Url and EMail
 * passes the value through FixString and turns null into an empty string, so text is normalized
 * the same way on every path. Save writes the record as an update or an insert, keyed by Url.
 */
using System;
using PacketParser;
using PacketParser.Entities;
using PayamakDAL.DAL;

// ReSharper disable once CheckNamespace
namespace PayamakDAL.Business
{
    public class Net_Phone
    {
        /// <summary>
        /// All backing fields start empty, so each getter returns a non-null string even before its
        /// setter has run.
        /// </summary>
        private string _companyNameRegex = "";

        private string _fullNameRegex = "";

        private string _nameRegex = "";

        private string _familyRegex = "";

        private string _tel1Regex = "";

        private string _tel2Regex = "";

        private string _tel3Regex = "";

        private string _tel4Regex = "";

        private string _address1Regex = "";

        private string _address2Regex = "";

        private string _content = "";

        private string _ostan = "";

        private string _city = "";

        private string _workGroup = "";

        private string _workContext = "";

        private string _mob1Regex = "";

        private string _mob2Regex = "";

        private string _r1 = "";

        private string _r2 = "";

        private string _r3 = "";

        private string _r4 = "";

        private string _r5 = "";

        /// <summary>
        /// Url and EMail are plain auto-properties, so unlike the properties below they skip
        /// FixString and can be set to null.
        /// </summary>
        public string Url { get; set; } = "";

        public string EMail { get; set; } = "";

        public Net_Phone()
        {
        }

        public Net_Phone(string url)
        {
            try
            {
                // Url is not taken from the argument; it is filled only from a matching row. When
                // SelectRow finds nothing, the instance keeps an empty Url, and a later Save would
                // key on that empty value.
                DSSMS ds = _Net_Phone.SelectRow(url);

                LoadData(ds);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public Net_Phone(string url, string companyNameRegex, string fullNameRegex, string nameRegex,
            string familyRegex, string tel1Regex, string tel2Regex, string tel3Regex, string tel4Regex,
            string address1Regex, string address2Regex, string content, string eMail, string ostan, string city,
            string workGroup, string workContext, string mob1Regex, string mob2Regex, string r1, string r2,
            string r3, string r4, string r5, int readSt)
        {
            try
            {
                // Each assignment goes through the property setter, so arguments are normalized
                // here the same way as loaded rows. A throw part-way through is logged, and the
                // properties after it keep their defaults.
                Url = url;
                CompanyNameRegex = companyNameRegex;
                FullNameRegex = fullNameRegex;
                NameRegex = nameRegex;
                FamilyRegex = familyRegex;
                Tel1Regex = tel1Regex;
                Tel2Regex = tel2Regex;
                Tel3Regex = tel3Regex;
                Tel4Regex = tel4Regex;
                Address1Regex = address1Regex;
                Address2Regex = address2Regex;
                Content = content;
                EMail = eMail;
                Ostan = ostan;
                City = city;
                WorkGroup = workGroup;
                WorkContext = workContext;
                Mob1Regex = mob1Regex;
                Mob2Regex = mob2Regex;
                R1 = r1;
                R2 = r2;
                R3 = r3;
                R4 = r4;
                R5 = r5;
                ReadSt = readSt;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        public string CompanyNameRegex
        {
            get => _companyNameRegex;
            // The null-conditional call skips FixString for null, and ?? turns a null result into
            // an empty string; every setter below follows this pattern.
            set => _companyNameRegex = value?.FixString() ?? "";
        }

        public string FullNameRegex
        {
            get => _fullNameRegex;
            set => _fullNameRegex = value?.FixString() ?? "";
        }

        public string NameRegex
        {
            get => _nameRegex;
            set => _nameRegex = value?.FixString() ?? "";
        }

        public string FamilyRegex
        {
            get => _familyRegex;
            set => _familyRegex = value?.FixString() ?? "";
        }

        public string Tel1Regex
        {
            get => _tel1Regex;
            set => _tel1Regex = value?.FixString() ?? "";
        }

        public string Tel2Regex
        {
            get => _tel2Regex;
            set => _tel2Regex = value?.FixString() ?? "";
        }

        public string Tel3Regex
        {
            get => _tel3Regex;
            set => _tel3Regex = value?.FixString() ?? "";
        }

        public string Tel4Regex
        {
            get => _tel4Regex;
            set => _tel4Regex = value?.FixString() ?? "";
        }

        public string Address1Regex
        {
            get => _address1Regex;
            set => _address1Regex = value?.FixString() ?? "";
        }

        public string Address2Regex
        {
            get => _address2Regex;
            set => _address2Regex = value?.FixString() ?? "";
        }

        public string Content
        {
            get => _content;
            set => _content = value?.FixString() ?? "";
        }

        public string Ostan
        {
            get => _ostan;
            set => _ostan = value?.FixString() ?? "";
        }

        public string City
        {
            get => _city;
            set => _city = value?.FixString() ?? "";
        }

        public string WorkGroup
        {
            get => _workGroup;
            set => _workGroup = value?.FixString() ?? "";
        }

        public string WorkContext
        {
            get => _workContext;
            set => _workContext = value?.FixString() ?? "";
        }

        public string Mob1Regex
        {
            get => _mob1Regex;
            set => _mob1Regex = value?.FixString() ?? "";
        }

        public string Mob2Regex
        {
            get => _mob2Regex;
            set => _mob2Regex = value?.FixString() ?? "";
        }

        public string R1
        {
            get => _r1;
            set => _r1 = value?.FixString() ?? "";
        }

        public string R2
        {
            get => _r2;
            set => _r2 = value?.FixString() ?? "";
        }

        public string R3
        {
            get => _r3;
            set => _r3 = value?.FixString() ?? "";
        }

        public string R4
        {
            get => _r4;
            set => _r4 = value?.FixString() ?? "";
        }

        public string R5
        {
            get => _r5;
            set => _r5 = value?.FixString() ?? "";
        }

        /// <summary>
        /// Copied to and from the ReadST column with no normalization.
        /// </summary>
        public int ReadSt { get; set; }

        /// <summary>
        /// ثبت اطلاعات
        /// </summary>
        public bool Save()
        {
            try
            {

                // Whether the row exists is decided by a new SelectRow on Url, not by how this
                // instance was built. An object made with the full constructor therefore updates
                // an existing row with the same Url instead of adding a second one.
                if (_Net_Phone.SelectRow(Url).Net_Phone.Rows.Count > 0)
                {
                    _Net_Phone.UpdateRow(Url, CompanyNameRegex, FullNameRegex, NameRegex, FamilyRegex, Tel1Regex,
                        Tel2Regex, Tel3Regex, Tel4Regex, Address1Regex, Address2Regex, Content, EMail, Ostan, City,
                        WorkGroup, WorkContext, Mob1Regex, Mob2Regex, R1, R2, R3, R4, R5, ReadSt);
                }
                else
                {
                    // Insert path for a Url that has no row yet. Both paths pass the same 25
                    // values in the same order.
                    _Net_Phone.InsertRow(Url, CompanyNameRegex, FullNameRegex, NameRegex, FamilyRegex, Tel1Regex,
                        Tel2Regex, Tel3Regex, Tel4Regex, Address1Regex, Address2Regex, Content, EMail, Ostan, City,
                        WorkGroup, WorkContext, Mob1Regex, Mob2Regex, R1, R2, R3, R4, R5, ReadSt);
                }
                // true only means neither call threw; an exception is logged and reported as
                // false.
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }

        }

        private void LoadData(DSSMS ds)
        {
            try
            {
                // Only the first row is read. With no rows, every property keeps its current
                // value.
                if (ds.Net_Phone.Rows.Count > 0)
                {
                    // Row values pass through the same setters as caller input, so strings from
                    // the row go through FixString, except Url and EMail, which are stored as
                    // read.
                    Url = ds.Net_Phone[0].URL;
                    CompanyNameRegex = ds.Net_Phone[0].CompanyNameRegex;
                    FullNameRegex = ds.Net_Phone[0].FullNameRegex;
                    NameRegex = ds.Net_Phone[0].NameRegex;
                    FamilyRegex = ds.Net_Phone[0].FamilyRegex;
                    Tel1Regex = ds.Net_Phone[0].Tel1Regex;
                    Tel2Regex = ds.Net_Phone[0].Tel2Regex;
                    Tel3Regex = ds.Net_Phone[0].Tel3Regex;
                    Tel4Regex = ds.Net_Phone[0].Tel4Regex;
                    Address1Regex = ds.Net_Phone[0].Address1Regex;
                    Address2Regex = ds.Net_Phone[0].Address2Regex;
                    Content = ds.Net_Phone[0].Content;
                    EMail = ds.Net_Phone[0].EMail;
                    Ostan = ds.Net_Phone[0].Ostan;
                    City = ds.Net_Phone[0].City;
                    WorkGroup = ds.Net_Phone[0].WorkGroup;
                    WorkContext = ds.Net_Phone[0].WorkContext;
                    Mob1Regex = ds.Net_Phone[0].Mob1Regex;
                    Mob2Regex = ds.Net_Phone[0].Mob2Regex;
                    R1 = ds.Net_Phone[0].R1;
                    R2 = ds.Net_Phone[0].R2;
                    R3 = ds.Net_Phone[0].R3;
                    R4 = ds.Net_Phone[0].R4;
                    R5 = ds.Net_Phone[0].R5;
                    ReadSt = ds.Net_Phone[0].ReadST;
                }
            }
            catch (Exception ex)
            {
                // Only Url is reset on failure, and properties copied before the throw keep their
                // loaded values. An empty Url, also seen when no row matched, is the only sign
                // that the load did not complete.
                Url = "";
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
