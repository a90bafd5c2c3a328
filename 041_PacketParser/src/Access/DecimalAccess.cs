/*
 * Holds a single switch for the currency list, initialized to true and marked DefaultValue(true).
 */
namespace PacketParser.Access
{
    public class DecimalAccess
    {
        #region Decimal

        [System.ComponentModel.DefaultValue(true)]
        [PersianNameAttribute.PersianName("لیست ارزها")]
        public bool DecimalList { get; set; } = true;

        #endregion
    }
}
