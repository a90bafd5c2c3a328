using System;

namespace PacketParser.Entities
{
    /// <summary>
    /// One row of an account turnover (GardeshHesab packets).
    /// </summary>
    [Serializable]
    public class WebGardeshHesab : Serializable<WebGardeshHesab>
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }

        public string GetPacketActionName(short action)
        {
            try
            {
                return ((GardeshHesabActions)action).GetDisplay();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                return ((GardeshHesabActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }
    }
}
