/*
 * Reads contract status rows through a stored procedure, and builds a named list of operands that
 * user formulas can reference: attendance totals, pay rates, payroll accounts and contract lines.
 * FormulaList.GetValueAsync resolves an entry in a fixed order. It first looks for a public
 * property of TaradodFull, then of GharardadNew, then the DailyWage setting, and otherwise
 * evaluates the entry's Formula text. Evaluation runs up to three token lists through a stack, and
 * bracketed tokens recurse back into GetValueAsync. Resolved values are cached on each
 * FormulaClass, with -1 meaning unresolved. GharardadDetNew carries one contract line, loads its
 * FishHesab lazily and converts from GharardadDet and to and from JSON.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using Serilog;
using SmartAssembly.Attributes;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.Taradod;
using static TimeAttendanceDAL.Settings.TimeAttendanceSettings;

namespace TimeAttendanceDAL.Dal.DALNENORGharardad
{
    /// <summary>
    /// One row of the contract status lookup, filled only from a data reader row.
    /// </summary>
    [Serializable]
    [DoNotPruneType]
    public class GharardadStatus
    {
        /// <summary>
        /// نوع وضعیت شامل.عدم شمول - شمول پا برجا -  فسخ
        /// </summary>
        public short Id { get; private set; } = 0;
        public string Name { get; set; } = "";

        /// <summary>
        /// Opens a connection built from the context's connection string and runs the stored
        /// procedure. It builds one status per row, so an empty result gives an empty list.
        /// Cancellation is rethrown without logging; any other error is logged and rethrown.
        /// </summary>
        public static async Task<List<GharardadStatus>> SelectAllAsync(string contextGuid, CancellationToken token)
        {
            try
            {
                var ret = new List<GharardadStatus>();
                using var cn = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(contextGuid));
                var command = new SqlCommand("[sp_GharardadStatus_SelectAll]", cn);
                command.CommandType = System.Data.CommandType.StoredProcedure;
                // Wrapping the command in using after setting its type makes sure it is disposed
                // along with the reader and connection.
                using var cmd = command;
                await cn.OpenAsync(token);
                using var dr = await cmd.ExecuteReaderAsync(token);
                while (await dr.ReadAsync(token)) ret.Add(new GharardadStatus(contextGuid, dr));
                cn.Close();
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        
        /// <summary>
        /// Kept out of JSON so serialized statuses carry only Id and Name.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string ContextGuid { get; set; }
        public GharardadStatus(string contextGuid, SqlDataReader dr)
        {
            ContextGuid = contextGuid;
            LoadData(dr);
        }
        
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                if (dr != null)
                {
                    // A column whose text matches DBNull's text is skipped, so the property keeps
                    // its default. The unboxing cast to short only succeeds when the column holds
                    // a boxed Int16; any other type throws InvalidCastException, which is logged
                    // and rethrown.
                    if (dr["Id"].ToString() != DBNull.Value.ToString()) Id = (short)dr["Id"];
                    if (dr["Name"].ToString() != DBNull.Value.ToString()) Name = dr["Name"].ToString();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
    
    /// <summary>
    /// A named operand for formulas. Formula is either a property name, an account name or an
    /// expression, and Value caches the resolved number.
    /// </summary>
    [Serializable]
    [DoNotPruneType]
    public class FormulaClass
    {
        /// <summary>
        /// نام فارسی
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// نام انگلیسی
        /// </summary>
        public string FormulaName { get; set; }
        /// <summary>
        /// 0 = Salary Property, 1 = Contract Properties
        /// </summary>
        public int Privilege { get; set; }
        public string Formula { get; set; }
        /// <summary>
        /// -1 marks the entry as unresolved, and GetValueAsync computes and stores a value only
        /// while it is -1. A value that really resolves to -1 is therefore resolved again on every
        /// request.
        /// </summary>
        public decimal Value { set; get; } = -1;

        public FormulaClass(string formula, int privilege, string name)
        {
            Name = name;
            Privilege = privilege;
            Formula = formula;
            // FormulaName is the lookup key for bracketed tokens and is Name with its spaces
            // removed. For example, a name "Daily Wage" is referenced as "[DailyWage]". A null
            // name throws here.
            FormulaName = Name.Replace(" ", "");
        }
    }
    
    /// <summary>
    /// Holds the operand list for one attendance record and one contract, and evaluates formulas
    /// against it, caching results in the entries.
    /// </summary>
    [Serializable]
    [DoNotPruneType]
    public class FormulaList
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// Searched with FirstOrDefault by FormulaName, so when two entries share a key the one
        /// added first wins.
        /// </summary>
        public List<FormulaClass> FormulaClasses = new List<FormulaClass>();

        private readonly TaradodFull _taradodFull;
        public TaradodFull TaradodFull { get; private set; }
        private readonly GharardadNew _gharardad;
        public GharardadNew Gharardad { get; private set; }
        
        
        /// <summary>
        /// The context and both sources are set before InitListFormulaAsync because that method
        /// reads ContextGuid and Gharardad. Every exception here, including cancellation, is logged
        /// and rethrown.
        /// </summary>
        public static async Task<FormulaList> GetAsync(string contextGuid, TaradodFull taradodFull, GharardadNew gharardad, CancellationToken token)
        {
            try
            {
                FormulaList ret = new FormulaList();
                ret.ContextGuid = contextGuid;
                ret.TaradodFull = taradodFull;
                ret.Gharardad = gharardad;
                await ret.InitListFormulaAsync(token);
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        
        
        /// <summary>
        /// Appends three groups in order: fixed built-ins, payroll accounts with preset values, and
        /// contract lines that are not already present. Calling it again appends the whole set a
        /// second time.
        /// </summary>
        public async Task InitListFormulaAsync(CancellationToken token)
        {
            try
            {
                // For built-ins, Formula is the property name that GetValueAsync looks for by
                // reflection, and Name is only display text. References use the display name with
                // spaces stripped; CountWorkdayBime, whose name equals its formula, is referenced
                // as "[CountWorkdayBime]".
                FormulaClasses.Add(new FormulaClass("CountAll", 0, "کل روزها"));
                FormulaClasses.Add(new FormulaClass("SumKarkerd", 0, "جمع کارکرد (دقیقه)"));
                FormulaClasses.Add(new FormulaClass("SumKasrkar", 0, "جمع کسرکار"));
                FormulaClasses.Add(new FormulaClass("SumEzafekar", 0, "جمع اضافه کار"));
                FormulaClasses.Add(new FormulaClass("CountMorakhasiNotSalary", 0, "روزهای مرخصی بدون حقوق"));
                FormulaClasses.Add(new FormulaClass("CountMorakhasiWithSalary", 0, "روزهای مرخصی با حقوق"));
                FormulaClasses.Add(new FormulaClass("CountMorakhasi", 0, "روزهای مرخصی"));
                FormulaClasses.Add(new FormulaClass("CountGheybat", 0, "روزهای غیبت"));
                FormulaClasses.Add(new FormulaClass("CountTatil", 0, "روزهای تعطیل"));
                FormulaClasses.Add(new FormulaClass("CountNaghes", 0, "کارکرد ناقص"));
                FormulaClasses.Add(new FormulaClass("Countshift", 0, "روزهای شیفت دار"));
                FormulaClasses.Add(new FormulaClass("Sumshift", 0, "جمع شیفت"));
                FormulaClasses.Add(new FormulaClass("CountWorkdayHoghogh", 0, "روزهای کارکرد"));
                FormulaClasses.Add(new FormulaClass("CountWorkdayBime", 0, "CountWorkdayBime"));
                FormulaClasses.Add(new FormulaClass("CountWorkdayMaliyat", 0, "CountWorkdayMaliyat"));
                FormulaClasses.Add(new FormulaClass("SumWorkVacation", 0, "جمع مرخصی"));
                FormulaClasses.Add(new FormulaClass("SumWorkMission", 0, "جمع ماموریت"));
                FormulaClasses.Add(new FormulaClass("SumWorkNightWork", 0, "جمع شب کاری"));
                FormulaClasses.Add(new FormulaClass("SumWorkShiftWork", 0, "جمع نوبت کاری"));
                FormulaClasses.Add(new FormulaClass("SumWorkHalioDayWork", 0, "جمع جمعه کاری"));
                FormulaClasses.Add(new FormulaClass("SumWorkTatilWork", 0, "جمع تعطیل کاری"));
                FormulaClasses.Add(new FormulaClass("CountChild", 0, "تعداد اولاد"));
                FormulaClasses.Add(new FormulaClass("Salary", 0, "میزان حقوق"));
                FormulaClasses.Add(new FormulaClass("PriceOverTime", 0, "نرخ ساعت اضافه کاری"));
                FormulaClasses.Add(new FormulaClass("PriceNight", 0, "نرخ شب کاری"));
                FormulaClasses.Add(new FormulaClass("PriceShift", 0, "نرخ نوبت کاری"));
                FormulaClasses.Add(new FormulaClass("PriceHoliday", 0, "نرخ جمعه کاری"));
                FormulaClasses.Add(new FormulaClass("PriceTatil", 0, "نرخ تعطیل کاری"));
                FormulaClasses.Add(new FormulaClass("PriceVacation", 0, "نرخ مرخصی ساعتی"));
                FormulaClasses.Add(new FormulaClass("PriceAbsent", 0, "نرخ غیبت"));
                FormulaClasses.Add(new FormulaClass("PriceMission", 0, "نرخ ماموریت"));
                FormulaClasses.Add(new FormulaClass("PriceLowTime", 0, "نرخ کسرکار"));
                // This entry reaches the settings branch of GetValueAsync only when neither
                // TaradodFull nor Gharardad has a property named DailyWage.
                FormulaClasses.Add(new FormulaClass("DailyWage", 0, "دستمزد روزانه قانون کار"));

                // Each account entry uses its name as both Formula and Name and has Value preset
                // to the account amount. GetValueAsync therefore returns that amount directly,
                // unless the amount is -1.
                var query = await FishHesab.SelectAllAsync(ContextGuid, true, token);
                foreach (var fishHesab in query)
                {
                    var xcls = new FormulaClass(fishHesab.Name, 0, fishHesab.Name);
                    xcls.Value = fishHesab.Account;
                    FormulaClasses.Add(xcls);
                }

                // Contract lines come in with privilege 1 and Value -1, so their Formula is
                // evaluated only when first requested.
                if (Gharardad != null)
                    foreach (var det in Gharardad.ListGharardadDet)
                    {
                        // A contract line is only added when no entry already has both the same
                        // Formula and the same Name.
                        var qsw = FormulaClasses.Any(q => q.Formula == det.Formula && q.Name == det.Name);
                        if (!qsw)
                        {
                            var xcls = new FormulaClass(det.Formula, 1, det.Name);
                            FormulaClasses.Add(xcls);
                        }
                    }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// محاسبه فرمول های کاربر. میتواند فرمول خود کاربر یا فرمول خود را از خود گرفته باشد که برای این کار این متد را صدا میزند
        /// </summary>
        public async Task<decimal> GetValueAsync(FormulaClass formulaClass, CancellationToken token)
        {
            try
            {
                // The computed value is stored back on the entry, so later references to the same
                // entry reuse it instead of recomputing.
                if (formulaClass.Value == -1)
                {
                    var sw = false;
                    // Matches public property names of TaradodFull exactly, case included. The
                    // property value is turned into text and parsed with Utilities.ParseToDecimal.
                    if (TaradodFull != null)
                        foreach (var piMaster in TaradodFull.GetType().GetProperties())
                            if (piMaster.Name == formulaClass.Formula)
                            {
                                sw = true;
                                formulaClass.Value = Utilities.ParseToDecimal(
                                    piMaster.GetValue(TaradodFull, null).ToString(), 0m, 0);
                                break;
                            }

                    // Gharardad is consulted only when TaradodFull had no match, so on a name
                    // clash the attendance value wins.
                    if (!sw && Gharardad != null)
                        foreach (var piMaster in Gharardad.GetType().GetProperties())
                            if (piMaster.Name == formulaClass.Formula)
                            {
                                sw = true;
                                formulaClass.Value = Utilities.ParseToDecimal(
                                    piMaster.GetValue(Gharardad, null).ToString(), 0m, 0);
                                break;
                            }
                    if (!sw)
                    {
                        if (formulaClass.Formula == "DailyWage")
                        {
                            sw = true;
                            formulaClass.Value = (await GeTimeAttendanceSettingsAsync(ContextGuid, token)).LaborLaw.DailyWage;
                        }
                    }

                    // With no property or setting match, the Formula text itself is treated as an
                    // expression.
                    if (!sw) formulaClass.Value = await CalculateFormulaAsync(formulaClass, token);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return formulaClass.Value;
        }

        /// <summary>
        /// ExpressionClass supplies up to three token lists. With three lists the first acts as a
        /// selector: a negative result returns the second, anything else returns the third. For
        /// example, first = -1 gives B and first = 5 gives C. With only one list, or with two lists
        /// and no third, the first list's result is returned.
        /// </summary>
        public async Task<decimal> CalculateFormulaAsync(FormulaClass formulaClass, CancellationToken token)
        {
            try
            {
                var xcls = new ExpressionClass(formulaClass.Formula);

                var xA = await SuffixExpressionAsync(xcls.InwardExpFirst, token);
                if (xcls.InwardExpSecond != null)
                {
                    var xB = await SuffixExpressionAsync(xcls.InwardExpSecond, token);
                    if (xcls.InwardExpThird != null)
                    {
                        var xC = await SuffixExpressionAsync(xcls.InwardExpThird, token);
                        if (xA < 0) xA = xB;
                        else xA = xC;
                    }
                }

                return xA;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Evaluates tokens in postfix order. Operands are pushed as text, and each operator pops
        /// the right operand first and then the left. For example, ["[Salary]","30","/"] pops "30",
        /// then "[Salary]", and pushes Salary/30. An empty list gives 0, and a negative final
        /// result becomes -1.
        /// </summary>
        private async Task<decimal> SuffixExpressionAsync(List<string> pList, CancellationToken token)
        {
            try
            {
                decimal result = -1;
                if (pList.Count <= 0) return 0;
                var expressionStack = new Stack<string>();
                foreach (var item in pList)
                {
                    // A token is treated as an operator or parenthesis when it is a substring of
                    // this text, so each single symbol matches.
                    if (!"+-*/()".Contains(item))
                    {
                        expressionStack.Push(item);
                        continue;
                    }

                    // Parentheses pass the first check but not this one, so they are dropped;
                    // postfix order needs no grouping.
                    if ("+-*/".Contains(item))
                    {
                        var expB = expressionStack.Pop();
                        var expA = expressionStack.Pop();
                        var x = await CalcOperandAsync(expA, expB, item, token);
                        // The intermediate result goes back on the stack as text. Because it does
                        // not start with "[", GetValueFromListAsync later parses it as a number
                        // literal.
                        expressionStack.Push(x.ToString());
                    }
                }

                var xstr = expressionStack.Pop();
                // Even a lone operand, such as a list holding only "[Salary]", is resolved here,
                // so single references work as formulas.
                var xd = await GetValueFromListAsync(xstr, token);
                if (xd >= 0) result = xd;
                return result;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Resolves both operands and applies the operator. Division runs only when the divisor is
        /// positive, so 100 / 0 gives -1, and an unknown operator also gives -1.
        /// </summary>
        private async Task<decimal> CalcOperandAsync(string op1, string op2, string operand, CancellationToken token)
        {
            try
            {
                decimal result = -1;
                var xA = await GetValueFromListAsync(op1, token);
                var xB = await GetValueFromListAsync(op2, token);

                switch (operand)
                {
                    case "+":
                        result = xA + xB;
                        break;

                    case "-":
                        result = xA - xB;
                        break;

                    case "*":
                        result = xA * xB;
                        break;

                    case "/":
                        if (xB > 0) result = xA / xB;
                        break;
                }

                return result;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// A token starting with "[" has every bracket removed and names another entry by
        /// FormulaName. That entry is resolved through GetValueAsync, which may evaluate its own
        /// formula recursively and cache it. An unknown name gives -1, and any other token is
        /// parsed as a number.
        /// </summary>
        private async Task<decimal> GetValueFromListAsync(string name, CancellationToken token)
        {
            try
            {
                decimal result = -1;
                if (name.StartsWith("["))
                {
                    var xstr = name.Replace("[", "");
                    xstr = xstr.Replace("]", "");
                    var query = FormulaClasses.FirstOrDefault(q => q.FormulaName.Equals(xstr));
                    if (query != null)
                        result = await GetValueAsync(query, token);
                }
                else
                {
                    result = Utilities.ParseToDecimal(name, 0m, 0);
                }

                return result;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        

    }

    /// <summary>
    /// One contract line tied to a payroll account through HesabId. The amounts are stored raw and
    /// rounded on every read.
    /// </summary>
    [Serializable]
    [DoNotPruneType]
    public class GharardadDetNew
    {
        public string ContextGuid { get; set; }
        public int HesabId { get; set; }
        public string Name { get; set; } = "";
        private decimal _nValue;

        /// <summary>
        /// Each read passes the stored amount through Utility.Utility.RoundPrice with 1; writes
        /// store the value unchanged.
        /// </summary>
        public decimal nValue
        {
            get => Utility.Utility.RoundPrice(_nValue, 1);
            set => _nValue = value;
        }
        public short Order { get; set; }
        public string Desc { get; set; } = "";
        public string Formula { get; set; } = "";
        public short TypeAccount { get; set; }
        public bool IsDecrease { get; set; }
        private decimal _account;

        public decimal Account
        {
            get => Utility.Utility.RoundPrice(_account, 1);
            set => _account = value;
        }

        public int Privilege { get; set; }


        /// <summary>
        ///     تعیین اینکه مابه ازای حساب مشمول مالیات است یا خیر
        /// </summary>
        public async Task<bool> GetTaxableAsync(CancellationToken token)
        {
            try
            {
                // When no FishHesab is found for HesabId, the line counts as not taxable.
                var ret = (await GetFishHesabAsync(token))?.Taxable ?? false;
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        ///     تعیین اینکه مابه ازای حساب مشمول بیمه است یا خیر
        /// </summary>
        public async Task<bool> GetInsuranceAsync(CancellationToken token)
        {
            try
            {
                // When no FishHesab is found for HesabId, the line counts as not insured.
                var ret = (await GetFishHesabAsync(token))?.Insurance ?? false;
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Loads the account by HesabId on first use and caches it. A null result is not cached, so
        /// it is fetched again next time. Changing HesabId after the first load does not refresh
        /// the cache.
        /// </summary>
        public async Task<FishHesab> GetFishHesabAsync(CancellationToken token)
        {
            try
            {
                return _fishHesab ?? (_fishHesab = await FishHesab.GetAsync(ContextGuid, HesabId, token));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// The cache behind GetFishHesabAsync. The copy constructor does not copy it, and it has no
        /// public getter, so JSON output leaves it out.
        /// </summary>
        private FishHesab _fishHesab;

        public GharardadDetNew(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// nValue = -1 marks the amount as unset; HesabId stays 0 until assigned.
        /// </summary>
        public GharardadDetNew(string contextGuid, short type, int privilege, string pfurmula, string pName, string pDesc)
        {
            ContextGuid = contextGuid;
            TypeAccount = type;
            Privilege = privilege;
            nValue = -1;
            Formula = pfurmula;
            Name = pName;
            Desc = pDesc;
        }

        /// <summary>
        /// Passing true makes the load also copy the account's Id, Description and Account into
        /// HesabId, Desc and nValue.
        /// </summary>
        public static async Task<GharardadDetNew> GetAsync(string contextGuid, int pHesabId, CancellationToken token)
        {
            try
            {
                var ret = new GharardadDetNew(contextGuid);
                await ret.LoadHesabIdFieldsAsync(pHesabId, true, token);
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Values are copied through their getters, so nValue and Account arrive already rounded.
        /// ContextGuid comes from the argument, not from pcls, and the cached FishHesab is not
        /// carried over.
        /// </summary>
        public GharardadDetNew(string contextGuid, GharardadDetNew pcls)
        {
            ContextGuid = contextGuid;
            try
            {
                HesabId = pcls.HesabId;
                Name = pcls.Name;
                nValue = pcls.nValue;
                Order = pcls.Order;
                Desc = pcls.Desc;
                TypeAccount = pcls.TypeAccount;
                IsDecrease = pcls.IsDecrease;
                Account = pcls.Account;
                Formula = pcls.Formula;
                Privilege = pcls.Privilege;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Without isFromconstructor, only Name, TypeAccount, Account and Privilege are refreshed.
        /// Privilege is reset to 0 either way. If no account is returned, the first member access
        /// throws a NullReferenceException, which is logged and rethrown.
        /// </summary>
        private async Task LoadHesabIdFieldsAsync(int pHesabId, bool isFromconstructor = false, CancellationToken token = default)
        {
            try
            {
                var clsFishHesab =  await FishHesab.GetAsync(ContextGuid, pHesabId, token);
                if (isFromconstructor)
                {
                    HesabId = clsFishHesab.Id;
                    Desc = clsFishHesab.Description;
                    nValue = clsFishHesab.Account;
                }

                Name = clsFishHesab.Name;
                TypeAccount = clsFishHesab.Type;
                Account = clsFishHesab.Account;
                Privilege = 0;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// A positive Credit gives TypeAccount 1 with the credit as nValue. Anything else gives
        /// TypeAccount 2 with the debit, including when both are zero: Credit 0 and Debit 500 give
        /// type 2 and 500. Formula and Privilege keep their defaults.
        /// </summary>
        public static GharardadDetNew GharardadDetToNew(string contextGuid, GharardadDet pGharardadDet)
        {
            try
            {
                GharardadDetNew cls = new GharardadDetNew(contextGuid);
                cls.HesabId = pGharardadDet.HesabId;
                cls.Name = pGharardadDet.Name;
                if (pGharardadDet.Credit > 0)
                {
                    cls.TypeAccount = 1;
                    cls.nValue = pGharardadDet.Credit;
                }
                else
                {
                    cls.TypeAccount = 2;
                    cls.nValue = pGharardadDet.Debit;
                }

                cls.Order = pGharardadDet.Order;
                cls.Desc = pGharardadDet.Desc;
                cls.Account = pGharardadDet.Account;
                cls.IsDecrease = pGharardadDet.IsDecrease;
                return cls;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Deserializes into the private subclass, which has a parameterless constructor, then
        /// assigns the context to each item. JSON "null" returns null rather than an empty list.
        /// Any ContextGuid stored in the JSON is overwritten.
        /// </summary>
        public static List<GharardadDetNew> Deserialize(string contextGuid, string jsonString)
        {
            try
            {
                var temp = Newtonsoft.Json.JsonConvert.DeserializeObject<List<GharardadDetNewWithoutCtor>>(jsonString);
                return temp?.Select(p => p.BaseClass(contextGuid)).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Writes public properties, so ContextGuid is included and nValue and Account are written
        /// in their rounded form.
        /// </summary>
        public static string Serialize(List<GharardadDetNew> listGharardadDet)
        {
            try
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(listGharardadDet);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Derived class of GharardadDetNew. This class only needs to be used internally to Deserialize/manipulate a list of GharardadDetNew calsses without having to pass ContextGuid to the Constructor
        /// </summary>
        private class GharardadDetNewWithoutCtor : GharardadDetNew
        {
            /// <summary>
            /// ContextGuid stays empty until BaseClass sets it after deserialization.
            /// </summary>
            public GharardadDetNewWithoutCtor() : base("")
            {
            }

            /// <summary>
            /// Returns the same instance with its context set, not a copy, so the runtime type
            /// stays the subclass.
            /// </summary>
            public GharardadDetNew BaseClass(string contextGuid)
            {
                this.ContextGuid = contextGuid;
                return this;
            }
        }
        
    }
}
