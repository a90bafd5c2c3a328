// Stand-in for Serilog.Enrichers.GlobalLogContext (not served): Enrich.FromGlobalLogContext adds
// the properties pushed to the process-wide log context. No part pushes any, so it adds none.
using System;
using Serilog.Configuration;
using Serilog.Core;

namespace Serilog
{
    public static class GlobalLogContextLoggerConfigurationExtensions
    {
        public static LoggerConfiguration FromGlobalLogContext(this LoggerEnrichmentConfiguration enrich)
        {
            if (enrich == null) throw new ArgumentNullException(nameof(enrich));
            return enrich.With(Array.Empty<ILogEventEnricher>());
        }
    }
}
