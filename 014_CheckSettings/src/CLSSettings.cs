/*
 * Stores the last row index as the LastIndex value in the registry.
 */
using System;

namespace CheckSettings
{
    public class CLSSettings
    {
        public static int LastRowIndex
        {
            get
            {
                try
                {
                    // An empty or non-numeric value makes Parse throw; that error is logged and 0
                    // returned.
                    return int.Parse(CLSRegistry.Read("LastIndex").ToString());
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex,"");
                    return 0;
                }
            }
            set
            {
                CLSRegistry.Write("LastIndex", value.ToString());
            }
        }

     }
}
