namespace PacketParser.Entities
{
    /// <summary>
    /// One year's labour-law parameters as the main server reads them (050 ClsLaborLaw): the wages, the allowances,
    /// the insurance shares, the month's days, the overtime coefficient and the reward and severance formulas.
    /// </summary>
    public class WebLaborLawDet
    {
        public short Sal { get; set; }
        public decimal DailyWage { get; set; }
        public decimal Bon { get; set; }
        public decimal HaghMaskan { get; set; }
        public decimal HaghSpouse { get; set; }
        public float CoefficientInsuranceEmployer { get; set; }
        public float CoefficientInsuranceUnemployment { get; set; }
        public float CoefficientInsuranceInsured { get; set; }
        public short DaysOnMonth { get; set; }
        public decimal OvertimeCoefficient { get; set; }
        public string RewardFormul { get; set; }
        public string SevrancePayFormul { get; set; }
    }
}
