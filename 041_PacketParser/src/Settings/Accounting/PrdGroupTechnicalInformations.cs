/*
 * Holds eight technical-info titles for a product group, plus a site visibility state for each,
 * and builds an instance from JSON text through FromString. When the JSON parse yields an object,
 * that object is returned as parsed. Otherwise a fresh instance is built with its titles copied
 * from the global product settings. Errors are logged and then rethrown, so callers still see the
 * failure.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.Settings.Accounting
{
    public class PrdGroupTechnicalInformations : Serializable<PrdGroupTechnicalInformations>
    {
        /// <summary>
        /// Runs inside a JaegerMonitor using block, so the monitor is disposed on every exit path,
        /// including the rethrow. When systemSettings is null, every ?. chain gives null, so the
        /// fallback titles become null rather than the "" their initializers would give. When
        /// systemSettings is given, its Products must not be null, because the ?. guards only
        /// systemSettings.
        /// </summary>
        public static PrdGroupTechnicalInformations FromString(string data, AccGlobalSettings systemSettings = null)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    PrdGroupTechnicalInformations x = Json.FromJson<PrdGroupTechnicalInformations>(data);
                    // A parsed object is returned as is: systemSettings is not consulted, even for
                    // titles that came back empty.
                    if (x != null)
                        return x;

                    x = new PrdGroupTechnicalInformations() {
                        TechnicalInfo1Title = systemSettings?.Products.TechnicalInfo1Name,
                        TechnicalInfo2Title = systemSettings?.Products.TechnicalInfo2Name,
                        TechnicalInfo3Title = systemSettings?.Products.TechnicalInfo3Name,
                        TechnicalInfo4Title = systemSettings?.Products.TechnicalInfo4Name,
                        TechnicalInfo5Title = systemSettings?.Products.TechnicalInfo5Name,
                        TechnicalInfo6Title = systemSettings?.Products.TechnicalInfo6Name,
                        TechnicalInfo7Title = systemSettings?.Products.TechnicalInfo7Name,
                        TechnicalInfo8Title = systemSettings?.Products.TechnicalInfo8Name,
                    };

                    return x;
                }
                catch (Exception ex)
                {
                    // throw; rethrows the same exception with its original stack trace after
                    // logging.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }


        /// <summary>
        /// The empty-string initializers apply to instances created with new that do not assign a
        /// title.
        /// </summary>
        public string TechnicalInfo1Title { get; set; } = "";
        public string TechnicalInfo2Title { get; set; } = "";
        public string TechnicalInfo3Title { get; set; } = "";
        public string TechnicalInfo4Title { get; set; } = "";
        public string TechnicalInfo5Title { get; set; } = "";
        public string TechnicalInfo6Title { get; set; } = "";
        public string TechnicalInfo7Title { get; set; } = "";
        public string TechnicalInfo8Title { get; set; } = "";
        // Whether each field is shown on the online shop (the group window's technical page sets them).
        public EnTechnicalInfoShowState ShowTechnicalInfo1InSite { get; set; }
        public EnTechnicalInfoShowState ShowTechnicalInfo2InSite { get; set; }
        public EnTechnicalInfoShowState ShowTechnicalInfo3InSite { get; set; }
        public EnTechnicalInfoShowState ShowTechnicalInfo4InSite { get; set; }
        public EnTechnicalInfoShowState ShowTechnicalInfo5InSite { get; set; }
        public EnTechnicalInfoShowState ShowTechnicalInfo6InSite { get; set; }
        public EnTechnicalInfoShowState ShowTechnicalInfo7InSite { get; set; }
        public EnTechnicalInfoShowState ShowTechnicalInfo8InSite { get; set; }
    }
}
