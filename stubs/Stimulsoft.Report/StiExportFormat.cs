// Stand-in for the Stimulsoft report engine: export formats that the callers name. The stand-in
// writes the same plain text listing for each of them.
namespace Stimulsoft.Report
{
    public enum StiExportFormat
    {
        Pdf,
        Html,
        Word2007,
        Excel,
        Excel2007,
        Csv,
        Image,
        ImageJpeg,
        ImagePng,
    }
}
