/*
 * Makes sure a Stimulsoft report template for a chosen attendance report and paper size exists on
 * disk, then loads it into a report object supplied by the caller. The template path is built from
 * ReportPath.ReportPath_Renamed, the fixed FolderName subfolder and the file name that the show
 * type gives through GetAttReportFileName. When A5 paper is asked for, that name is switched to an
 * A5 name. A missing file is first written from the embedded resource that matches both the paper
 * and the show type, and a file already present is loaded as it is, so a template edited on disk
 * stays in use.
 */
using System;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using Stimulsoft.Report;

namespace TimeAttendancePrint.SetSTI
{
    public class ClsGeneral
    {
        #region Property

        /// <summary>
        /// Fixed subfolder name under the report root; every template this class writes or loads
        /// lives in it.
        /// </summary>
        public string FolderName { get { return "حضور-غیاب و حقوق-دستمزد"; } }
        /// <summary>
        /// Show type of the most recent GetSti call; it is overwritten at the start of each call
        /// and read only while the path is built.
        /// </summary>
        private EnumPrintShow _printShowType;

        #endregion Property

        #region GetSti

        /// <summary>
        /// Returns the same sti instance it was given, after Load has replaced its contents with
        /// the template at the computed path; paper picks the A4 or A5 variant and printShowType
        /// picks the report.
        /// </summary>
        public StiReport GetSti(StiReport sti, Print.EnPrinterType paper, EnumPrintShow printShowType)
        {
            _printShowType = printShowType;
            // The root is passed to CreatePath before its subfolder, and both are passed before
            // any template is written there.
            ReportPath.CreatePath(ReportPath.ReportPath_Renamed);
            ReportPath.CreatePath(ReportPath.ReportPath_Renamed + @"\" + FolderName);
            // Default path, used for A4 and for any paper other than A5: root\FolderName\ followed
            // by the report file name and .mrt.
            string path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\" + _printShowType.GetAttReportFileName() + ".mrt";


            if (paper == Print.EnPrinterType.AllA5Printers)
            {
                // TrimEnd removes every trailing '4' before 5.mrt is appended, so a name such as
                // Fish_A4 becomes Fish_A5.mrt, Fish_A44 would also become Fish_A5.mrt, and a name
                // with no trailing 4, such as Fish, gives Fish5.mrt.
                path = ReportPath.ReportPath_Renamed + @"\" + FolderName + @"\" + _printShowType.GetAttReportFileName().TrimEnd('4') + "5.mrt";
            }

            // Only a missing file is written; an existing template is never replaced here, so
            // updated embedded resources reach disk only after the old file is removed.
            if (!System.IO.File.Exists(path))
            {
                // The outer switch picks the resource set by paper; only AllA4Printers and
                // AllA5Printers write anything, and within each of them only the listed show types
                // have a resource.
                switch (paper)
                {
                    // Each A4 case writes the resource whose name ends in _A4 for that show type;
                    // some resource names differ from the enum member, e.g. Jame maps to
                    // TaradodJame_A4 and TaradodComplate to TaradodKolPerson_A4.
                    case Print.EnPrinterType.AllA4Printers:
                        switch (printShowType)
                        {
                            case EnumPrintShow.Taradodkamel:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.Taradodkamel_A4);
                                break;
                            case EnumPrintShow.Personel:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.Personel_A4);
                                break;
                            case EnumPrintShow.Listfish:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.listFish_A4);
                                break;
                            case EnumPrintShow.Listasnad:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.Listasnad_A4);
                                break;
                            case EnumPrintShow.Sanad:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.Sanad_A4);
                                break;
                            case EnumPrintShow.Fish:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.Fish_A4);
                                break;
                            case EnumPrintShow.Holiday:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.Holiday_A4);
                                break;
                            case EnumPrintShow.Jame:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.TaradodJame_A4);
                                break;
                            case EnumPrintShow.ListGharardad:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.ListGharardad_A4);
                                break;
                            case EnumPrintShow.Gharardad:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.Gharadad_A4);
                                break;
                            case EnumPrintShow.TaradodComplate:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.TaradodKolPerson_A4);
                                break;
                            case EnumPrintShow.Daily:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.MorakhasiDaily_A4);
                                break;
                            case EnumPrintShow.All:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.AllTaradod_A4);
                                break;
                            case EnumPrintShow.InsuranceList:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.InsuranceList_A4);
                                break;
                            case EnumPrintShow.Vacations:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.Vacations_A4);
                                break;
                            case EnumPrintShow.AgreDedDet:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.AgreDedDet_A4);
                                break;
                            case EnumPrintShow.VacationsTajmi:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.VacationsTajmi_A4);
                                break;
                        }
                        break;
                    // A5 mirrors the A4 table case for case with the _A5 resources, matching the
                    // 5.mrt path built above, so a show type added to one table needs the same
                    // entry in the other.
                    case Print.EnPrinterType.AllA5Printers:
                        switch (printShowType)
                        {
                            case EnumPrintShow.Taradodkamel:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.Taradodkamel_A5);
                                break;
                            case EnumPrintShow.Personel:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.Personel_A5);
                                break;
                            case EnumPrintShow.Listfish:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.listFish_A5);
                                break;
                            case EnumPrintShow.Listasnad:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.Listasnad_A5);
                                break;
                            case EnumPrintShow.Sanad:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.Sanad_A5);
                                break;
                            case EnumPrintShow.Fish:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.Fish_A5);
                                break;
                            case EnumPrintShow.Holiday:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.Holiday_A5);
                                break;
                            case EnumPrintShow.Jame:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.TaradodJame_A5);
                                break;
                            case EnumPrintShow.ListGharardad:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.ListGharardad_A5);
                                break;
                            case EnumPrintShow.Gharardad:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.Gharadad_A5);
                                break;
                            case EnumPrintShow.TaradodComplate:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.TaradodKolPerson_A5);
                                break;
                            case EnumPrintShow.Daily:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.MorakhasiDaily_A5);
                                break;
                            case EnumPrintShow.All:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.AllTaradod_A5);
                                break;
                            case EnumPrintShow.InsuranceList:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.InsuranceList_A5);
                                break;
                            case EnumPrintShow.Vacations:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.Vacations_A5);
                                break;
                            case EnumPrintShow.AgreDedDet:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.AgreDedDet_A5);
                                break;
                            case EnumPrintShow.VacationsTajmi:
                                System.IO.File.WriteAllBytes(path, Properties.Resources.VacationsTajmi_A5);
                                break;
                        }
                        break;
                }
            }

            // Load reads whatever is at path, either the file just written or one already there;
            // the report object passed in is returned rather than a new one.
            sti.Load(path);
            return sti;
        }

        #endregion GetSti
    }
}
