/*
 * Per-user defaults whose Tolid settings are created eagerly, so the property starts non-null.
 */
namespace PacketParser.Access.DefaultSanadKardex
{
    public class UserDefaultSanadKardexSettings
    {
        public TolidSettings Tolid { get; set; } = new TolidSettings();
    }
}
