namespace AccountingUi.Report.UC.NewUserControls
{
    /// <summary>
    /// The coupon filter's expiry box: expired or still valid coupons.
    /// </summary>
    public class UcCouponExpirationType : UcComboFilterNew
    {
        public UcCouponExpirationType() : base("[انقضا]")
            => SetItems(new[] { true, false }, q => q, q => q ? "منقضی شده" : "منقضی نشده", false);

        public bool? Expired
        {
            get => (bool?)SelectedValue;
            set => SelectedValue = value;
        }
    }
}
