/*
 * Checks the time-attendance validators rule by rule. Each test builds one entity, runs its
 * validator's Validate or ValidateAsync (blocking on .Result), and flattens every error, warning
 * and information message into one list. Refuses and Takes test for one exact message.
 * Assert.Equal on the whole list also fixes the messages' order and rules out any other message.
 * Entities and validators are given a context name that does not exist, so any database call they
 * make fails. Tests reach those rules only through what the validator reports after such a
 * failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PacketParser.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Attendance;
using TimeAttendance.ValidatorAttribute.Company;
using TimeAttendance.ValidatorAttribute.DALNENORGharardad;
using TimeAttendance.ValidatorAttribute.DALNENORPerson;
using TimeAttendance.ValidatorAttribute.Insurance;
using TimeAttendance.ValidatorAttribute.Payamak;
using TimeAttendance.ValidatorAttribute.Salary;
using TimeAttendance.ValidatorAttribute.Salary.Codeing;
using TimeAttendance.ValidatorAttribute.Salary.DALNENORShift;
using TimeAttendance.ValidatorAttribute.Sanad;
using TimeAttendance.ValidatorAttribute.Vacation;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.DALNENORSanad;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.View.Gharardad;
using Xunit;
using InsuranceRow = TimeAttendanceDAL.View.Salary.Insurance;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The rules of the time-attendance validators (047), each with a value it takes and one it refuses. No SQL
    /// Server runs here: a rule that sits behind a database lookup is reached only where the validator goes on past
    /// the lookup's failure.
    /// </summary>
    public class ValidatorTests
    {
        /// <summary>
        /// Passed wherever a validator or entity takes a context name. No such context exists, so
        /// each database call made through it fails.
        /// </summary>
        private const string NoContext = "no-such-context";

        /// <summary>
        /// Errors come first, then warnings, then information. An Assert.Equal on this list
        /// therefore depends on which list each message lands in, as well as on its order there.
        /// </summary>
        private static List<string> Messages(ReturnedSaveFuncInfo r) =>
            r.ErrorList.Concat(r.WarningList).Concat(r.InformationList).ToList();

        /// <summary>
        /// Matching is on the whole string, so trailing periods, brackets and spaces in the
        /// expected text must match exactly.
        /// </summary>
        private static void Refuses(ReturnedSaveFuncInfo r, string message) => Assert.Contains(message, Messages(r));
        private static void Takes(ReturnedSaveFuncInfo r, string message) => Assert.DoesNotContain(message, Messages(r));

        [Fact]
        public void CompanyNeedsAName()
        {
            const string msg = "وارد کردن نام شرکت الزامی است";
            // An empty name is refused, and any non-empty name drops the message.
            Refuses(new CompanyValidator(new TimeAttendanceDAL.Dal.Other.Company { Name = "" }).Validate(), msg);
            Takes(new CompanyValidator(new TimeAttendanceDAL.Dal.Other.Company { Name = "Rayan" }).Validate(), msg);
        }

        [Fact]
        public void PersonNeedsASurname()
        {
            const string msg = "وارد کردن نام خانوادگی الزامی است.";
            // Sets only the surname on a new Person. The test checks the surname message alone,
            // since other person rules may depend on database lookups.
            ReturnedSaveFuncInfo Check(string family) =>
                new PersonValidator(NoContext, new Person(NoContext) { Family = family }).ValidateAsync(CancellationToken.None).Result;
            Refuses(Check(""), msg);
            Takes(Check("Karimi"), msg);
        }

        [Fact]
        public void PayamakOptionsThatAreOnNeedTheirTextAndSomeTextIsSet()
        {
            // Every text is empty and no send switch is on. The object is reused at the end with
            // one switch and its text filled.
            var off = new TimeAttendanceDAL.Settings.Payamak
            {
                PayamakManageVorod = "", PayamakManageKhoroj = "", PayamakValedVorod = "", PayamakValedKhoroj = "",
                SmsAbsentManager = "", SmsAbsentPerson = ""
            };
            ReturnedSaveFuncInfo Check(TimeAttendanceDAL.Settings.Payamak p) =>
                new PayamakValidator(NoContext, p, false).ValidateAsync().Result;

            // With the managers' entry switch on and every text empty, both the switch's own
            // message and the all-texts-empty message must appear.
            var managerOn = Check(new TimeAttendanceDAL.Settings.Payamak
            {
                SendVorodManage = true, PayamakManageVorod = "", PayamakManageKhoroj = "", PayamakValedVorod = "",
                PayamakValedKhoroj = "", SmsAbsentManager = "", SmsAbsentPerson = ""
            });
            Refuses(managerOn, "بااینکه گزینه پیامک ورود برای مدیران فعال است. ولی متن آن خالی است.");
            Refuses(managerOn, "متن پیامک برای تمامی گزینه ها خالی است.");
            // Only the exit switch for staff and parents is set here. Its texts are left at the
            // class's defaults, and the test expects that switch's own message.
            Refuses(Check(new TimeAttendanceDAL.Settings.Payamak { SendKhorojValed = true }),
                "بااینکه گزینه پیامک خروج کارکنان / والدین فعال است. ولی متن آن خالی است.");

            // One switch on with its text filled clears every message, including the
            // all-texts-empty one, so one filled text is enough.
            off.SendVorodValed = true;
            off.PayamakValedVorod = "[PersonName] وارد شد";
            Assert.Empty(Messages(Check(off)));
        }

        [Fact]
        public void InsuranceRowsNeedAWorkshopCodeAndAnInsuranceNumber()
        {
            var missing = new InsuranceRow(NoContext) { Name = "Ali", Family = "Ahmadi", WorkShopCode = 0, InsuranceNo = "" };
            var whole = new InsuranceRow(NoContext) { Name = "Sara", Family = "Nouri", WorkShopCode = 1234, InsuranceNo = "99887" };
            // The list must hold exactly the two messages naming the row with a zero workshop code
            // and an empty insurance number. The complete row adds nothing.
            var r = new InsuranceValidator(new List<InsuranceRow> { missing, whole }).Validate();

            Assert.Equal(new[]
            {
                "آقا/خانم  Ali Ahmadi برای ماه مورد نظر، کارکرد موظفی ندارد",
                "شماره بیمه Ali Ahmadi در قرارداد وی ثبت نشده است"
            }, Messages(r));
        }

        [Fact]
        public void SanadLineNeedsItsCodesAndAnAmount()
        {
            // A line with zero codes and zero amounts gets three messages: the two code rules
            // first, then the amount rule.
            var r = new AttSanadDetValidator(new ATT_SanadDet(1, 0, 0, 0, 0, "", "", false)).Validate();
            Assert.Equal(new[]
            {
                "کد معین نمیتواند خالی باشد.", "کد تفصیل نمیتواند خالی باشد.",
                "مبلغ بدهکار و بستانکار نمیتوانند تواماً صفر باشند."
            }, Messages(r));
            // The same first argument with non-zero numbers and filled texts passes with no
            // message at all.
            Assert.Empty(Messages(new AttSanadDetValidator(new ATT_SanadDet(1, 0, 1500, 1101, 20001, "Salary", "Ali", false)).Validate()));
        }

        [Fact]
        public void SanadNeedsANumberAboveZeroAndLines()
        {
            // No SQL Server: the voucher's lines read as none, so its sums balance at zero.
            ReturnedSaveFuncInfo Check(int no) =>
                new AttSanadValidator(new AttSanad(NoContext) { No = no }).ValidateAsync(CancellationToken.None).Result;
            // Number 0 adds the number rule after the no-lines message. Number 7 passes the number
            // rule, but the lines message stays, since the lines read as none.
            Assert.Equal(new[] { "هیچ داده ای برای ثبت وجود ندارد.", "شماره سند باید بزرگتر از صفر باشد." }, Messages(Check(0)));
            Assert.Equal(new[] { "هیچ داده ای برای ثبت وجود ندارد." }, Messages(Check(7)));
        }

        [Fact]
        public void ContractLineNeedsANameAKindAnOrderAndAFormulaThatReads()
        {
            ReturnedSaveFuncInfo Check(string name, short type, int privilege, string formula, int lastPrivilege) =>
                new GharardadDetValidator(new GharardadDetNew(NoContext)
                    { Name = name, TypeAccount = type, Privilege = privilege, Formula = formula }, lastPrivilege).Validate();

            // An empty name, kind 3, level 2 against a last level of 3, and an unbalanced
            // parenthesis each add their own message, in this order.
            Assert.Equal(new[]
            {
                "لطفا نام حساب را وارد کنید.", "فرمول جاری نمیتواند از فرمول های هم سطح خود استفاده کند.",
                "مزایا یا کسورات را انتخاب کنید.", "فرمول نامعتبر است"
            }, Messages(Check("", 3, 2, "([SumKarkerd]*2", 3)));
            // A formula ending in an operator is refused. Only that message is asserted here.
            Refuses(Check("Bon", 1, 2, "[SumKarkerd]*", 1), "فرمول نامعتبر است");
            // Kind 2, level 3 against a last level of 3, and a balanced formula followed by
            // ";100;0" pass with no message.
            Assert.Empty(Messages(Check("Bon", 2, 3, "([SumKarkerd]+[Ezafe])*2;100;0", 3)));
        }

        [Fact]
        public void AccountCodingNeedsANameNonZeroCodesAndAKind()
        {
            ReturnedSaveFuncInfo Check(string name, long moein, long tafsil, short type) =>
                new CodeingHesabValidator(NoContext, new FishHesab(NoContext)
                    { Name = name, CodeMoein = moein, CodeTafsil = tafsil, Type = type }).ValidateAsync(CancellationToken.None).Result;

            // An empty name, zero codes and kind 3 give four messages. The codes are reported
            // moein first, then tafsil.
            Assert.Equal(new[]
                {
                    "لطفا نام حساب را وارد کنید.", "کد معین نامعتبر است", "کد تفصیل نامعتبر است.",
                    "مزایا یا کسورات را انتخاب کنید."
                },
                Messages(Check("", 0, 0, 3)));
            // Non-zero codes with kind 1 pass with nothing reported.
            Assert.Empty(Messages(Check("Bon", 8101, 12, 1)));
        }

        [Fact]
        public void TaxBracketNeedsOrderedDatesAndPricesAboveZero()
        {
            ReturnedSaveFuncInfo Check(DateTime start, DateTime end, decimal from, decimal to, decimal initial) =>
                new TaxTableValidator(new TaxTable
                    { StartDateM = start, EndDateM = end, FromPrice = from, ToPrice = to, InitialValue = initial }).Validate();

            // The end falls a year before the start, 500 is above 100, and -1 is below zero: three
            // messages in this order. Since 500 is positive, the prices-above-zero message is
            // absent.
            Assert.Equal(new[]
            {
                "تاریخ پایان باید از تاریخ شرئع بیشتر باشد.", "مبلغ اول باید کوچکتر از مبلغ دوم باشد",
                "مبلغ مقدار اولیه باید بزرگتر یا مساوی صفر باشد."
            }, Messages(Check(new DateTime(2024, 3, 20), new DateTime(2023, 3, 21), 500, 100, -1)));
            // A from-price of 0 triggers the prices-above-zero rule even when the dates and order
            // are fine.
            Refuses(Check(new DateTime(2024, 3, 20), new DateTime(2025, 3, 20), 0, 100, 0), "مبالغ نباید کمتر یا مساوی صفر باشد.");
            // An initial value of 0 is accepted, since that rule allows zero.
            Assert.Empty(Messages(Check(new DateTime(2024, 3, 20), new DateTime(2025, 3, 20), 100, 500, 0)));
        }

        [Fact]
        public void AgreedDeductionNeedsAPersonAnAccountAndAnInstallmentWithinTheAmount()
        {
            ReturnedSaveFuncInfo Check(int person, int hesab, decimal payable, decimal monthly) =>
                new AgreedDeductionValidator(NoContext, new AgreedDeduction(NoContext)
                    { PersonId = person, HesabId = hesab, AmountPayable = payable, MonthlyInstallment = monthly })
                    .ValidateAsync(CancellationToken.None).Result;

            // All zeros give the four messages for person, account, payable amount and monthly
            // installment, in that order.
            Assert.Equal(new[]
            {
                "لطفا کد شخص را وارد کنید.", "لطفا نام حساب را وارد کنید.", "مبلغ قابل پرداخت باید بزرگتر از صفر باشد.",
                "مبلغ قسط ماهیانه باید بزرگتر از صفر باشد."
            }, Messages(Check(0, 0, 0, 0)));
            // An installment of 500 against 300 payable is refused.
            Refuses(Check(5, 7, 300, 500), "مبلغ قسط ماهیانه نباید بیشتر از مبلغ قابل پرداخت باشد.");
            // Only messages without that word must be absent, and messages that contain it are
            // left unchecked.
            Assert.Empty(Messages(Check(5, 7, 3000, 500)).Where(m => !m.Contains("قرارداد")));
        }

        [Fact]
        public void PaySlipNeedsANumber()
        {
            const string msg = "وارد کردن شماره فیش الزامی است.";
            Refuses(new PayRollValidator(NoContext, new Fish(NoContext) { FishNo = 0 }).ValidateAsync(CancellationToken.None).Result, msg);
            Takes(new PayRollValidator(NoContext, new Fish(NoContext) { FishNo = 12 }).ValidateAsync(CancellationToken.None).Result, msg);
        }

        /// <summary>
        /// HasError is asserted rather than any message text, so the test holds however each failed
        /// lookup is worded.
        /// </summary>
        [Fact]
        public void ACheckWhoseDatabaseLookupFailsIsNoPass()
        {
            // No SQL Server: each check's duplicate, contract-number or settings lookup fails, and the check reports it.
            Assert.True(new PersonValidator(NoContext, new Person(NoContext) { Family = "Karimi", CodeMoein = 1101, CodeTafsil = 20001 })
                .ValidateAsync(CancellationToken.None).Result.HasError);
            Assert.True(new PayRollValidator(NoContext, new Fish(NoContext) { FishNo = 12 }).ValidateAsync(CancellationToken.None).Result.HasError);
            Assert.True(new ListFishValidator(NoContext, new List<Fish> { new Fish(NoContext) { PersonId = 1, DateM = new DateTime(2024, 4, 25) } })
                .ValidateAsync(CancellationToken.None).Result.HasError);
            // An empty contract list is given, so only the copy's own number and dates are in
            // play.
            Assert.True(new CopyGharardadValidator(NoContext, new ClsCopyGharardad { No = 50, DateStartM = new DateTime(2027, 3, 21),
                DateFinishM = new DateTime(2028, 3, 19), LstGharardads = new List<GharardadNew>() }).ValidateAsync(CancellationToken.None).Result.HasError);
        }

        [Fact]
        public void PaySlipListIsOfOneMonthAndOneSlipAPerson()
        {
            Fish Slip(int person, DateTime date) => new Fish(NoContext) { PersonId = person, DateM = date };
            ReturnedSaveFuncInfo Check(params Fish[] slips) =>
                new ListFishValidator(NoContext, slips.ToList()).ValidateAsync(CancellationToken.None).Result;
            const string month = "فیش های حقوقی انتخاب شده در یک ماه نیستند";
            const string twice = "از یک شخص 2 تا فیش حقوقی انتخاب شده است";

            // One person with slips in April and May breaks both rules at once.
            var bad = Check(Slip(1, new DateTime(2024, 4, 25)), Slip(1, new DateTime(2024, 5, 25)));
            Refuses(bad, month);
            Refuses(bad, twice);
            // Two people in the same month, April 25 and April 30, break neither rule.
            var good = Check(Slip(1, new DateTime(2024, 4, 25)), Slip(2, new DateTime(2024, 4, 30)));
            Takes(good, month);
            Takes(good, twice);
        }

        [Fact]
        public void ShiftNeedsANameACodeAndValidDays()
        {
            // "LstShiftDet = { day }" is a collection initializer, so it adds the day to the list
            // the new Shifts already holds rather than replacing it.
            ReturnedSaveFuncInfo Check(string name, string code, ShiftDet day) =>
                new ShiftsValidator(NoContext, new Shifts { Name = name, Code = code, LstShiftDet = { day } })
                    .ValidateAsync(CancellationToken.None).Result;
            // Every weekday is switched off, so the day line must fail the weekday rule.
            var noWeekday = new ShiftDet(NoContext) { Description = "Day", Sat = false, Sun = false, Mon = false, Tue = false, Wed = false, Tur = false, Fri = false };

            var r = Check("", "", noWeekday);
            Refuses(r, "لطفا نام شیفت را وارد کنید.");
            Refuses(r, "وارد کردن کد شیفت الزامی است.");
            // The code's uniqueness is looked up in the database; without one the lookup fails and counts as taken,
            // and the day lines are still checked.
            Refuses(r, "کد وارد شده تکراری می باشد");
            Refuses(r, ". لطفا حداقل یکی از روزهای هفته را انتخاب کنید");
            // The day's weekdays keep their defaults. The test expects no weekday message, so at
            // least one default day is on.
            var ok = Check("Morning", "10", new ShiftDet(NoContext) { Description = "Day" });
            Takes(ok, "لطفا نام شیفت را وارد کنید.");
            Takes(ok, ". لطفا حداقل یکی از روزهای هفته را انتخاب کنید");
        }

        [Fact]
        public void ShiftDayNeedsOrderedDatesADescriptionAShiftKindAndAWeekday()
        {
            // A null detail yields exactly one message and no others.
            Assert.Equal(new[] { "شیفت انتخاب نشده است" }, Messages(new ShiftDetValidator(null).Validate()));
            var bad = new ShiftDet(NoContext)
            {
                DateStartM = new DateTime(2024, 5, 2), DateFinishM = new DateTime(2024, 5, 1), Description = "", Sat = false,
                Sun = false, Mon = false, Tue = false, Wed = false, Tur = false, Fri = false
            };
            // A finish before the start, an empty description, an unset shift kind and no weekday
            // give four messages, in this order.
            Assert.Equal(new[]
            {
                "تاریخ پایان قبل از تاریخ شروع تعیین شده است", "برای این نوع شیفت یک عنوان و شرحی انتخاب نمائید.",
                "نوع تردد شیفت را انتخاب نمائید.", ". لطفا حداقل یکی از روزهای هفته را انتخاب کنید"
            }, Messages(new ShiftDetValidator(bad).Validate()));
            var good = new ShiftDet(NoContext) { DateStartM = new DateTime(2024, 5, 1), DateFinishM = new DateTime(2024, 6, 1), Description = "Day" };
            // Only the shift kind, which is read from the database by its id, stays unset here.
            Assert.Equal(new[] { "نوع تردد شیفت را انتخاب نمائید." }, Messages(new ShiftDetValidator(good).Validate()));
        }

        /// <summary>
        /// Builds a shift coding from hours and minutes, cast to short. Description is always
        /// "Day", so the description rule never fires for these.
        /// </summary>
        private static ShiftCodeing Code(TypeShiftEnumType type, int h1, int m1, int h2, int m2, bool nextDay = false,
            int maxExit = 0, int peak = 0) =>
            new ShiftCodeing { TypeShift = type, H1 = (short)h1, M1 = (short)m1, H2 = (short)h2, M2 = (short)m2,
                NextDay = nextDay, MaxTimeCanExit = maxExit, PeakOvertime = (short)peak, Description = "Day" };

        [Fact]
        public void ShiftCodeTimesFollowTheirKind()
        {
            List<string> Check(ShiftCodeing c) => Messages(new ShiftCodeingValidator(c).Validate());

            // 8:00 to 16:30 on the same day, with a peak of 120, passes.
            Assert.Empty(Check(Code(TypeShiftEnumType.Normal, 8, 0, 16, 30, peak: 120)));
            // 22:00 to 6:00 passes only because nextDay is set and maxExit is 400.
            Assert.Empty(Check(Code(TypeShiftEnumType.Normal, 22, 0, 6, 0, nextDay: true, maxExit: 400)));
            // A Surcease coding passes with all times at zero.
            Assert.Empty(Check(Code(TypeShiftEnumType.Surcease, 0, 0, 0, 0)));
            Assert.Empty(Check(Code(TypeShiftEnumType.Shenavar, 0, 0, 8, 0, peak: 60)));

            // These messages come wrapped in square brackets, which the expected strings must
            // include.
            Assert.Contains("[شرح نوع تردد نمیتواند خالی باشد.]", Check(new ShiftCodeing { Description = "", TypeShift = TypeShiftEnumType.Surcease }));
            // The same 22:00 to 6:00 without nextDay is refused, because the exit is earlier than
            // the entry.
            Assert.Contains("[در صورتیکه شیفت انتقال به روز بعد ندارد زمان خروج نباید کوچکتر از ورود باشد]",
                Check(Code(TypeShiftEnumType.Normal, 22, 0, 6, 0)));
            Assert.Contains("[زمان شروع و پایان شیفت نباید یک زمان باشند]", Check(Code(TypeShiftEnumType.Normal, 8, 0, 8, 0)));
            // With nextDay set, equal times are still refused, because the exit must be at least
            // one minute before the entry.
            Assert.Contains("[در حالت عادی زمان خروج بایستی بزرگتر از ورود باشد در صورتیکه خروج در روز بعد است زمان خروج بایستی حداقل یک دقیقه کمتر از ورود باشد]",
                Check(Code(TypeShiftEnumType.Normal, 8, 0, 8, 0, nextDay: true, maxExit: 600)));
            Assert.Contains("[مدت زمان کاری شیفت شناور نامعتبر است.]", Check(Code(TypeShiftEnumType.Shenavar, 9, 0, 8, 0, nextDay: true, maxExit: 600)));
            // The duration is 17:30, which is 1050 minutes. Adding the 400 peak gives 1450, above
            // the 1440 minutes in a day, and this case gets the 24-hour message.
            Assert.Contains("[سقف اضافه کاری نباید از ساعت 24 تجاوز کند]", Check(Code(TypeShiftEnumType.Shenavar, 0, 0, 17, 30, peak: 400)));
            Assert.Contains("[چون این شیفت انتقال به روز بعد دارد، حداکثر زمان خروج نباید صفر باشد]",
                Check(Code(TypeShiftEnumType.Normal, 22, 0, 6, 0, nextDay: true)));
            // A 17:30 duration is 1050 minutes, so a maxExit of 1000 falls below it and is
            // refused.
            Assert.Contains("[در شیفت شناور حداکثر زمان خروج باید بزرگتر از مدت موظفی باشد]",
                Check(Code(TypeShiftEnumType.Shenavar, 0, 0, 17, 30, nextDay: true, maxExit: 1000)));
        }

        [Fact]
        public void PackageStartsOnOrBeforeItsEnd()
        {
            const string msg = "تاریخ شروع از تاریخ خاتمه بزرگتر است.";
            // The package's dates are passed as "yyyy/mm/dd" strings.
            ReturnedSaveFuncInfo Check(string start, string finish) => new TimeAttendance.ValidatorAttribute.Package.PackageValidator(
                new TimeAttendanceDAL.View.Shift.ShiftViewModel(NoContext) { DateStartSh = start, DateFinishSh = finish }).Validate();
            Refuses(Check("1403/02/01", "1403/01/31"), msg);
            // Equal start and finish dates are accepted.
            Takes(Check("1403/01/31", "1403/01/31"), msg);
        }

        [Fact]
        public void LeaveNeedsAKindAPersonAndADayThatHasWork()
        {
            ReturnedSaveFuncInfo Check(short type, int person, StatuseTaradodEnumType status) =>
                new VacationValidator(NoContext, new Morakhasidaily(NoContext) { TypeId = type, PersonId = person }, status)
                    .ValidateAsync(CancellationToken.None).Result;

            // A zero kind and zero person on a rest day give three messages: kind, person, then
            // the day's status.
            Assert.Equal(new[] { "[نوع مرخصی مشخص نشده است]", "[نام شخص انتخاب نشده است]", "[این شخص در این روز استراحت دارد]" },
                Messages(Check(0, 0, StatuseTaradodEnumType.Surcease)));
            // With a valid kind and person, a no-shift day adds only its own status message.
            Assert.Equal(new[] { "[این شخص در این روز شیفت ندارد]" }, Messages(Check(2, 5, StatuseTaradodEnumType.AdamShift)));
            Assert.Equal(new[] { "[این شخص در این روز تردد ناقص دارد]" }, Messages(Check(2, 5, StatuseTaradodEnumType.VOKHNaghes)));
            // A day with complete entries and exits passes with nothing reported.
            Assert.Empty(Messages(Check(2, 5, StatuseTaradodEnumType.VOKHKamel)));
        }
    }
}
