// Stand-in for the Stimulsoft report engine's licence holder (Stimulsoft.Base.StiLicense). The stand-in
// checks no licence: it keeps the key it is given and unlocks nothing.
namespace Stimulsoft.Base
{
    public static class StiLicense
    {
        /// <summary>The key last handed to LoadFromString, kept as given.</summary>
        public static string Key { get; private set; }

        public static void LoadFromString(string key)
        {
            Key = key;
        }
    }
}
