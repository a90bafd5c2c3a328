using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// Marks a method whose calls are traced as one span named after the method, the declarative
    /// form of "using var monitor = new JaegerMonitor();". A marker only: no weaver runs in this
    /// build, so the methods that carry it open their JaegerMonitor themselves where they need one.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property, Inherited = false)]
    public sealed class JaegerAspectAttribute : Attribute
    {
    }
}
