/*
 * Builds progress data for one uploading file. It reads the file's total and already-sent part
 * counts through UploadFilePartBusiness and turns them into a percentage rounded up.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using EntityCache.Business;

namespace EntityCache.Uploader.Events
{
    public class FileSendProgressEventArgs
    {
        public Guid FileId { get; set; }

        public int TotalPacket { get; set; }
        public int SentCount { get; set; }
        [SuppressMessage("Style", "IDE1006:نام سبک گذاری ها", Justification = "<در حال بررسی>")]
        public bool SendSuccesss { get; set; }
        public int Percentage { get; set; }


        public FileSendProgressEventArgs() { }
        internal static async Task<FileSendProgressEventArgs> GetFileSendProgressEventArgsAsync(string contextGuid,
            Guid file, bool success)
        {
            using var trace = new PacketParser.Entities.JaegerMonitor(nameof(GetFileSendProgressEventArgsAsync));
            var ret = new FileSendProgressEventArgs();
            try
            {
                // An empty file Guid returns an object with every property left at its default, so
                // FileId stays empty and SendSuccesss stays false.
                if (file == Guid.Empty) return ret;
                ret.TotalPacket = await UploadFilePartBusiness.GetTotalPartCountAsync(contextGuid, file);
                ret.SentCount = await UploadFilePartBusiness.GetPartSentCountAsync(contextGuid, file);
                ret.FileId = file;
                ret.SendSuccesss = success;
                // When no parts are recorded, the ratio is skipped and 0 is reported. For example,
                // 3 sent of 7 total gives 42.857, which Math.Ceiling turns into 43.
                if (ret.TotalPacket > 0)
                    ret.Percentage = Convert.ToInt32(Math.Ceiling((((float)ret.SentCount / (float)ret.TotalPacket) * 100)));
                else
                    ret.Percentage = 0;
            }
            catch (Exception ex)
            {
                // Errors are only logged. The caller still gets the partly filled object, so
                // counts read before the failure are kept.
                Serilog.Log.Error(ex, "");
            }

            return ret;
        }
    }
}
