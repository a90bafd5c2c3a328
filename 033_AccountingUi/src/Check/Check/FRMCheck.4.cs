namespace AccountingUi.Check.Check;

partial class FRMCheck
{
}
