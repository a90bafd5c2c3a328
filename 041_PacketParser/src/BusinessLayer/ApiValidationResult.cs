/*
 * Carries a validation outcome: a result type plus message lists grouped under string keys.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;

namespace PacketParser.BusinessLayer
{
    public class ApiValidationResult
    {
        public ReturnSaveFuncInfoType Type { get; set; }
        public Dictionary<string, List<string>> Results { get; set; }
    }
}
