using System;
using System.Collections.Generic;
using System.Linq;
using EntityCache.Business.Accounting;

namespace JallaLio.Fendador
{
    /// <summary>
    /// The default rows of the English-to-Persian label table (Acc_L2F) that the report printers look
    /// names up in (ConvertFA). Each call builds new objects with new Guids for the given context.
    /// </summary>
    public class DefaultEn2FaObjs
    {
        /// <summary>
        /// The label pairs (English name, Persian label) the defaults hold. The tree does not hold the
        /// shipped pairs; until they come, the list is empty and ConvertFA returns the English names
        /// unchanged, as it does for any name the table lacks.
        /// </summary>
        private static readonly (string LName, string FName)[] Pairs = new (string, string)[0];

        public static List<En2FaBusiness> ListAllL2FDefault(string contextGuid)
        {
            return Pairs.Select(p => CreateObject(contextGuid, p.LName, p.FName)).ToList();
        }

        private static En2FaBusiness CreateObject(string contextGuid, string lName, string fName)
        {
            return new En2FaBusiness(contextGuid)
            {
                Guid = Guid.NewGuid(),
                LName = lName,
                FName = fName,
                Modified = DateTime.Now,
                Status = true
            };
        }
    }
}
