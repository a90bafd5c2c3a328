/*
 * Carries the outcome of an import: the file text, a ReturnedSaveFuncInfo result, and the
 * CountKol, CountCorrect and CountInCorrect integer counters.
 */
using PacketParser.BusinessLayer;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public class ImportTaradodResult
    {
        public string FileContent { get; set; } = "";
        public ReturnedSaveFuncInfo Result { get; set; } = new ReturnedSaveFuncInfo();

        public int CountKol { get; set; }

        public int CountCorrect { get; set; }

        public int CountInCorrect { get; set; }
    }
}
