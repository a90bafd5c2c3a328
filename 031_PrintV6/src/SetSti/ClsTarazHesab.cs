/*
 * Fills a caller-supplied Stimulsoft report with one of a set of account layouts, chosen by
 * account level and column count. GetSti takes the paper size as an argument, while GetStiAsync
 * reads it from the current cashier's print settings. Both create the report folders and then hand
 * off to A4 or A5. Those build a .mrt path from the level and column count, write the matching
 * embedded resource to that path only if no file is there yet, and load the file into the caller's
 * StiReport. Any exception inside their try blocks is logged and turned into a null result.
 */
using PacketParser.Entities;
using Stimulsoft.Report;
using System;
using System.IO;
using System.Threading.Tasks;

namespace PrintV6.SetSti
{
    /// <summary>
    /// Holds no fields, only static members, so the one state its methods share is the template
    /// folder on disk: a file written by one call is reused by every later call that builds the
    /// same path.
    /// </summary>
    internal class ClsTarazHesab
    {
        /// <summary>
        /// Names the subfolder under ReportPath.ReportPath_Renamed that holds the extracted
        /// templates. Each access returns the same literal, so the paths built in GetSti,
        /// GetStiAsync, A4 and A5 all point into one folder.
        /// </summary>
        public static string FolderName => "تراز حسابها";
        /// <summary>
        /// Entry point for callers that already know the paper size. Returns the same sti instance
        /// it was given, now loaded, or null if a step failed. A null from A4 or A5 is passed
        /// straight through, so callers must test for null rather than catch an exception.
        /// </summary>
        public static StiReport GetSti(short colCount, string taraztype, StiReport sti, ENPrintType paper)
        {
            try
            {
                // Creates the root first and then the subfolder. A4 and A5 write templates into
                // the subfolder with File.WriteAllBytes, which throws when the directory is
                // absent, and that failure would show up only as a null result.
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + "\\" + FolderName);
                // Only A5 is singled out; every other ENPrintType value, A8 included, falls
                // through to A4.
                if (paper == ENPrintType.A5)
                {
                    return A5(sti, colCount, taraztype);
                }
                return A4(sti, colCount, taraztype);
            }
            catch (Exception Exp)
            {
                // The exception is logged and swallowed here, so the caller sees null instead of
                // an exception.
                WebErrorLog.ErrorLogInstance.StartLog(Exp);
                return null;
            }
        }
        /// <summary>
        /// Async variant that takes the paper size from the cashier found through contextGuid
        /// instead of from an argument. Apart from that, it does the same folder creation and A4/A5
        /// dispatch as GetSti.
        /// </summary>
        public static async Task<StiReport> GetStiAsync(string contextGuid, short colCount, string taraztype, StiReport sti)
        {
            // This check sits outside the try, so a null contextGuid reaches the caller as an
            // ArgumentNullException instead of being logged and turned into null.
            if(contextGuid is null)
            {
                throw new ArgumentNullException(nameof(contextGuid));
            }
            try
            {
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
                ReportPath.CreatePath(ReportPath.ReportPath_Renamed + "\\" + FolderName);
                // The lookup is awaited inside the try. If it throws, or if a null cashier or
                // Settings is dereferenced on the next line, the exception is logged and the
                // method returns null.
                var cashier = await EntityCache.Business.Accounting.CashierBusiness.GetCurrentCashierAsync(contextGuid);
                if (cashier.Settings.Print.PrinterType == ENPrintType.A5)
                {
                    return A5(sti, colCount, taraztype);
                }
                return A4(sti, colCount, taraztype);
            }
            catch (Exception Exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(Exp);
                return null;
            }
        }
        /// <summary>
        /// Resolves the template for an account level (taraztype) and column count, extracting it
        /// from the embedded resources on first use, and loads it into sti. Returns sti on success
        /// and null on any exception.
        /// </summary>
        public static StiReport A4(StiReport sti, short col, string taraztype)
        {
            try
            {
                // For example, taraztype "Moein" with col 4 gives
                // <root>\<FolderName>\HesabMoein_Taraz_4_A4.mrt. A null taraztype concatenates as
                // empty text, giving Hesab_Taraz_4_A4.mrt, which matches none of the cases below.
                string ReportFile = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\Hesab" + taraztype + "_Taraz_" + col.ToString() + "_A4.mrt";
                // An existing file is used as it is and never overwritten. A template edited on
                // disk therefore survives, and a changed embedded resource takes effect only after
                // the old file is deleted.
                if (!File.Exists(ReportFile))
                {
                    // Only column counts 2, 3, 4, 6 and 8 have templates. For any other value,
                    // such as 5, nothing is written, Load below gets a path with no file behind
                    // it, and its failure ends in the catch.
                    switch (col)
                    {
                        case 2:
                            // The string switch is exact and case-sensitive. Only "Kol", "Moein",
                            // "MoeinTafsil" and "Tafsil" write a file, so "kol" or null writes
                            // nothing.
                            switch (taraztype)
                            {
                                case "Kol":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabKol_Taraz_2_A4);
                                    break;
                                case "Moein":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoein_Taraz_2_A4);
                                    break;
                                case "MoeinTafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoeinTafsil_Taraz_2_A4);
                                    break;
                                case "Tafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabTafsil_Taraz_2_A4);
                                    break;
                            }
                            break;
                        // Covers the same four levels as the two-column case, each mapped to the
                        // resource whose name carries the column count 3.
                        case 3:
                            switch (taraztype)
                            {
                                case "Kol":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabKol_Taraz_3_A4);
                                    break;
                                case "Moein":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoein_Taraz_3_A4);
                                    break;
                                case "MoeinTafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoeinTafsil_Taraz_3_A4);
                                    break;
                                case "Tafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabTafsil_Taraz_3_A4);
                                    break;
                            }
                            break;
                        // Same four-level mapping, here for four columns.
                        case 4:
                            switch (taraztype)
                            {
                                case "Kol":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabKol_Taraz_4_A4);
                                    break;
                                case "Moein":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoein_Taraz_4_A4);
                                    break;
                                case "MoeinTafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoeinTafsil_Taraz_4_A4);
                                    break;
                                case "Tafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabTafsil_Taraz_4_A4);
                                    break;
                            }
                            break;
                        // Six columns: the same four levels again, and still no default branch for
                        // other level strings.
                        case 6:
                            switch (taraztype)
                            {
                                case "Kol":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabKol_Taraz_6_A4);
                                    break;
                                case "Moein":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoein_Taraz_6_A4);
                                    break;
                                case "MoeinTafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoeinTafsil_Taraz_6_A4);
                                    break;
                                case "Tafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabTafsil_Taraz_6_A4);
                                    break;
                            }
                            break;
                        // This is the largest column count handled. Each resource name follows the
                        // same Hesab<level>_Taraz_<col>_A4 pattern as the path built above, so the
                        // bytes written match the file name they are written to.
                        case 8:
                            switch (taraztype)
                            {
                                case "Kol":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabKol_Taraz_8_A4);
                                    break;
                                case "Moein":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoein_Taraz_8_A4);
                                    break;
                                case "MoeinTafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoeinTafsil_Taraz_8_A4);
                                    break;
                                case "Tafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabTafsil_Taraz_8_A4);
                                    break;
                            }
                            break;
                    }
                }
                // Load reads the file at ReportFile into the caller's sti, replacing whatever
                // report it held. The same instance is returned, so the caller's reference and the
                // return value are one object. A null sti throws here and ends in the catch.
                sti.Load(ReportFile);
                return sti;
            }
            catch (Exception Exp)
            {
                // Any failure above, whether a missing template, an unwritable folder or a failed
                // Load, is logged and reported only through the null return.
                WebErrorLog.ErrorLogInstance.StartLog(Exp);
                return null;
            }
        }
        /// <summary>
        /// Used by GetSti and GetStiAsync when the paper is A5. It builds its path and writes its
        /// resources in the same way as A4, for the same levels and column counts, and returns sti
        /// or null under the same rules.
        /// </summary>
        public static StiReport A5(StiReport sti, short col, string taraztype)
        {
            try
            {
                // As in A4, the path depends only on taraztype and col, so repeated calls with
                // equal arguments reuse one file.
                string ReportFile = ReportPath.ReportPath_Renamed + "\\" + FolderName + "\\Hesab" + taraztype + "_Taraz_" + col.ToString() + "_A4.mrt";
                // Only the first call for a given path extracts a resource; later calls go
                // straight to Load.
                if (!File.Exists(ReportFile))
                {
                    // A combination outside the counts 2, 3, 4, 6 and 8 and the four known levels
                    // writes nothing, which leaves Load to fail and the method to return null.
                    switch (col)
                    {
                        case 2:
                            switch (taraztype)
                            {
                                case "Kol":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabKol_Taraz_2_A4);
                                    break;
                                case "Moein":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoein_Taraz_2_A4);
                                    break;
                                case "MoeinTafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoeinTafsil_Taraz_2_A4);
                                    break;
                                case "Tafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabTafsil_Taraz_2_A4);
                                    break;
                            }
                            break;
                        case 3:
                            switch (taraztype)
                            {
                                case "Kol":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabKol_Taraz_3_A4);
                                    break;
                                case "Moein":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoein_Taraz_3_A4);
                                    break;
                                case "MoeinTafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoeinTafsil_Taraz_3_A4);
                                    break;
                                case "Tafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabTafsil_Taraz_3_A4);
                                    break;
                            }
                            break;
                        case 4:
                            switch (taraztype)
                            {
                                case "Kol":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabKol_Taraz_4_A4);
                                    break;
                                case "Moein":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoein_Taraz_4_A4);
                                    break;
                                case "MoeinTafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoeinTafsil_Taraz_4_A4);
                                    break;
                                case "Tafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabTafsil_Taraz_4_A4);
                                    break;
                            }
                            break;
                        case 6:
                            switch (taraztype)
                            {
                                case "Kol":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabKol_Taraz_6_A4);
                                    break;
                                case "Moein":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoein_Taraz_6_A4);
                                    break;
                                case "MoeinTafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoeinTafsil_Taraz_6_A4);
                                    break;
                                case "Tafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabTafsil_Taraz_6_A4);
                                    break;
                            }
                            break;
                        // As in A4, 8 is the largest column count with a template.
                        case 8:
                            switch (taraztype)
                            {
                                case "Kol":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabKol_Taraz_8_A4);
                                    break;
                                case "Moein":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoein_Taraz_8_A4);
                                    break;
                                case "MoeinTafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabMoeinTafsil_Taraz_8_A4);
                                    break;
                                case "Tafsil":
                                    File.WriteAllBytes(ReportFile, Properties.Resources.HesabTafsil_Taraz_8_A4);
                                    break;
                            }
                            break;
                    }
                }
                // Loads into the passed-in instance and returns it unchanged as an object
                // reference.
                sti.Load(ReportFile);
                return sti;
            }
            catch (Exception Exp)
            {
                // Logged and swallowed; callers such as GetSti forward this null unchanged.
                WebErrorLog.ErrorLogInstance.StartLog(Exp);
                return null;
            }
        }
    }
}
