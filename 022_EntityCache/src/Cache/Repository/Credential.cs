/*
 * Holds a username and a password as a mutable value type with two public string fields.
 */
using System;

namespace EntityCache.Cache.Repository
{
    public struct Credential
    {
        public String Username;
        public String Password;
    }
}
