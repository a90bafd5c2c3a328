/*
 * Splits one chunk of serial text into its non-empty lines, cutting at CR, LF, '~', char 16 and
 * '/'; for example, "\r\nring\r\n\r\nok\r\n" gives ["ring", "ok"]. The list is created before
 * splitting, so a null input is logged and leaves CommandList empty rather than null.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace Tele
{
   internal class ATReciveDataSpliter
    {
       private List<string> _CommandList;
       public ATReciveDataSpliter(string ATRecivedCommand)
       {
           try
           {
              _CommandList = new List<string>() ;
               char[] p = new char[] { '\r', '\n', '~', (char)16, (char)16, '/' };
               string[] Tmparr = ATRecivedCommand.Split(p);
               if (Tmparr.Length == 0)
                   return;
               for (int i = 0; i < Tmparr.Length; i++)
               {
                   if (Tmparr[i] != "")
                       _CommandList.Add(Tmparr[i]);
               }
           }
           catch (Exception ex)
           {
               WebErrorLog.ErrorLogInstance.StartLog(ex, "", ".ctor");
           }
       }
       public List<string> CommandList
       {
           get { return _CommandList; }
       }
    }
}
