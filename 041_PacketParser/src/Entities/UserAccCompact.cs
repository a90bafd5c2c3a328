/*
 * A reduced user account record: identity, names, password data as a string and a byte array, and
 * the user's list of cashiers.
 */
using System.Collections.Generic;

namespace PacketParser.Entities
{
    public class UserAccCompact
    {
        public System.Guid Guid { get; set; }

        public string UserName { get; set; }

        public string Name { get; set; }

        [System.Obsolete("This property is obsolete. Use HashedPass instead.")]
        public string HashedPass { get; set; }

        /// <summary>
        /// Byte-array counterpart of HashedPass, which is marked obsolete.
        /// </summary>
        public byte[] SafePassword { get; set; }

        public System.Collections.Generic.List<WebCashier> Cashiers { get; set; }

    }
}
