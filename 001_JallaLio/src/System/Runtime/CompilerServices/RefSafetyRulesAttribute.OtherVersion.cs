/*
 * Defines a module-level attribute that stores one integer in Version; it may appear only once per
 * module.
 */
using System;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed class RefSafetyRulesAttribute : Attribute
    {
        public readonly int Version;

        public RefSafetyRulesAttribute(Int32 arg)
        {
            Version = arg;
        }


    }
}
