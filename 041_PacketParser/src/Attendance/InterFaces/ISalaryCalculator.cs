using PacketParser.Entities;



namespace PacketParser.Attendance.InterFaces
{
    /// <summary>
    /// محاسبه قدروتن
    /// </summary>
    public interface ISalaryCalculator
    {

        /// <summary>
        /// Holds every rate multiplier; the cost properties below depend on it, so set it first.
        /// </summary>
        ISalaryRates SalaryRates { get; set; }


        /// <summary>
        /// The daily base salary entered by the caller; BaseSalaryPerDayFinal is derived from it.
        /// </summary>
        decimal BaseSalaryPerDayInLow { get; set; }

        /// <summary>
        /// حداقل حقوق پایه روزانه با حداقل ثبت شده در قرارداد
        /// </summary>
        decimal BaseSalaryPerDayFinal { get; }

        /// <summary>
        /// The contract length in days drives the totals; ContractMonths is read-only and derived.
        /// </summary>
        int ContractDays { get; set; }
        /// <summary>
        /// Read-only totals are computed from the settable inputs and change whenever those inputs
        /// change.
        /// </summary>
        decimal TotalBaseSalary { get;  }

        decimal MonthlyBenefits { get;  }

        int ContractMonths { get;  }

        /// <summary>
        /// مزایای ماهیانه
        /// </summary>
        decimal TotalBenefits { get;  }

        /// <summary>
        /// مزایای موثر برای پرداخت / مزایای ماهیانه منهای ضریب درصد مزایای ماهیانه
        /// </summary>
        decimal TotalEffectiveBenefits { get;  }

        /// <summary>
        /// مزایای موثر دیالی
        /// </summary>
        decimal TotalEffectiveBenefitsDaily { get;  }

        /// <summary>
        /// مزایای موثر روزانه + حقوق پایه شده در قرارداد
        /// </summary>
        decimal TotalEffectiveBenefitsAndSalaryDaily { get;  }

        /// <summary>
        /// مزایای مشمول بیمه
        /// </summary>
        decimal SumInsurableBenefits { get;  }

        /// <summary>
        /// حداقل حقوق مشمول بیمه
        /// </summary>
        decimal TotalBaseSalaryInsurance { get;  }

        /// <summary>
        /// مزایای مشمول بیمه
        /// </summary>
        decimal TotalBenefitsInsurance { get;  }

        /// <summary>
        /// هزینه روزانه سنوات
        /// </summary>
        decimal SanavatDailyCost { get;  }

        /// <summary>
        /// سنوات بر حسب روز
        /// </summary>
        int SanavatDays { get; set; }

        /// <summary>
        /// هزینه سنوات
        /// </summary>
        decimal SanavatCost { get;  }

        /// <summary>
        /// پاداش پایان سال
        /// </summary>
        int RewardDays { get; set; }

        /// <summary>
        /// پاداش پایان سال
        /// </summary>
        decimal RewardCost { get;  }

        /// <summary>
        /// Fridays and holidays are read-only counts that are taken out when working days are
        /// derived.
        /// </summary>
        int FridaysCount { get;  }

        int HolidaysCount { get;  }

        int WorkingDays { get;  }

        /// <summary>
        /// A double, so half days such as 0.5 are allowed.
        /// </summary>
        double LeaveDayCount { get; set; }

        /// <summary>
        /// هزینه کل قرارداد
        /// </summary>
        decimal TotalContractCost { get;  }

        /// <summary>
        /// ارزش هر روز کاری
        /// </summary>
        decimal ValuePerWorkDay { get;  }

        /// <summary>
        /// تعداد ساعت کاری در روز
        /// </summary>
        double WorkHoursPerDay { get; set; }

        /// <summary>
        /// ارزش هر ساعت کاری
        /// </summary>
        decimal ValuePerHour { get;  }

        /// <summary>
        /// هزینه غیبت
        /// </summary>
        decimal AbsentDayCost { get;  }

        /// <summary>
        /// هزینه مرخصی
        /// </summary>
        decimal LeaveDayCost { get;  }

        /// <summary>
        /// هزینه کم کاری با ضریب 50 درصد
        /// </summary>
        decimal LowTimeCost1 { get;  }

        /// <summary>
        /// هزینه کم کاری با ضریب 75 درصد
        /// </summary>
        decimal LowTimeCost2 { get;  }

        /// <summary>
        /// هزینه کم کاری با ضریب 100 درصد
        /// </summary>
        decimal LowTimeCost3 { get;  }

        /// <summary>
        /// هزینه اضافه کاری با ضریب 40 درصد
        /// </summary>
        decimal OvertimeCost1 { get;  }

        /// <summary>
        /// هزینه اضافه کاری با ضریب 75 درصد
        /// </summary>
        decimal OvertimeCost2 { get;  }

        /// <summary>
        /// هزینه اضافه کاری با ضریب 100 درصد
        /// </summary>
        decimal OvertimeCost3 { get;  }

        /// <summary>
        /// هزینه عوارضی بیمه
        /// </summary>
        decimal TotalInsuranceCost { get;  }

        /// <summary>
        /// هزینه ماموریت روزانه
        /// </summary>
        decimal MissionDailyCost { get;  }

        /// <summary>
        /// هزینه شب کاری
        /// </summary>
        decimal NightWorkCost { get;  }

        /// <summary>
        /// هزینه شیفت اول
        /// </summary>
        decimal ShiftWork1Cost { get;  }

        /// <summary>
        /// هزینه شیفت دوم
        /// </summary>
        decimal ShiftWork2Cost { get;  }

        /// <summary>
        /// هزینه شیفت سوم
        /// </summary>
        decimal ShiftWork3Cost { get;  }

        /// <summary>
        /// هزینه جمعه کاری
        /// </summary>
        decimal FridayWorkCost { get;  }

        /// <summary>
        /// هزینه مناسبتی کاری
        /// </summary>
        decimal HolidayWorkCost { get;  }
    }

}
