/*
 * Models a checkout run over a set of contracts and works out payout figures for each contract.
 * Checkout holds the shared settings: reward and Sanavat modes, fixed amounts, day counts, benefit
 * amounts, salary-increase values and the selected ContractIds. GetCheckoutDetListAsync turns
 * those ids into CheckoutDet rows, loading each contract with GharardadNew.GetAsync and its leave
 * balance with Morakhasidaily.CalcLeaveBalanceAsync. Each CheckoutDet keeps a reference back to
 * its Checkout and recomputes its sums on every read, so changing a Checkout setting changes what
 * every row reports. New contract numbers come from a counter seeded from the database maximum.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using static PacketParser.PersianNameAttribute;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendanceDAL.Dal.DALNENORCheckout
{
    public partial class Checkout
    {
        /// <summary>
        /// Selects the SumRewardPrice formula. Fixed prorates FixedReward over the contract's days,
        /// and CurrentContract prorates MinReward scaled by DaysOfReward.
        /// </summary>
        public enum RewardTypeEnum : short
        {
            [PersianName("محاسبه عیدی و پاداش بر اساس مبلغ مشخص")]
            Fixed,

            [PersianName("محاسبه عیدی و پاداش بر اساس قرارداد جاری ")]
            CurrentContract
        }

        /// <summary>
        /// Selects the SumSanavatPrice formula the same way, using FixSanavat, or MinSanavat scaled
        /// by DaysOfSanavat.
        /// </summary>
        public enum SanavatTypeEnum : short
        {
            [PersianName("محاسبه سنوات بر اساس حداقل قانون کار")]
            Fixed,

            [PersianName("محاسبه سنوات بر اساس قرارداد جاری ")]
            CurrentContract
        }

        public string ContextGuid { get; set; }

        private decimal _fixedReward;
        private decimal _fixedSanavat;
        /// <summary>
        /// Cached detail rows: null until the first GetCheckoutDetListAsync call, then kept and
        /// reconciled against ContractIds on later calls.
        /// </summary>
        private List<CheckoutDet> _checkoutDetList;
        private DateTime? _contractDateStartM;
        /// <summary>
        /// Raised by the FixedReward setter only when the value actually changes; each CheckoutDet
        /// subscribes in its constructor.
        /// </summary>
        public event EventHandler OnFixedRewardChange;
        /// <summary>
        /// Raised by the FixSanavat setter only on a real change; each CheckoutDet subscribes to it
        /// as well.
        /// </summary>
        public event EventHandler OnFixSanavatChange;

        public DateTime ContractDateStartM
        {
            get
            {
                if (_contractDateStartM != null)
                    return _contractDateStartM.Value;
                // Builds the first day of the current year by taking the first four characters of
                // today's text from Calendar.MiladiToCalture as the year, appending "/01/01" and
                // converting back with Utilities.CalendarToMiladi. This assumes the formatted text
                // starts with a four-digit year.
                _contractDateStartM =
                    Utilities.CalendarToMiladi(Calendar.MiladiToCalture(DateTime.Now).Substring(0, 4) + "/01/01");
                // Clamps only the computed default so it is never earlier than a fixed floor date;
                // a value given through the setter is stored as is and is not clamped.
                if (_contractDateStartM < new DateTime(2020, 3, 20))
                    _contractDateStartM = new DateTime(2020, 3, 20);
                return _contractDateStartM.Value;
            }
            set => _contractDateStartM = value;
        }

        public string ContractDateStartSh
        {
            get => Calendar.MiladiToCalture(ContractDateStartM);
            set
            {
                // A null text is ignored, leaving the current or lazily computed start in place.
                if (value != null) ContractDateStartM = Utilities.CalendarToMiladi(value);
            }
        }

        public async Task<List<CheckoutDet>> GetCheckoutDetListAsync()
        {
            try
            {
                // Reconciles in place only when a list already exists and ContractIds is
                // non-empty. Otherwise the list is rebuilt, which with null or empty ContractIds
                // yields an empty list and drops every earlier row.
                if (_checkoutDetList != null && ContractIds != null && ContractIds.Count > 0)
                {
                    // Walks backwards so removing an entry does not shift the indices still to be
                    // visited.
                    for (int i = _checkoutDetList.Count - 1; i >= 0; i--)
                    {
                        if (ContractIds.Contains(_checkoutDetList[i].ContractId))
                            continue;
                        _checkoutDetList.Remove(_checkoutDetList[i]);
                    }

                    foreach (var contractId in ContractIds)
                    {
                        // Checked before adding, so an id repeated in ContractIds adds only one
                        // row in this branch. The contract and leave balance are still fetched for
                        // ids that already have a row, and those results are discarded.
                        var x = _checkoutDetList.Any(p => p.ContractId == contractId);
                        var Contract =
                            await GharardadNew.GetAsync(ContextGuid, contractId);
                        var morakhasi =
                            await Morakhasidaily.CalcLeaveBalanceAsync(ContextGuid, Contract);
                        if (!x)
                            _checkoutDetList.Add(new CheckoutDet(ContextGuid, Contract, this, morakhasi));
                    }
                }
                else
                {
                    _checkoutDetList = new List<CheckoutDet>();
                    if (ContractIds?.Count > 0)
                    {
                        // In this branch a repeated id adds one row for each occurrence.
                        foreach (var contractId in ContractIds!)
                        {
                            var Contract =
                                await GharardadNew.GetAsync(ContextGuid, contractId);
                            var morakhasi =
                                await Morakhasidaily.CalcLeaveBalanceAsync(ContextGuid, Contract);
                            _checkoutDetList.Add(new CheckoutDet(ContextGuid, Contract, this, morakhasi));
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors are logged with an empty message and rethrown. A failure partway leaves
                // the rows added so far in the cached list, and the next call reconciles from
                // there.
                Serilog.Log.Error(exception, "");
                throw;
            }

            return _checkoutDetList;
        }

        public decimal FixedReward
        {
            get => _fixedReward;
            set
            {
                // Equal values return early, so subscribers run only on real changes.
                if (_fixedReward == value)
                    return;
                _fixedReward = value;
                OnFixedRewardChange?.Invoke(this, new EventArgs());
            }
        }

        public decimal FixSanavat
        {
            get => _fixedSanavat;
            set
            {
                if (_fixedSanavat == value)
                    return;
                _fixedSanavat = value;
                OnFixSanavatChange?.Invoke(this, new EventArgs());
            }
        }

        public bool HasReward { get; set; }
        /// <summary>
        /// With the default 60, the DaysOfReward/60 factor in the CurrentContract formula is 1.
        /// </summary>
        public short DaysOfReward { get; set; } = 60;
        public bool HasSanavat { get; set; } = true;
        public short DaysOfSanavat { get; set; } = 60;
        public decimal MaxReward { get; set; }
        public decimal MaxSanavat { get; set; }
        public decimal MinReward { get; set; }
        public decimal MinSanavat { get; set; }
        /// <summary>
        /// 0 means the counter is not yet seeded from the database; any other value is the last
        /// number handed out.
        /// </summary>
        private int _FirstNewContractNo = 0;

        /// <summary>
        /// The first call, or any call while the counter is 0, reads the database maximum and
        /// returns it plus one; later calls only increment. For example, a stored maximum of 41
        /// yields 42, then 43, then 44. The counter lives only in this object.
        /// </summary>
        public async Task<int> GetFirstNewContractNoAsync(CancellationToken token = default)
        {
            try
            {
                if (_FirstNewContractNo == 0)
                {
                    _FirstNewContractNo = await GetMaxContractNoAsync(ContextGuid, token) + 1;
                    return _FirstNewContractNo;
                }

                return ++_FirstNewContractNo;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                throw;
            }
        }

        /// <summary>
        /// Overrides the counter. The next GetFirstNewContractNoAsync returns value + 1, or reads
        /// the database again when value is 0.
        /// </summary>
        public void SetFirstNewContractNo(int value)
        {
            _FirstNewContractNo = value;
        }

        public decimal HousingBenefit { get; set; } = 2000000;
        public decimal ChildrenBenefit { get; set; } = 1835427;
        public decimal GroceryCoupon { get; set; } = 4000000;
        /// <summary>
        /// Used by CheckoutDet: IncreaseSalaryPercentage scales every contract price, while
        /// IncreaseSalary is added once, to the new monthly salary only.
        /// </summary>
        public decimal IncreaseSalary { get; set; } = 0;
        public float IncreaseSalaryPercentage { get; set; } = 15;

        /// <summary>
        /// Drives GetCheckoutDetListAsync; null is accepted and produces an empty list.
        /// </summary>
        public IList<int> ContractIds { get; set; }

        public RewardTypeEnum RewardType { get; set; }

        public SanavatTypeEnum SanavatType { get; set; }
        public IList<int> TamdidContractIds { get; set; } = new List<int>();

        public Checkout(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Runs sp_Gharardad_GetMaxNo and returns the "No" column of its first row. It returns 0
        /// when there is no row or the value is NULL (its text form is empty), so numbering then
        /// starts at 1. The cast requires the column to arrive as int.
        /// </summary>
        internal static async Task<int> GetMaxContractNoAsync(string contextGuid, CancellationToken token)
        {
            try
            {
                var No = 0;
                using (var cn = new SqlConnection(Extensions.GetSqlConnectionString(contextGuid)))
                {
                    using (var cmd = new SqlCommand("sp_Gharardad_GetMaxNo", cn)
                    {
                        CommandType = System.Data.CommandType.StoredProcedure
                    })
                    {
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            if (await dr.ReadAsync(token))
                            {
                                if (dr["No"].ToString() != "")
                                {
                                    No = (int)dr["No"];
                                }
                            }

                            cn.Close();
                            cmd.Dispose();
                            return No;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                throw;
            }
        }
    }

    /// <summary>
    /// One contract's row in a checkout: reward, Sanavat and vacation sums, plus the contract's
    /// prices raised by the checkout's increase percentage. Nearly every figure is computed on read
    /// from Contract and the parent Checkout. ContractId, the salary properties and the *New price
    /// properties dereference both without null checks.
    /// </summary>
    public class CheckoutDet
    {
        public enum GharardadStatus
        {
            CheckNeeded = 0,
            CheckIsOk
        }

        /// <summary>
        /// Hold the last computed sums. A read while the matching Has flag is off returns the last
        /// value, or 0 if none was ever computed.
        /// </summary>
        private decimal? _sumRewardPrice;
        private decimal? _sumSanavatPrice;
        private decimal? _vacationPrice = null;

        public bool IsChecked { get; set; } = false;
        public string ContextGuid { get; set; }
        public GharardadStatus CheckStatus { get; set; } = GharardadStatus.CheckNeeded;
        public GharardadNew Contract { get; set; }
        /// <summary>
        /// Morakhasi Item1 and Item2 feed the daily and hourly totals, and Item3 is the remaining
        /// balance multiplied in SumVacationPrice.
        /// </summary>
        public int SumVacationDaily => Morakhasi.Item1;
        public int SumVacationHourly => Morakhasi.Item2;
        public double SumVacationLeft => Morakhasi.Item3;

        private string _checkoutDateSh;

        public Tuple<int, int, double, GharardadNew, List<MorakhasiSaati>> Morakhasi { get; private set; }

        public CheckoutDet(string contextGuid, GharardadNew contract, Checkout checkout,
            Tuple<int, int, double, GharardadNew, List<MorakhasiSaati>> morakhasi)
        {
            ContextGuid = contextGuid;
            try
            {
                Morakhasi = morakhasi;
                Contract = contract;
                Checkout = checkout;
                // These subscriptions make the Checkout hold a reference to every row it has
                // created, including rows later removed from its list.
                checkout.OnFixedRewardChange += Checkout_OnRewardChange;
                checkout.OnFixSanavatChange += Checkout_OnSanavatChange;
                CalculateAll();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                throw;
            }
        }

        private void CalculateAll()
        {
            CalcReward();
            CalcSanavat();
            CalcVacationDays();
            CalcVacation();
        }

        private void CalcVacation()
        {
        }

        private void CalcVacationDays()
        {
            ReminedVacation = 10;
        }

        private void CalcSanavat()
        {
        }

        private void CalcReward()
        {
        }

        private void Checkout_OnRewardChange(object sender, EventArgs e)
        {
        }

        private void Checkout_OnSanavatChange(object sender, EventArgs e)
        {
        }
        public decimal SumRewardPrice
        {
            get
            {
                try
                {
                    if (Checkout?.HasReward == true)
                    {
                        // Fixed mode prorates FixedReward by contract days over 365 and rounds.
                        // For example, 36,500,000 with a Duration of 100 gives 10,000,000.
                        if (Checkout.RewardType == Checkout.RewardTypeEnum.Fixed)
                            _sumRewardPrice = Convert.ToDecimal(
                                Math.Round(((double)Checkout.FixedReward * Duration / 365)));
                        // CurrentContract mode scales MinReward by DaysOfReward/60 and prorates
                        // it. For example, MinReward 6,000,000 with DaysOfReward 60 and Duration
                        // 73 gives 6,000,000 × 1 × 73 / 365 = 1,200,000. Math.Round on a double
                        // rounds halves to even.
                        if (Checkout.RewardType == Checkout.RewardTypeEnum.CurrentContract)
                            _sumRewardPrice =
                                Convert.ToDecimal(
                                    Math.Round(((double)Checkout.MinReward / 60) * Checkout.DaysOfReward *
                                               Duration / 365));
                    }

                    // Reached with no new computation when HasReward is off or Checkout is null,
                    // returning an earlier cached value or 0.
                    if (_sumRewardPrice.HasValue)
                        return _sumRewardPrice.Value;
                    return 0;
                }
                catch (Exception exception)
                {
                    Serilog.Log.Error(exception, "");
                    throw;
                }
            }
        }

        /// <summary>
        /// Inclusive day count: equal start and finish give 1, and a finish 30 days after the start
        /// gives 31. TimeSpan.Days drops partial days, so time-of-day parts can lower the count by
        /// one.
        /// </summary>
        public double Duration => (Contract.DateFinishM - Contract.DateStartM).Days + 1;

        /// <summary>
        /// Same shape as SumRewardPrice, using FixSanavat, or MinSanavat with DaysOfSanavat. With
        /// the default 60 days, the CurrentContract result is MinSanavat × Duration / 365. Errors
        /// here are not logged.
        /// </summary>
        public decimal SumSanavatPrice
        {
            get
            {
                if (Checkout?.HasSanavat == true)
                {
                    if (Checkout.SanavatType == Checkout.SanavatTypeEnum.Fixed)
                        _sumSanavatPrice = Convert.ToDecimal(
                            Math.Round(((double)Checkout.FixSanavat * Duration / 365)));
                    if (Checkout.SanavatType == Checkout.SanavatTypeEnum.CurrentContract)
                        _sumSanavatPrice = Convert.ToDecimal(
                            Math.Round(
                                ((double)Checkout.MinSanavat / 60) * Checkout.DaysOfSanavat * Duration /
                                365));
                }

                if (_sumSanavatPrice.HasValue)
                    return _sumSanavatPrice.Value;
                return 0;
            }
        }

        /// <summary>
        /// Each part re-reads Checkout and Contract on every access, so the total always reflects
        /// the current settings.
        /// </summary>
        public decimal SumAll => SumSanavatPrice + SumRewardPrice + SumVacationPrice;

        public decimal SumVacationPrice
        {
            get
            {
                try
                {
                    // Only the TotalPrice vacation type pays out, as VacationPrice ×
                    // SumVacationLeft; for example, 500,000 with 2.5 left gives 1,250,000. A null
                    // Checkout or any other type gives 0. The product passes through double, so
                    // very large values can lose decimal digits.
                    if (Checkout?.VacationType == VacationTypeEnum.TotalPrice)
                        return Convert.ToDecimal(((double)VacationPrice * SumVacationLeft));
                    return 0;
                }
                catch (Exception exception)
                {
                    Serilog.Log.Error(exception, "");
                    throw;
                }
            }
        }

        public int ReminedVacation { get; set; } = 0;

        public Checkout Checkout { get; }

        public decimal VacationPrice
        {
            get
            {
                try
                {
                    // Read again from the contract on every access; a null Contract yields 0.
                    _vacationPrice = Contract?.PriceLeave;
                    if (_vacationPrice.HasValue)
                        return _vacationPrice.Value;
                    return 0;
                }
                catch (Exception exception)
                {
                    Serilog.Log.Error(exception, "");
                    throw;
                }
            }
        }


        public string CheckoutDateSh
        {
            get
            {
                // Defaults to today's text from Calendar.MiladiToCalture on first read. Setting
                // null or empty makes the next read default again, to the date at that moment.
                if (string.IsNullOrEmpty(_checkoutDateSh))
                    _checkoutDateSh = Calendar.MiladiToCalture(DateTime.Now);
                return _checkoutDateSh;
            }
            set => _checkoutDateSh = value;
        }

        public string BtnView => "مشاهده جزئیات";

        [PersianName("شماره قرارداد")]
        public int ContractId => Contract.ID;

        public decimal SalaryOldMonthly => Contract.SalaryOneMonth;

        /// <summary>
        /// For example, 10,000,000 with 15% and IncreaseSalary 0 gives 11,500,000. IncreaseSalary
        /// is added after the percentage, so it is not scaled.
        /// </summary>
        public decimal SalaryNewMonthly =>
            SalaryOldMonthly * (1 + (decimal)Checkout.IncreaseSalaryPercentage / 100) + Checkout.IncreaseSalary;

        /// <summary>
        /// These prices get only the percentage and never IncreaseSalary; PriceHoliday follows the
        /// same rule.
        /// </summary>
        public decimal VacationPriceNew => Contract.PriceLeave * (1 + (decimal)Checkout.IncreaseSalaryPercentage / 100);
        public decimal PriceOverTimeNew => Contract.PriceOverTime * (1 + (decimal)Checkout.IncreaseSalaryPercentage / 100);
        public decimal PriceLowTimeNew => Contract.PriceLowTime * (1 + (decimal)Checkout.IncreaseSalaryPercentage / 100);
        public decimal PriceAbsentNew => Contract.PriceAbsent * (1 + (decimal)Checkout.IncreaseSalaryPercentage / 100);
        public decimal PriceMissionNew => Contract.PriceMission * (1 + (decimal)Checkout.IncreaseSalaryPercentage / 100);
        public decimal PriceShiftNew1 => Contract.PriceNobatKari1 * (1 + (decimal)Checkout.IncreaseSalaryPercentage / 100);
        public decimal PriceShiftNew2 => Contract.PriceNobatKari2 * (1 + (decimal)Checkout.IncreaseSalaryPercentage / 100);
        public decimal PriceShiftNew3 => Contract.PriceNobatKari3 * (1 + (decimal)Checkout.IncreaseSalaryPercentage / 100);
        public decimal PriceNightNew => Contract.PriceNight * (1 + (decimal)Checkout.IncreaseSalaryPercentage / 100);
        public decimal PriceHoliday => Contract.PriceHoliday * (1 + (decimal)Checkout.IncreaseSalaryPercentage / 100);
    }
}
