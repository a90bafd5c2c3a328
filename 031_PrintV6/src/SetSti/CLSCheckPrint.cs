using System;
using System.IO;
using PacketParser.Entities;

namespace PrintV6.SetSti
{
    /// <summary>
    /// The cheque leaf's layout (StiType.CHECKPRINT) that the cheque printer prints on: written to the report folder
    /// from the resources when missing, so a layout edited there is kept, and loaded from that file.
    /// </summary>
    public class ClsCheckPrint
    {
        public static StiReport GetSti(StiReport sti)
        {
            try
            {
                var filePath = ReportPath.Create() + @"\CheckPrint.mrt";
                if (!File.Exists(filePath))
                {
                    File.WriteAllBytes(filePath, Properties.Resources.CheckPrint);
                }

                sti.Load(filePath);
                return sti;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "", "CheckPrint");
                return null;
            }
        }
    }
}
