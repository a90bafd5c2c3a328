/*
 * Names four cashier menu kinds, valued zero through three in order.
 */
namespace AccountingUi.Cashier;

public enum EnCashierMenuType
{
    BaseInfo,
    Time,
    Setting,
    SelectScale
}
