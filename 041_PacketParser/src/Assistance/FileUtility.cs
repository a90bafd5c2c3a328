/*
 * Prepares directories and waits until files can be read, reporting every outcome in a
 * ReturnedSaveFuncInfo instead of throwing, and separately splits 15-digit identifiers.
 * WaitForFileAsync polls IsFileReadyAsync. After a failed open, IsFileReadyAsync calls
 * FixeFileAccessAsync to clear the read-only bit and then retries itself, so one poll can take
 * close to a minute. Nested results are merged with AddReturnedValue.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Assistance
{
    public class FileUtility
    {
        public static FileUtility Instance { get; private set; } = new FileUtility();
        /// <summary>
        /// Creates missing ancestors first by recursing up to the first existing directory, and
        /// merges each level's result. With only C:\ present, C:\a\b recurses to C:\a and then to
        /// C:\, which exists and returns at once; C:\a is created next, then C:\a\b.
        /// </summary>
        public static ReturnedSaveFuncInfo CreateDirectory(string path,bool sendErrorToServer=true)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var dirInfo = new DirectoryInfo(path);
                if (dirInfo.Exists)
                    return ret;

                // Errors from ancestor levels are merged into ret but do not stop the attempt at
                // this level.
                if (!String.IsNullOrEmpty( dirInfo.Parent.FullName))
                    ret.AddReturnedValue(CreateDirectory(dirInfo.Parent.FullName, sendErrorToServer));



                if (!Directory.Exists(path))
                {

                    // Try to create the directory.
                    DirectoryInfo di = Directory.CreateDirectory(path);
                    if (!di.Exists)
                    {
                        ret.AddError(EnSystem.UnKnowenSystem, "Directory Not Create", nameof(CreateDirectory));
                        return ret;
                    }
                }
            }
            catch (Exception ex)
            {
                // sendErrorToServer only decides whether the exception is also logged; the
                // exception is merged into ret either way.
                if(sendErrorToServer)
                    WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// Clears only the read-only bit and keeps the other attributes. A missing file gives a
        /// warning, not an error. On an exception it retries after five seconds with tryCount
        /// decremented, so the default 10 allows 11 attempts and 50 seconds of waiting.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> FixeFileAccessAsync(string fileName, short tryCount = 10)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();


            try
            {


                if (!File.Exists(fileName))
                {
                    return ret.AddWarning($"444File not exists:'{fileName}'", nameof(fileName));
                }
                FileAttributes attributes = File.GetAttributes(fileName);


                bool result = false;
                if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    result = true;
                    attributes = attributes & ~FileAttributes.ReadOnly;
                    File.SetAttributes(fileName, attributes);
                }

                if (result)
                {
                    File.GetAttributes(fileName);
                    if ((attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                    {
                        ret.AddInformation("Ha Ha Ha Ha !!!! File Attribute readOnly changed from true to false value!");
                        WebErrorLog.ErrorLogInstance.StartLog("Ha Ha Ha Ha !!!! File Attribute readOnly changed from true to false value!");
                    }
                }
            }
            catch (Exception ex)
            {
                if (tryCount > 0)
                {
                    await Task.Delay(5000);
                    return await FixeFileAccessAsync(fileName, --tryCount); 
                }
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// With Just My Code enabled, the debugger steps over this method. A file counts as ready
        /// when it opens for reading while other readers are allowed. An empty file is an error and
        /// is not retried. Each failed open calls FixeFileAccessAsync, then retries after five
        /// seconds, up to tryCount more times.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public async Task<ReturnedSaveFuncInfo> IsFileReadyAsync(string filename, short tryCount = 10)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                await Task.Delay(100);
                using (FileStream inputStream = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    if (inputStream.Length <= 0)
                        ret.AddError(EnSystem.UnKnowenSystem, "file open as read returned no data!",nameof(filename));
                    if (inputStream != null) inputStream.Close();

                    return ret;
                }
                
            }
            catch (Exception ex)
            {
                // Its result is ignored; only the cleared read-only bit matters for the next
                // attempt.
                await FixeFileAccessAsync(filename);
                if (tryCount > 0)
                {
                    await Task.Delay(5000);
                    return await IsFileReadyAsync(filename, --tryCount);
                }
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            
            return ret;
        }
        /// <summary>
        /// Polls until the file can be read, disappears, the token is cancelled or the deadline
        /// passes, pausing a second between failed polls. A missing file returns with no error.
        /// timeOutSeconds is in seconds, so the default deadline is 50 minutes away.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> WaitForFileAsync(string filename,CancellationToken token,int timeOutSeconds=3000)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            DateTime timeOut = DateTime.Now.AddSeconds(timeOutSeconds);
            // Records the last step reached so that the catch block can log it.
            int line = 0;
            try
            {
               
                while(!token.IsCancellationRequested)
                {
                    line = 1;
                    if(! File.Exists(filename))
                         return ret;
                    line = 2;
                    ReturnedSaveFuncInfo res =await IsFileReadyAsync(filename);
                    line = 3;
                    // The deadline is checked before success, so a file that becomes ready after
                    // the deadline is still reported as a timeout, with the last readiness result
                    // attached.
                    if (DateTime.Now>timeOut)
                    {
                        line = 4;
                        ret.AddReturnedValue(res);
                        line = 5;
                        return ret.AddError(EnSystem.UnKnowenSystem,"Timeout",nameof(filename));
                    }

                    line = 6;
                    if (!res.HasError)
                    {
                        line = 7;
                        ret.AddReturnedValue(res);
                        line = 8;
                        return ret;
                    }
                    line = 9;

                    await Task.Delay(1000);
                    line = 11;
                    // If cancellation is requested before the loop starts, the loop is skipped and
                    // no error is returned; only cancellation seen after the one-second wait is
                    // reported.
                    if (token.IsCancellationRequested)
                    {
                        line = 12;

                        return ret.AddErrorTokenIsCancelled();
                    }

                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex,$"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }

}

namespace PacketParser.Assistance
{
    /// <summary>
    /// Splits a 15-digit value into 8, 6 and 1 digits: "123456789012345" gives ActualIme
    /// "12345678", Serial "901234" and CheckSum "5". Any other digit count leaves the parts null
    /// and IsValidIme false. The last digit is stored, not verified.
    /// </summary>
    public class ImeSeprator
    {
        public ImeSeprator(string ime)
        {
            Process(ime);
        }
        /// <summary>
        /// ToString drops leading zeros, so a value that starts with zero has fewer than 15 digits
        /// and is not split.
        /// </summary>
        public ImeSeprator(long ime)
        {
            Process(ime.ToString());
        }

        private void Process(string temp)
        {
            if (string.IsNullOrEmpty(temp))
                return;
            temp = Text.RemoveNoNumbers(temp);

            if (string.IsNullOrEmpty(temp))
                return;

            if (temp.Length == 15)
            {
                ActualIme = temp.Substring(0, 8);
                Serial = temp.Substring(8, 6);
                CheckSum = temp.Substring(14, 1);
                IsValidIme = true;
            }
        }

        public string Serial { get; private set; }
        public string ActualIme { get; private set; }
        public string CheckSum { get; private set; }
        public bool IsValidIme { get; private set; }
    }

}
