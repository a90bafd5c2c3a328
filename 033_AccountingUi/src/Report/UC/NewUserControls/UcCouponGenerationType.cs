namespace AccountingUi.Report.UC.NewUserControls
{
    /// <summary>
    /// The coupon filter's generation box: coupons made automatically or by hand.
    /// </summary>
    public class UcCouponGenerationType : UcComboFilterNew
    {
        public UcCouponGenerationType() : base("[نحوه ایجاد]")
            => SetItems(new[] { true, false }, q => q, q => q ? "خودکار" : "دستی", true);

        public bool? AutoGenerate
        {
            get => (bool?)SelectedValue;
            set => SelectedValue = value;
        }
    }
}
