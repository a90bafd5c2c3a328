/*
 * Mutable value holding a name, a short type code and a boxed value.
 */
namespace AccountingDal.Settings.ApllicationSettings.Company
{
    public struct StrCompany
    {
        public string Name;
        public short Type;
        public object Value;
    }
}
