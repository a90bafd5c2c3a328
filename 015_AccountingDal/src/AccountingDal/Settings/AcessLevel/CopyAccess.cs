// ReSharper disable once IdentifierTypo
namespace AccountingDal.Settings.AcessLevel
{
    public partial class CopyAccess
    {
    }
}
