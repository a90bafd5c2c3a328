/*
 * Checks a phone number and message on construction and records only whether they are acceptable
 * and which prefix group the number falls in.
 */
using PayamakDAL.Business;
using PayamakDAL.DAL;
using PacketParser;
using PacketParser.Entities;
using System;

namespace PayamakDAL.Business
{
    /// <summary>
    /// بازگشت اطلاعات اعتبار سنجی شماره تلفن
    /// </summary>
    public class SentSTatuse
    {
        public SentSTatuse(string Num, string Msg)
        {
            try
            {
                // The normalized number stays in this parameter; only Isvalid and Type are kept.
                Num = Text.RemoveNoNumbers(Num);//ushort
                // Every valid branch also requires a message under 500 characters; the
                // non-short-circuit & still reads Msg.Length, so a null Msg throws, is logged and
                // leaves Isvalid false.
                if (Num.Length == 10 & Msg.Length < 500)
                {
                    Isvalid = true;
                    Num = "0" + Num;
                }
                else
                if (Num.Length == 11 & Msg.Length < 500)
                {
                    Isvalid = true;
                }
                else
                if (Num.Length == 12 & Msg.Length < 500)
                {
                    Isvalid = true;
                    // Twelve digits such as "989351234567" become "0" + "9351234567" =
                    // "09351234567".
                    Num = "0" + Num.Substring(2, 10);
                }
                else
                {
                    // On a bad length Type is never set and keeps its default of 0.
                    Isvalid = false;
                    Num = "";
                }
                // Prefix "093" gives Type 1 and "091" gives Type 2; any other prefix clears
                // Isvalid, e.g. "0921234567 8" style numbers starting "092" fail.
                if (Isvalid)
                {
                    if (Num.Substring(0, 3) == "093")
                    {
                        Type = 1;
                    }
                    else
                    if (Num.Substring(0, 3) == "091")
                    {
                        Type = 2;
                    }
                    else
                    {
                        Isvalid = false;
                        Type = 0;
                    }
                }
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); }
        }

        public bool Isvalid { get; set; }
        public short Type { get; set; }
    }
}
