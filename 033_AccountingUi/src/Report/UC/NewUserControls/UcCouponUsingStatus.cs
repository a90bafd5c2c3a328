using PacketParser.Entities;

namespace AccountingUi.Report.UC.NewUserControls
{
    /// <summary>
    /// The coupon filter's usage box: usable, used or all coupons.
    /// </summary>
    public class UcCouponUsingStatus : UcComboFilterNew
    {
        public UcCouponUsingStatus() : base("[وضعیت استفاده]")
            => SetItems(new[] { EnCouponUsageType.All, EnCouponUsageType.NotUsed, EnCouponUsageType.Used }, EnCouponUsageType.All);

        public EnCouponUsageType UsingStatus
        {
            get => (EnCouponUsageType?)SelectedValue ?? EnCouponUsageType.None;
            set => SelectedValue = value;
        }
    }
}
