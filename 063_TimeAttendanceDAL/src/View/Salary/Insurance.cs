/*
 * Builds monthly insurance rows from payslips and turns a list of them into comma-separated text:
 * one workshop summary line and one line per employee. GetAsync fills one Insurance from a Fish.
 * It copies person details, converts dates to the culture calendar, sets salary figures by pay
 * type, derives benefits from the included-insurance amount, and computes contributions from the
 * labor-law coefficients. MakeDisketteDskkarAsync and MakeDisketteDskworAsync take year, month and
 * company from the first record and apply them to every line. Both builders record field problems
 * as errors on the returned result instead of stopping, and they catch exceptions, log them and
 * add the message.
 */
using System;
using PacketParser;
using System.Linq;
using Serilog;
using System.Threading;
using SmartAssembly.Attributes;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System.Text.Json.Serialization;
using System.Collections.Generic;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Enums;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility;
using static TimeAttendanceDAL.Enums.EnumsHoghogh;

namespace TimeAttendanceDAL.View.Salary
{
    /// <summary>
    /// One insurance-list row for a single payslip, filled by GetAsync and read by the two list
    /// builders below. The builders write the string and amount properties as text fields, so the
    /// length of that text is what they check.
    /// </summary>
    [Serializable]
    [DoNotPruneType]
    public class Insurance
    {
        public string ContextGuid { get; set; }
        public int FishId { get; set; }

        public long WorkShopCode { get; set; }

        public Int16 CompanyId { get; set; }
        public Int32 GharardadId { get; set; }


        public Int16 Year { get; set; }
        public Int16 Month { get; set; }

        public string GetMonthYear()
        {
            // Month name from Utilities, then the translated label, then the year digits, so year
            // 1402 ends the text with "1402".
            return Utilities.GetMonthName(Month) + Utilities.GetTranslate(" [ماه سال] ") + Year.ToString();
        }

        public string ListNo { get; set; }
        public string InsuranceNo { get; set; }
        public string Name { get; set; }
        public string Family { get; set; }
        /// <summary>
        /// Joined with one space; MakeDisketteDskworAsync uses it in the prefix of every error it
        /// reports for this row.
        /// </summary>
        public string FullName => Name + " " + Family;

        public string FatherName { get; set; }
        public string ShSh { get; set; }
        public string PlaceIssue { get; set; }
        public string IssueDate { get; set; }

        public string BirthDate { get; set; }
        public string Sexuality { get; set; }

        public string Nationality { get; set; }

        public string DescJob { get; set; }
        public string StartWorkDate { get; set; }
        public string EndWorkDate { get; set; }
        public Int16 WorkingDaysNo { get; set; }

        public decimal SalaryOnDay { get; set; }
        public decimal SalaryOnMonth { get; set; }

        public decimal AdvantagesMonthly { get; set; }

        public decimal TotalWagesMonthlyBenefits { get; set; }

        public decimal TotalPayrollMonthlyBenefits { get; set; }

        public decimal PremiumInsured { get; set; }

        public decimal EmployerInsurance { get; set; }

        public decimal UnemploymentInsurance { get; set; }

        public decimal PayTaminGov { get; set; }

        public Int16 PorsantazhRate { get; set; }

        public string WorkingCode { get; set; }

        public string CodeMelie { get; set; }

        /// <summary>
        /// Only sets ContextGuid; every other property keeps its default until GetAsync fills it,
        /// so amounts stay 0 for any step that is skipped.
        /// </summary>
        public Insurance(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Reads fish.ClsPerson and fish.ClsGharardad without null checks, so a payslip missing
        /// either fails with an exception that is logged and rethrown. The three awaited fish calls
        /// run in order after the salary figures are set.
        /// </summary>
        public static async Task<Insurance> GetAsync(string contextGuid, Fish fish, CancellationToken token)
        {
            try
            {
                Insurance cls = new Insurance(contextGuid);
                var person = fish.ClsPerson;
                cls.ContextGuid = contextGuid;
                cls.FishId = fish.Id;
                cls.CompanyId = fish.ClsGharardad.CompanyId;
                cls.GharardadId = fish.ClsGharardad.ID;
                // The workshop code is taken from MoazafiMin, the same field the Hourly case below
                // divides by 60.
                cls.WorkShopCode = fish.MoazafiMin;
                // Year and Month both come from DateStartM converted to the culture calendar, so
                // the row belongs to the month the payslip starts in.
                cls.Year = (Int16)LanguageAndCalendar.Instance.CaltureCalender.GetYearOfDate(Calendar.MiladiToCalture(fish.DateStartM));
                cls.Month = (Int16)LanguageAndCalendar.Instance.CaltureCalender.GetMonthOfDate(Calendar.MiladiToCalture(fish.DateStartM));
                // Fixed list number; both builders write "01" as a literal rather than reading
                // this property.
                cls.ListNo = "01";
                cls.InsuranceNo = person.NoBimeh;
                cls.Name = person.Name;
                cls.Family = person.Family;
                cls.FatherName = person.FatherName;
                cls.ShSh = person.Shsh;
                cls.PlaceIssue = person.SodorSh;
                // Dates are stored as culture-calendar strings; MakeDisketteDskworAsync later
                // strips their slashes and expects 8 characters for the work dates.
                cls.BirthDate = Calendar.MiladiToCalture(person.DateMBirthday);
                // Jensiat 2 selects the first string; any other value, including 0, selects the
                // second.
                cls.Sexuality = person.Jensiat == 2 ? "زن" : "مرد";
                cls.Nationality = "ایرانی";
                cls.StartWorkDate = Calendar.MiladiToCalture(person.DateMStartWork);
                cls.EndWorkDate = Calendar.MiladiToCalture(person.DateMFinishW);
                cls.WorkingDaysNo = fish.CountKarKerd;
                // Default daily wage: the switch below replaces it for Monthly and keeps it for
                // Daily and Hourly. A St value outside the three cases leaves SalaryOnMonth at 0.
                cls.SalaryOnDay = fish.KarkerdPrice;

                EnumkarkardSt st = (EnumkarkardSt)fish.St;
                switch (st)
                {
                    case EnumkarkardSt.Monthly:
                        cls.SalaryOnMonth = fish.KarkerdPrice;
                        // Example: KarkerdPrice 30,000,000 over 30 working days gives a daily wage
                        // of 1,000,000. With 0 days the daily wage is set to 0 instead of dividing
                        // by zero.
                        cls.SalaryOnDay = cls.WorkingDaysNo > 0 ? cls.SalaryOnMonth / cls.WorkingDaysNo : 0;
                        break;
                    case EnumkarkardSt.Daily:
                        // Example: 1,000,000 a day for 26 days gives 26,000,000.
                        cls.SalaryOnMonth = cls.SalaryOnDay * cls.WorkingDaysNo;
                        break;
                    case EnumkarkardSt.Hourly:
                        // Minutes are turned into hours and multiplied by the hourly price through
                        // double: 600 minutes at 200,000 gives 10 × 200,000 = 2,000,000. The
                        // double step can lose decimal precision on large amounts.
                        cls.SalaryOnMonth = (decimal)(fish.MoazafiMin / 60.0 * (double)fish.KarkerdPrice);
                        break;
                }

                // Insurable total for the payslip. It sets both total fields and is the base for
                // the three contributions.
                var price = await fish.GetIncludedInsuranceAsync(token);
                var pr = price;
                // Benefits are the amount by which the insurable total exceeds the monthly salary,
                // rounded: 35,000,000 − 30,000,000 = 5,000,000. A total below the salary gives a
                // negative difference, which is stored as 0.
                var p = pr - cls.SalaryOnMonth;
                p = Utility.Utility.RoundPrice(p, 1);
                cls.AdvantagesMonthly = p > 0 ? p : 0;
                cls.TotalWagesMonthlyBenefits = pr;
                cls.TotalPayrollMonthlyBenefits = pr;

                TimeAttendanceSettings cs;
                // Contributions are computed only when the payslip has a detail row with HesabId
                // 5. Otherwise the three shares keep 0 from the constructor and PayTaminGov ends
                // up 0.
                bool isExist = fish.ListFishDet.Any(q => q.HesabId == 5);
                if (isExist)
                {
                    cs = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);
                    // Each share is the insurable total times its labor-law coefficient from
                    // settings; with an insured coefficient of 0.07, 35,000,000 gives 2,450,000.
                    cls.PremiumInsured = cls.TotalWagesMonthlyBenefits * (decimal)cs.LaborLaw.CoefficientInsuranceInsured;
                    cls.EmployerInsurance = cls.TotalWagesMonthlyBenefits * (decimal)cs.LaborLaw.CoefficientInsuranceEmployer;
                    cls.UnemploymentInsurance = cls.TotalWagesMonthlyBenefits * (decimal)cs.LaborLaw.CoefficientInsuranceUnemployment;
                    cs = null;
                }

                cls.PayTaminGov = cls.PremiumInsured + cls.EmployerInsurance + cls.UnemploymentInsurance;

                cls.PorsantazhRate = 0;

                cls.WorkingCode = await fish.GetJobCodeAsync(token);

                cls.CodeMelie = person.CodeMeli;
                cls.DescJob = await fish.GetJobTitleAsync(token);
                return cls;
            }
            catch (Exception exception)
            {
                // Logged with an empty message, then rethrown unchanged so the caller sees the
                // original exception.
                Log.Error(exception,"");
                throw;
            }
        }



        #region MakeDisketteDskkar Function

        /// <summary>
        /// Builds the single workshop summary line. Field checks only add errors to Result; the
        /// line is still returned. Any exception is logged and added to Result as an error, with the
        /// partly built line.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<string>> MakeDisketteDskkarAsync(string contextGuid, List<Insurance> pInsurances, CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<string> Result = new ReturnedSaveFuncInfoWithValue<string>() { value = "" };
            string fishave = "";
            try
            {
                // An empty list adds an error but does not stop; the next line then throws
                // (ArgumentOutOfRangeException for empty, NullReferenceException for null), which
                // the catch logs and adds as an error too, and value stays "".
                if (pInsurances == null || pInsurances.Count <= 0)
                    Result.AddError(EnSystem.Salary, "[لیست بیمه خالی است]");

                var firstIns = pInsurances[0];
                // When the first element is null, the company id falls back to 1, but the next
                // line then dereferences it and throws, and the catch records that.
                var company = await Company.GetAsync(contextGuid, firstIns?.CompanyId ?? 1, default);
                Company cls = company;
                // The first record's year and month are used for the whole summary line; later
                // records are not compared with them.
                short year = firstIns.Year;
                short month = firstIns.Month;
                if (year < 1399 && year > LanguageAndCalendar.Instance.CaltureCalender.GetYearOfDate(Calendar.MiladiToCalture(DateTime.Now)))
                {
                    Result.AddError(EnSystem.Salary, string.Format(" [سال عملکرد] ({0})  [نادرست است]", year));
                }
                if (month <= 0 || month > 12)
                {
                    Result.AddError(EnSystem.Salary, string.Format(" [ماه عملکرد] ({0})  [نادرست است]", month));
                }
                // A null Code throws here, and the catch returns fishave, which is still "" at
                // this point.
                string KodeKarghah = cls.Code;
                //Workshop 
                if (KodeKarghah.Length <= 0 || KodeKarghah.Length > 10)
                {
                    Result.AddError(EnSystem.Salary, " [کد کارگاه نادرست است]");
                }
                // Field order: workshop code, workshop name, employer name, address, then fixed
                // and period fields, counts, totals, rate and contract row. Names and address go
                // through WintoDosString and are cut to 100 characters before being checked.
                fishave = KodeKarghah;
                KodeKarghah = Utilities.UntilMaxLen(Utility.Utility.WintoDosString(cls.NameWorkShop), 100);
                if (KodeKarghah.Length <= 0)
                {
                    Result.AddError(EnSystem.Salary, "[نام کارگاه خالی است]");
                }
                fishave += "," + KodeKarghah;

                KodeKarghah = Utilities.UntilMaxLen(Utility.Utility.WintoDosString(cls.NameKarfarma), 100);
                if (KodeKarghah.Length <= 0)
                {
                    Result.AddError(EnSystem.Salary, "[نام کارفرما خالی است]");
                }
                fishave += " ," + KodeKarghah;

                KodeKarghah = Utilities.UntilMaxLen(Utility.Utility.WintoDosString(cls.AddressWorkShop), 100);
                if (KodeKarghah.Length <= 0)
                {
                    Result.AddError(EnSystem.Salary, "[آدرس کارگاه خالی است]");
                }
                fishave += "," + KodeKarghah;

                fishave += ", 0 ";//نحوه بیمه پردازی - مشخص نشده
                // Two-digit year and zero-padded month: 1402 and 7 give "02" and "07". A one-digit
                // year makes Substring(2) throw into the catch.
                fishave += "," + year.ToString().Substring(2);
                fishave += "," + month.ToString("00");
                fishave += " ,01 ";
                fishave += ",  " + Utilities.UntilMaxLen(Utility.Utility.WintoDosString(Utilities.GetTranslate("[شرح لیست بیمه]")), 100);

                // The count must be 1 to 99,999. An empty list never reaches this line, because
                // indexing the first element already threw.
                if (pInsurances.Count <= 0 || pInsurances.Count > 99999)
                {
                    Result.AddError(EnSystem.Salary, "[تعداد کارکنان لیست صفر است]");
                }
                fishave += ", " + pInsurances.Count.ToString();

                //مجموع روزهای کارکرد
                int count = pInsurances.Sum(q => q.WorkingDaysNo);
                if (count <= 0 || count > 999999)
                {
                    Result.AddError(EnSystem.Salary, "[مجموع روزهای کارکرد صفر است]");
                }
                fishave += " , " + count;

                //مجموع دستمزد روزانه
                decimal ce = pInsurances.Sum(q => Utility.Utility.RoundPrice(q.SalaryOnDay, 1));
                if (ce <= 500000 || ce > 999999999999)
                {
                    Result.AddError(EnSystem.Salary, "[مجموع دستمزد روزانه نادرست است]");
                }
                fishave += " , " + ce;

                ce = pInsurances.Sum(q => Utility.Utility.RoundPrice(q.SalaryOnMonth, 1));
                if (ce <= 500000 || ce > 999999999999)
                {
                    Result.AddError(EnSystem.Salary, "[مجموع دستمزد ماهانه نادرست است]");
                }
                fishave += " , " + ce;

                // Benefits may total 0; only a negative or too-large sum is reported.
                ce = pInsurances.Sum(q => Utility.Utility.RoundPrice(q.AdvantagesMonthly, 1));
                if (ce < 0 || ce > 999999999999)
                {
                    Result.AddError(EnSystem.Salary, "[مجموع مزایای ماهانه نادرست است]");
                }
                fishave += " , " + ce;

                ce = pInsurances.Sum(q => Utility.Utility.RoundPrice(q.TotalWagesMonthlyBenefits, 1));
                if (ce <= 500000 || ce > 999999999999)
                {
                    Result.AddError(EnSystem.Salary, "[مجموع دستمزد و مزایای ماهانه مشمول نادرست است]");
                }
                fishave += " , " + ce;

                // Kept in its own variable because the three contribution totals below are derived
                // from it.
                var totalPrice = pInsurances.Sum(q => Utility.Utility.RoundPrice(q.TotalPayrollMonthlyBenefits, 1));
                if (totalPrice <= 500000 || totalPrice > 999999999999)
                {
                    Result.AddError(EnSystem.Salary, "[مجموع کل دستمزد و مزایای ماهانه مشمول و غیر مشمول نادرست است]");
                }
                fishave += " , " + totalPrice;

                // These are fixed percentages of the payroll total, not sums of each record's
                // shares: 35,000,000 gives 2,450,000, 7,000,000 and 1,050,000. They can differ
                // from the records' PremiumInsured, which use the settings coefficients and stay 0
                // on payslips without the HesabId 5 row.
                ce = totalPrice * (decimal)7 / 100;
                if (ce <= 1000 || ce > 999999999999)
                {
                    Result.AddError(EnSystem.Salary, "[مجموع حق بیمه بیمه شده ها نادرست است]");
                }
                fishave += " , " + ce;

                ce = totalPrice * (decimal)20 / 100;
                if (ce <= 1000 || ce > 999999999999)
                {
                    Result.AddError(EnSystem.Salary, "[مجموع حق بیمه سهم کارفرما نادرست است]");
                }
                fishave += " , " + ce;

                ce = totalPrice * (decimal)3 / 100;
                if (ce < 0 || ce > 999999999999)
                {
                    Result.AddError(EnSystem.Salary, "[مجموع حق بیمه بیکاری نادرست است]");
                }
                fishave += " , " + ce;

                // Settings are read here only to write the combined employer and unemployment rate
                // in percent; coefficients of 0.2 and 0.03 give 23. This rate is not compared with
                // the fixed percentages above.
                var setting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);
                var laborLaw = setting.LaborLaw;
                setting = null;
                var rate = laborLaw.CoefficientInsuranceEmployer * 100 + laborLaw.CoefficientInsuranceUnemployment * 100;
                if (rate <= 0)
                {
                    Result.AddError(EnSystem.Salary, "[نرخ بیمه نادرست است]");
                }
                fishave += " , " + rate;

                fishave += " , 0";//مشخص نشده
                fishave += " , 0";//مشخص نشده
                // Contract row from the company, which must be 1 to 3 characters long; a null
                // value throws into the catch.
                KodeKarghah = cls.NoPeyman;
                if (KodeKarghah.Length == 0 || KodeKarghah.Length > 3)
                {
                    Result.AddError(EnSystem.Salary, "[ردیف پیمان نادرست است]");
                }
                fishave += "," + KodeKarghah;

                firstIns = null;
                cls = null;
                KodeKarghah = null;
                laborLaw = null;
            }
            catch (Exception exception3)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exception3, "");
                Result.AddError(EnSystem.Salary, exception3.Message);
            }

            Result.value = fishave;
            return Result;
        }

        #endregion MakeDisketteDskkar Function

        #region MakeDisketteDskwor Function

        /// <summary>
        /// Builds one line per record, in list order. A null or empty list, or a month outside
        /// 1–12, returns null instead of a Result, so callers must test for null; the month case
        /// also shows an error through MessageBoxShowError. No CancellationToken is taken.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<string>>> MakeDisketteDskworAsync(string contextGuid, List<Insurance> pInsurances)
        {
            ReturnedSaveFuncInfoWithValue<List<string>> Result = new ReturnedSaveFuncInfoWithValue<List<string>>() { value = new List<string>() };
            var newlist = new List<string>();
            try
            {
                if (pInsurances == null || pInsurances.Count <= 0)
                {
                    return null;
                }

                var firstIns = pInsurances[0];
                // As in the summary builder, a null first element falls back to company 1, then
                // throws on the next line into the catch.
                var company = await Company.GetAsync(contextGuid, firstIns?.CompanyId ?? 1);
                Company cls = company;
                short year = firstIns.Year;
                short month = firstIns.Month;
                // Year problems are only recorded, while a bad month ends the build early.
                if (year < 1399 && year > LanguageAndCalendar.Instance.CaltureCalender.GetYearOfDate(Calendar.MiladiToCalture(DateTime.Now)))
                {
                    Result.AddError(EnSystem.Salary, string.Format(" [سال عملکرد] ({0})  [نادرست است]", year));
                }
                if (month <= 0 || month > 12)
                {
                    Utility.Utility.MessageBoxShowError(" [ماه عملکرد] (" + month.ToString() + ")  [نادرست است]", contextGuid);
                    return null;
                }
                // KodeKarghah holds the checked text of each field in turn; the workshop code on
                // every line is written from cls.Code directly.
                var KodeKarghah = cls.Code;
                //Workshop 
                if (KodeKarghah.Length <= 0 || KodeKarghah.Length > 10)
                {
                    Result.AddError(EnSystem.Salary, " [کد کارگاه نادرست است]");
                }
                foreach (var Ins in pInsurances)
                {
                    // Prefix for every error about this record so the messages name the employee;
                    // it ends in CRLF.
                    var Fullname = Utilities.GetTranslate("[در لیست بیمه] ") + Ins.FullName + "\r\n";
                    // Each line starts with the workshop code, two-digit year, padded month and
                    // "01", the same for every record.
                    string fishave = cls.Code;
                    fishave += "," + year.ToString().Substring(2);
                    fishave += "," + month.ToString("00");
                    fishave += ",01";

                    KodeKarghah = Ins.InsuranceNo;
                    // A null InsuranceNo throws on Length; the catch then returns only the lines
                    // built before this record.
                    if (KodeKarghah.Length <= 0 || KodeKarghah.Length > 10)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[فیلد شماره بیمه نادرست است]");
                    }
                    fishave += "," + KodeKarghah;

                    KodeKarghah = Utilities.UntilMaxLen(Utility.Utility.WintoDosString(Ins.Name), 100);
                    if (KodeKarghah.Length <= 0)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[فیلد نام خالی است]");
                    }
                    fishave += " ," + KodeKarghah;

                    KodeKarghah = Utilities.UntilMaxLen(Utility.Utility.WintoDosString(Ins.Family), 100);
                    if (KodeKarghah.Length <= 0)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[فیلد نام خانوادگی خالی است]");
                    }
                    fishave += "," + KodeKarghah;

                    KodeKarghah = Utilities.UntilMaxLen(Utility.Utility.WintoDosString(Ins.FatherName), 100);
                    if (KodeKarghah.Length <= 0)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[فیلد نام پدر خالی است]");
                    }
                    fishave += "," + KodeKarghah;

                    // ShSh is cut to 15 characters and, unlike the name fields, is not passed
                    // through WintoDosString.
                    KodeKarghah = Utilities.UntilMaxLen(Ins.ShSh, 15);
                    if (KodeKarghah.Length <= 0)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[فیلد شماره شناسنامه خالی است]");
                    }
                    fishave += "," + KodeKarghah;

                    KodeKarghah = Utilities.UntilMaxLen(Utility.Utility.WintoDosString(Ins.PlaceIssue), 100);
                    if (KodeKarghah.Length <= 0)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[فیلد محل صدور خالی است]");
                    }
                    fishave += " ," + KodeKarghah;

                    // Fixed field written as it stands between the issue place and the sex field.
                    fishave += ", 0 ";

                    // The sex text is not cut, so a converted value longer than 3 characters is
                    // reported but still written.
                    KodeKarghah = Utility.Utility.WintoDosString(Ins.Sexuality);
                    if (KodeKarghah.Length <= 0 || KodeKarghah.Length > 3)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[فیلد جنسیت نادرست است]");
                    }
                    fishave += "," + KodeKarghah;

                    KodeKarghah = Utilities.UntilMaxLen(Utility.Utility.WintoDosString(Ins.Nationality), 10);
                    if (KodeKarghah.Length <= 0)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[فیلد ملیت مشخص نیست]");
                    }
                    fishave += " ," + KodeKarghah;

                    KodeKarghah = Utilities.UntilMaxLen(Utility.Utility.WintoDosString(Ins.DescJob), 100);
                    if (KodeKarghah.Length <= 0)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[فیلد شرح شغل خالی است]");
                    }
                    fishave += " , " + KodeKarghah;

                    // Example: "1399/05/12" becomes "13990512"; any other length is reported, but
                    // the text is still written.
                    KodeKarghah = Ins.StartWorkDate.Replace("/", "");
                    if (KodeKarghah.Length != 8)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[فیلد تاریخ شروع به کار نادرست است]");
                    }
                    fishave += " ," + KodeKarghah;

                    // A finish date equal to the converted ConstantValues.MinDateM counts as no
                    // end date. It is written as an empty field and skips the length check.
                    if (Ins.EndWorkDate == Calendar.MiladiToCalture(ConstantValues.MinDateM))
                    {
                        KodeKarghah = "";
                    }
                    else
                    {
                        KodeKarghah = Ins.EndWorkDate.Replace("/", "");
                        if (KodeKarghah.Length != 8)
                        {
                            Result.AddError(EnSystem.Salary, Fullname + "[فیلد تاریخ اتمام کار نادرست است]");
                        }
                    }
                    fishave += " , " + KodeKarghah;

                    KodeKarghah = Ins.WorkingDaysNo.ToString();
                    // Only the digit count is checked: 0 through 99 pass, and 100 or more are
                    // reported.
                    if (KodeKarghah.Length <= 0 || KodeKarghah.Length > 2)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + " [روزهای کارکرد نامشخص است]");
                    }
                    fishave += ", " + KodeKarghah;

                    // This check and the ones after it test the length of the rounded amount's
                    // text, not its value: 5 to 12 characters, or 5 to 8 for the insured share. An
                    // amount of 0 prints as "0" and is reported, and any decimal part printed by
                    // ToString counts toward the length.
                    KodeKarghah = Utility.Utility.RoundPrice(Ins.SalaryOnDay, 1).ToString();
                    if (KodeKarghah.Length < 5 || KodeKarghah.Length > 12)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[دستمزد روزانه نادرست است]");
                    }
                    fishave += "  , " + KodeKarghah;

                    KodeKarghah = Utility.Utility.RoundPrice(Ins.SalaryOnMonth, 1).ToString();
                    if (KodeKarghah.Length < 5 || KodeKarghah.Length > 12)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[دستمزد ماهانه نادرست است]");
                    }
                    fishave += "  , " + KodeKarghah;

                    KodeKarghah = Utility.Utility.RoundPrice(Ins.AdvantagesMonthly, 1).ToString();
                    if (KodeKarghah.Length < 5 || KodeKarghah.Length > 12)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[مزایای ماهانه نادرست است]");
                    }
                    fishave += "  , " + KodeKarghah;

                    KodeKarghah = Utility.Utility.RoundPrice(Ins.TotalWagesMonthlyBenefits, 1).ToString();
                    if (KodeKarghah.Length < 5 || KodeKarghah.Length > 12)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[جمع دستمزد و مزایای ماهانه مشمول نادرست است]");
                    }
                    fishave += "  , " + KodeKarghah;

                    KodeKarghah = Utility.Utility.RoundPrice(Ins.TotalPayrollMonthlyBenefits, 1).ToString();
                    if (KodeKarghah.Length < 5 || KodeKarghah.Length > 12)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[جمع کل دستمزد و مزایای ماهانه مشمول و غیر مشمول نادرست است]");
                    }
                    fishave += "  , " + KodeKarghah;

                    KodeKarghah = Utility.Utility.RoundPrice(Ins.PremiumInsured, 1).ToString();
                    if (KodeKarghah.Length < 5 || KodeKarghah.Length > 8)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[حق بیمه سهم بیمه شده نادرست است]");
                    }
                    fishave += "  , " + KodeKarghah;

                    // GetAsync sets this to 0, which prints as "0" and passes the 1–2 character
                    // check.
                    KodeKarghah = Ins.PorsantazhRate.ToString();
                    if (KodeKarghah.Length <= 0 || KodeKarghah.Length > 2)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[نرخ پورسانتاژ نادرست است]");
                    }
                    fishave += "  , " + KodeKarghah;

                    KodeKarghah = Ins.WorkingCode;
                    if (KodeKarghah.Length <= 0 || KodeKarghah.Length > 6)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[کد شغل نادرست است]");
                    }
                    fishave += " ," + KodeKarghah;


                    // Takes the first six characters of GetShortDateSh's result in pairs joined
                    // with slashes, so "020517" gives "02/05/17" and a successful result is always
                    // 8 characters. A result shorter than six characters throws and ends the build
                    // through the catch.
                    KodeKarghah = Utilities.GetShortDateSh(Ins.BirthDate).Substring(0, 2) + "/" +
                                  Utilities.GetShortDateSh(Ins.BirthDate).Substring(2, 2) + "/" +
                                  Utilities.GetShortDateSh(Ins.BirthDate).Substring(4, 2);
                    if (KodeKarghah.Length < 6 || KodeKarghah.Length > 8)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[تاریخ تولد نادرست است]");
                    }
                    fishave += "," + KodeKarghah;

                    KodeKarghah = Ins.CodeMelie;
                    // 9 or 10 characters pass; a null value throws.
                    if (KodeKarghah.Length < 9 || KodeKarghah.Length > 10)
                    {
                        Result.AddError(EnSystem.Salary, Fullname + "[کد ملی نادرست است]");
                    }
                    fishave += " ," + KodeKarghah;

                    // The line is added only after all its fields are appended, so an exception
                    // partway through a record leaves that record out.
                    newlist.Add(fishave);
                    Fullname = null;
                    fishave = null;
                }

                cls = null;
                KodeKarghah = null;
            }
            catch (Exception exception3)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(exception3, "");
                Result.AddError(EnSystem.Salary, exception3.Message);
            }

            // After an exception, value holds the lines built before it, and the exception's
            // message is among Result's errors.
            Result.value = newlist;
            return Result;
        }

        #endregion MakeDisketteDskwor Function
    }
}
