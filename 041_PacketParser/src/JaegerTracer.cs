/*
 * Holds the shared tracer, null until JaegerBuilder builds one.
 */
using OpenTracing;

namespace PacketParser
{
    public class JaegerTracer
    {
        public static ITracer? Global { get; set; }
    }
}
