/*
 * Reads one comma-separated local setting for a context and keeps its first eight parts as Tec1 to
 * Tec8, in order. The two-argument constructor stores the context and then calls LoadData at once.
 * The one-argument constructor only stores the context, so every Tec value stays null.
 */
using System;
using PacketParser;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities;

namespace AccountingDal.Prd
{
    public class CLSGroupTechnicalNames : IHasContext
    {
        #region Properties
        public int ID { get; set; }
        public string Tec1 { get; set; }
        public string Tec2 { get; set; }
        public string Tec3 { get; set; }
        public string Tec4 { get; set; }
        public string Tec5 { get; set; }
        public string Tec6 { get; set; }
        public string Tec7 { get; set; }
        public string Tec8 { get; set; }
        #endregion

        public CLSGroupTechnicalNames(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }
        public CLSGroupTechnicalNames(string contextGuid, string SettingName)
        {
            using var monitor=new JaegerMonitor();
            this.ContextGuid = contextGuid;
            try
            {
                LoadData(SettingName);
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            finally
            {
            }
        }
        private void LoadData(string settingName)
        {
            using var monitor=new JaegerMonitor();
            try
            {
                string getSetting = EntityCache.Business.LocalSettingBusiness.Get(ContextGuid, settingName);
                // An empty setting leaves all eight values null. Parts are read by index, so a
                // setting with fewer than eight parts, such as "a,b,c", fills Tec1 to Tec3 and
                // then throws at s[3]. The catch logs that exception, and Tec4 to Tec8 stay null.
                // Any parts after the eighth are ignored.
                if (getSetting != "")
                {
                    string[] s = getSetting.Split(',');
                    Tec1 = s[0];
                    Tec2 = s[1];
                    Tec3 = s[2];
                    Tec4 = s[3];
                    Tec5 = s[4];
                    Tec6 = s[5];
                    Tec7 = s[6];
                    Tec8 = s[7];
                }
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
            finally
            {
            }
        }

        public string ContextGuid { get; set; }
    }
}
