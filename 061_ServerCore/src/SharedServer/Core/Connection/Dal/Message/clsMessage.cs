/*
 * Saves a message for a department, first uploading any attached files and turning their returned
 * URLs into the message's details, then inserting the message through the data layer. Failures are
 * logged and recorded in the returned result rather than thrown to the caller.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Message;
using Server.Core.Assistance;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SharedServer.Core.Connection.Dal.Message
{
    public class clsMessage
    {
        /// <summary>
        /// Returns a new object on every read, not a shared one.
        /// </summary>
        public static clsMessage Instance => new clsMessage();

        public async Task<ReturnedSaveFuncInfo> SaveAsync(short depId, WebMessage message)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (message?.FilesForUpload?.Any() ?? false)
                {
                    var urlList = await UploadFilesAsync(depId, message?.FilesForUpload);
                    if (urlList != null && urlList.Any())
                    {
                        // Replaces any details already on the message; two uploaded files, for
                        // example, leave exactly two URL details.
                        message.MessageDetails = new List<WebMessageDetail>();
                        urlList.ForEach(url => message.MessageDetails.Add(WebMessageDetail.Factory(url, enWebMesssageDetailType.Url)));
                    }
                }
                var insertRet = await Initializer.Dal.Message.InsertAsync(message, depId);
                await ret.AddReturnedValueAsync(insertRet);
            }
            catch (System.Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        private async Task<List<string>> UploadFilesAsync(short depId, IEnumerable<WebFileInfo> files)
        {
            try
            {
                var urlList = new List<string>();
                // Files are uploaded one after another; the first failure is logged and rethrown,
                // so SaveAsync skips the insert.
                foreach (var item in files)
                    urlList.Add(await Initializer.Dal.FileInfo.SavePhysicalFileForNewClientsAsync(depId, item));

                return urlList;
            }
            catch (System.Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
