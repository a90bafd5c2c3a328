using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs.WebApi;
using System;
using System.Threading.Tasks;

namespace PacketParser.DepartmentApiModel
{
    /// <summary>
    /// Uploads a file of the department to the web service's file store (the site's pictures: a link's icon, the
    /// pictures in a page's text). The answer's Data is the address the site serves the stored file from.
    /// </summary>
    public class FileCLient
    {
        public static async Task<ReturnedSaveFuncInfoWithValue<WebResponse<string>>> CreateAsync(short depId,
            WebApiBaseEventArgs<FileManagement_Parts> model, string fileName, byte[] content, string localFullPath,
            bool overwrite)
        {
            using var monitor = new JaegerMonitor(nameof(CreateAsync));
            try
            {
                var file = new WebFileInfo
                {
                    DepId = depId,
                    Part = model.Key,
                    FileName = fileName,
                    FileContent = content,
                    FileLen = content?.Length ?? 0,
                    LocalFullPath = localFullPath,
                    Modified = DateTime.Now
                };
                var args = new WebApiBaseEventArgs<WebFileInfo>(file, model.UserName, model.PassWord, model.ENSource,
                    model.AndroidIme);
                return await HttpHelpers.PostToApi<string, WebApiBaseEventArgs<WebFileInfo>>(args,
                    HttpHelpers.ApiUrl + "Department/File/Create?overwrite=" + overwrite.ToString().ToLowerInvariant());
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                var result = new ReturnedSaveFuncInfoWithValue<WebResponse<string>>();
                result.AddReturnedValue(ex, nameof(CreateAsync));
                return result;
            }
        }
    }
}
