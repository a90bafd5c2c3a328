/*
 * Caches one repository per context guid in a static concurrent dictionary, so repeated calls with
 * the same guid get the cached instance.
 */
using PacketParser.DalInterfaces;
using PacketParser.Entities.Interfaces;

using System.Collections.Concurrent;

namespace PayamakDalCore
{
    public partial class clsRunScriptRepo : ISettingRepo, IHasContext
    {
        private static ConcurrentDictionary<string, ISettingRepo> _dic = new ConcurrentDictionary<string, ISettingRepo>();
        public string ContextGuid { get; private set; }
        private clsRunScriptRepo(string contextGuid) => ContextGuid = contextGuid;
        public static ISettingRepo GetInstance(string contextGuid)
        {
            // A null guid throws from the dictionary lookup.
            if (_dic.TryGetValue(contextGuid, out var o))
                return o;
            o = new clsRunScriptRepo(contextGuid);
            _dic.TryAdd(contextGuid, o);
            return o;
        }
    }
}
