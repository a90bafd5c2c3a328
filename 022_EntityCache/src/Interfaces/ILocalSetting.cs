/*
 * Declares a settable string key and value pair for one local setting.
 */
namespace EntityCache.Interfaces
{
    public interface ILocalSetting
    {
        string Key { get; set; }
        string Value { get; set; }
    }
}
