/*
 * Holds the permission flags of the attendance and payroll software as one object, with one
 * property per feature group, and trims them to what the activated license level allows. The
 * singleton Instance is built by asking LkActivation for the level and then clearing every flag
 * that level does not cover. Any object made with the parameterless constructor is ANDed against
 * that singleton, so after construction none of its flags is true where the singleton's is false.
 * GetDescription walks a dotted property path over the singleton to fetch a feature's PersianName
 * label, and AccessLevelCoverter carries the object as a JSON string value.
 */
using Microsoft.Extensions.Logging;
using PacketParser.BusinessLayer;
using PacketParser.DalInterfaces;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using static PacketParser.PersianNameAttribute;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace PacketParser.Attendance.Access
{
    public class AccessLevelClass
    {
        /// <summary>
        /// Backing field for Instance; it stays null until the first read of Instance creates it.
        /// </summary>
        private static AccessLevelClass _instance;
        /// <summary>
        /// Outcome of the latest SetAccessLevels run: either the activation query result or the
        /// recorded error.
        /// </summary>
        public ReturnedSaveFuncInfo SaveFuncInfo { get; set; }
        /// <summary>
        /// Shared by every instance; GetTypeSoftware and the singleton's level query both call it,
        /// so it has to be assigned before either runs.
        /// </summary>
        public static ICheckActivation LkActivation { get; set; }
        /// <summary>
        /// License level that decides which flags SetAccessLevels clears. On the singleton it comes
        /// from the activation check, and ApllyAndTwoClass copies it from the source object.
        /// </summary>
        public Level_Hozor LevelHozor { get; set; }
        /// <summary>
        /// Asks LkActivation for the installed package type and passes its value through in a new
        /// result. On any exception the error is logged and recorded in the result, and the value
        /// is left unset.
        /// </summary>
        public ReturnedSaveFuncInfoWithValue<HozoorPackage> GetTypeSoftware()
        {
            var resRt = new ReturnedSaveFuncInfoWithValue<HozoorPackage>();
            try
            {
                ReturnedSaveFuncInfoWithValue<HozoorPackage> Result = LkActivation.GetHozorType();
                resRt.AddReturnedValue(Result, ReturnedState.Success);
                resRt.value = Result.value;
            }
            catch (Exception ex)
            {
                resRt.AddReturnedValue(ex, "");
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
            return resRt;
        }
        #region AccessLevelForList
        /// <summary>
        /// Each feature group below starts with every flag true. The group's PersianName is the
        /// label GetDescription returns for a one-part path such as "Personnel".
        /// </summary>
        [PersianName("سال های کاری")]
        public WorkYear WorkYear { get; set; } = new WorkYear();

        [PersianName("بخش کارمندان")]
        public Personnel Personnel { get; set; } = new Personnel();

        [PersianName("کدینگ حسابها")]
        public CodeingHesab CodeingHesab { get; set; } = new CodeingHesab();

        [PersianName("قرارداد کاری")]
        public Gharardad Gharardad { get; set; } = new Gharardad();

        [PersianName("پایه سنواتی ")]
        public BaseYearsSalary BaseYearsSalary { get; set; } = new BaseYearsSalary();

        [PersianName("فیش حقوقی")]
        public BillPrice BillPrice { get; set; } = new BillPrice();

        [PersianName("اسناد حسابداری")]
        public Accounting Accounting { get; set; } = new Accounting();

        [PersianName("کاربران")]
        public Users Users { get; set; } = new Users();

        [PersianName("تردد کارکنان")]
        public Taradod Taradod { get; set; } = new Taradod();

        [PersianName("صدور انواع مرخصی")]
        public Vacation Vacation { get; set; } = new Vacation();

        [PersianName("شرکت")]
        public Company Company { get; set; } = new Company();

        [PersianName("شیفت ها")]
        public Shift Shift { get; set; } = new Shift();

        [PersianName("دستگاه ها ")]
        public Device Device { get; set; } = new Device();

        [PersianName("گزارشات")]
        public Reports Reports { get; set; } = new Reports();

        [PersianName("کسورات توافقی")]
        public AgreedDeduction AgreedDeduction { get; set; } = new AgreedDeduction();

        [PersianName("جدول مالیاتی")]
        public TaxTable TaxTable { get; set; } = new TaxTable();

        [PersianName("لیست بیمه")]
        public Insurance Insurance { get; set; } = new Insurance();

        [PersianName("تنظيمات نرم­افزار")]
        public SoftwareSetting SoftwareSetting { get; set; } = new SoftwareSetting();
        #endregion
        /// <summary>
        /// With true, SetAccessLevels first queries the license level. With false, flags are
        /// cleared for whatever LevelHozor holds at that point, which is still its default value.
        /// </summary>
        public AccessLevelClass(bool instance)
        {
            SetAccessLevels(instance);
        }
        /// <summary>
        /// Starts from all-true defaults and ANDs them with the singleton, creating the singleton
        /// first if needed. The new object therefore inherits the license limits and the
        /// singleton's LevelHozor.
        /// </summary>
        public AccessLevelClass()
        {
            ApllyAndTwoClass(Instance);
        }
        /// <summary>
        /// Clears flags in four tiers based on LevelHozor. The tiers are not exclusive: the last
        /// three use &lt;=, so a level that meets one threshold also meets each later threshold
        /// with a larger enum value, and lower levels lose the union of several blocks.
        /// SetAccessLevels is assigned whether or not the query fails.
        /// </summary>
        private async Task SetAccessLevels(bool instance)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Only the singleton path queries activation; otherwise LevelHozor is used as it
                // stands.
                if (instance)
                {
                    ReturnedSaveFuncInfoWithValue<Level_Hozor> ss =
                        await LkActivation?.CheckActivation_Hozor();
                    ret.AddReturnedValue(ss, ReturnedState.Success);

                    // The activation result's value becomes the level that drives every check
                    // below.
                    LevelHozor = ss.value;
                   
                }
                // This is the only block that tests with equality, so it applies to Level1 and
                // Free and to no other level.
                if (LevelHozor == Level_Hozor.Level1 || LevelHozor == Level_Hozor.Free)
                {
                    Personnel.PersonnelGroup = false;
                    Users.UsersReportLogs = false;
                    Taradod.TaradodReciveData = false;
                    Taradod.TaradodMain = false;
                    Taradod.TaradodDelete = false;
                    Vacation.VacationHolidays = false;
                    Gharardad.GharardadEstekhdami = false;
                    Gharardad.GharardadCURDMazayaKosorat = false;
                }
                if (LevelHozor <= Level_Hozor.Level2)
                {
                    Vacation.VacationMain = false;
                    Taradod.TaradodReportTaradodPersonnelOnADay = false;
                    Taradod.TaradodReportAmarPersonnel = false;
                    Taradod.RptTaradodAllPersonnel = false;
                    BillPrice.BillPriceMain = false;
                    SoftwareSetting.SoftwareSettingPayamak = false;
                    Shift.ShiftPackage = false;
                }
                if (LevelHozor <= Level_Hozor.Level3)
                {
                    Vacation.VacationManagement = false;
                    Taradod.TaradodUpdate = false;
                    Accounting.AccountingMain = false;
                    Taradod.TaradodEditManagement = false;
                    Taradod.TaradodWorkHoliday = false;
                    Taradod.TaradodWorkNight = false;
                    Taradod.TaradodWorkShift = false;
                    Taradod.TaradodMissionDaily = false;
                    Shift.ShiftAdvance = false;
                    Users.UsersAccessLevel = false;
                }

                // Only levels whose enum value is above Level4 keep the flags that this block
                // clears.
                if (LevelHozor <= Level_Hozor.Level4)
                {
                    Reports.ReportsGozareshSazPoya = false;
                    Taradod.TaradodFunctionKeys = false;
                    Shift.ShiftCircle = false;
                    Shift.ShiftProgrammable = false;
                    Gharardad.GharardadHaghs = false;
                    BaseYearsSalary.BaseYearsSalaryMain = false;
                    Gharardad.TasviyeHesab = false;
                    AgreedDeduction.AgreedDeductionMain = false;
                    AgreedDeduction.AgreedDeductionInsert = false;
                    AgreedDeduction.AgreedDeductionUpdate = false;
                    AgreedDeduction.AgreedDeductionDelete = false;
                    TaxTable.TaxtableMain = false;
                    TaxTable.TaxtableDelete = false;
                    TaxTable.TaxtableInsert = false;
                    TaxTable.TaxtableUpdate = false;
                    Insurance.InsuranceMain = false;
                    Insurance.PreparedDiskett = false;
                    Insurance.InsurancePrint = false;
                    BillPrice.changeEditStateOfFish = false;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                ret.AddError(PacketParser.Entities.EnSystem.HozoorMaliyat, ex.Message, "");

            }
            // Set after the try so that callers see the outcome on both the success and the
            // failure path.
            SaveFuncInfo = ret;
        }

        /// <summary>
        /// singleton Code
        /// </summary>
        public static AccessLevelClass Instance
        {
            get
            {
                // Created on first read with the activation query; every later read returns that
                // same object.
                return _instance ??= new AccessLevelClass(true);
            }
        }
        #region Method
        public override string ToString()
        {
            // Returns the ToStringJson form, the same text that AccessLevelCoverter writes.
            return this.ToStringJson();
        }
        public static AccessLevelClass FromString(string data)
        {
            // Parses text such as ToString returns, using Json.FromJson.
            return Json.FromJson<AccessLevelClass>(data);
        }
        /// <summary>
        /// Intersects this object's flags with those of pSrcAccessLevel. Reflection walks every
        /// public property of AccessLevelClass. For each property whose value here is not null,
        /// every bool property of that value is set to its own value AND the source's. Example:
        /// Taradod.TaradodMain true here and false in the source ends false; true in both stays
        /// true. LevelHozor is then copied from the source rather than combined.
        /// </summary>
        public void ApllyAndTwoClass(AccessLevelClass pSrcAccessLevel)
        {
            PropertyInfo[] props = GetType().GetProperties();
            foreach (var item in props)
            {
                var obj = item.GetValue(this, null);
                var srcObj = item.GetValue(pSrcAccessLevel, null);

                // Only this side is checked for null; the source's member is read through the same
                // property and is expected to be present whenever this side's is.
                if (obj != null)
                {
                    foreach (var obj1 in obj.GetType().GetProperties())
                    {
                        // Matches on the type name, so only bool properties are combined and
                        // properties of other types are left alone.
                        if (obj1.PropertyType.Name.ToLower() == "boolean")
                        {
                            bool val = (bool)obj1.GetValue(obj, null);
                            bool srcVal = (bool)obj1.GetValue(srcObj, null);
                            // The & keeps a flag true only when both sides are true.
                            obj1.SetValue(obj, val & srcVal);
                        }
                    }
                }
            }
            LevelHozor = pSrcAccessLevel.LevelHozor;
        }
        #endregion

        /// <summary>
        /// Looks up a feature's label by dotted path on the singleton. For example,
        /// "Taradod.TaradodMain" splits into Taradod and TaradodMain, and the PersianName text on
        /// TaradodMain is returned.
        /// </summary>
        public string GetDescription(string xparam)
        {
            return GetDescriptionOfObj(xparam.Split('.').ToList(), Instance);
        }
        /// <summary>
        /// Matches the first path segment against obj's property names and recurses into that
        /// property's value with the rest of the path. At the last segment it returns the first
        /// PersianName attribute found, or the text of one built from a single space if there is
        /// none. An unmatched segment at any depth yields the empty string.
        /// </summary>
        private string GetDescriptionOfObj(List<string> pList, object obj)
        {
            foreach (var p in obj.GetType().GetProperties())
            {
                if (p.Name == pList[0])
                {
                    if (pList.Count > 1)
                    {
                        return GetDescriptionOfObj(pList.GetRange(1, pList.Count - 1), p.GetValue(obj));
                    }
                    else
                    {
                        object[] attrSlc = p.GetCustomAttributes(true);
                        PersianName pnd = new PersianName(" ");
                        foreach (object attr in attrSlc)
                        {
                            if (attr is PersianName)
                            {
                                pnd = (attr as PersianName);
                                break;
                            }
                        }
                        return pnd.Text;
                    }
                }
            }
            return "";
        }

    }
    /// <summary>
    /// Writes an AccessLevelClass as a single JSON string token that holds its serialized text, and
    /// reads it back by parsing that string. The object therefore appears escaped inside the outer
    /// document rather than as a nested object.
    /// </summary>
    public class AccessLevelCoverter : JsonConverter<AccessLevelClass>
    {
        public override AccessLevelClass Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return Json.FromJson<AccessLevelClass>(reader.GetString());
        }
        public override void Write(Utf8JsonWriter writer, AccessLevelClass value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.ToStringJson());
        }
    }
}
