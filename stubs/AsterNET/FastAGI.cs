// Stand-in for AsterNET's FastAGI server (AsterNET is not served). A FastAGI server runs the IVR
// scripts the PBX hands it; that engine is not rebuilt: Start reports that it is not available.
using System;
using System.Collections.Generic;

namespace AsterNET.NetStandard.FastAGI
{
    public class AsteriskFastAGI
    {
        public MappingStrategies.GeneralMappingStrategy MappingStrategy { get; set; }

        public void Start()
        {
            throw new NotSupportedException("No FastAGI server is available in the AsterNET stand-in.");
        }
    }
}

namespace AsterNET.NetStandard.FastAGI.MappingStrategies
{
    public class ScriptMapping
    {
        public string ScriptName { get; set; }
        public string ScriptClass { get; set; }
    }

    public class GeneralMappingStrategy
    {
        public GeneralMappingStrategy(List<ScriptMapping> resources)
        {
            Resources = resources;
        }

        public List<ScriptMapping> Resources { get; }
    }
}
