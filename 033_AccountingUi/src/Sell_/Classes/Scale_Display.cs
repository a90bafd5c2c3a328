/*
 * Reads a scale value for one context. The async factory creates the instance, loads the scale
 * settings for that context and calls a reader chosen by the configured connection type; that
 * reader fills Weight and Price. Any failure during loading or reading is logged and the instance
 * is still returned, so callers always get an object, with Weight and Price left at zero.
 */
using EntityCache.Business;
using PacketParser.Entities.Interfaces;
using static PacketParser.Entities.WebErrorLog;
using PacketParser.Settings.Accounting;
using System;
using System.Threading.Tasks;

namespace AccountingUi.Sell_.Classes
{
    internal class Scale_Display : IHasContext
    {
        #region Constructor

        /// <summary>
        /// Private, so code outside the class gets instances only through FactoryAsync.
        /// </summary>
        private Scale_Display(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        public static async Task<Scale_Display> FactoryAsync(string contextGuid)
        {
            var ret = new Scale_Display(contextGuid);
            try
            {
                ScaleSettings appSettings = await LocalSettingBusiness.GetScaleSettingsAsync(contextGuid);
                // A connection type matching neither branch leaves Weight and Price at their
                // default of zero.
                if (appSettings.ScaleConnectionType == PacketParser.Entities.ConnectionType.Calmenia)
                    ret.ReadCalmeniaPortData();
                else if (appSettings.ScaleConnectionType == PacketParser.Entities.ConnectionType.Calbevan)
                    ret.ReadCalbevanPortData();
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }

            return ret;
        }

        private void ReadCalmeniaPortData()
        {
            try
            {
                Weight = 0;
                Price = 0;
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
        }


        private void ReadVistaPortData()
        {
        }

        private void ReadCalbevanPortData()
        {
        }

        #endregion Constructor

        #region VarDefinition

        public float Weight { get; set; }

        public decimal Price { get; set; }

        public string ContextGuid { get; set; }

        #endregion VarDefinition
    }
}
