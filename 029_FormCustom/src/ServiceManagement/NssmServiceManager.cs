/*
 * Installs, starts, stops, restarts and removes a Windows service whose executable sits in Path,
 * and sets its failure recovery. Install, remove and the failure setup write commands into one
 * hidden cmd.exe process that Init configures, while start, stop and status go through
 * ServiceController. Each public method first checks the current state with CheckService, then
 * calls a private worker that checks Path with CheckPathValidation before acting. Every method
 * catches its own exceptions, logs them and reports the outcome through a ReturnedSaveFuncInfo
 * instead of throwing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace FormCustom.ServiceManagement
{
    public class NssmServiceManager
    {

        #region commands

        // نصب سرویس : 
        // nssm install ScaleService D:\Projects\ScaleService\ScaleService\bin\Release\ScaleService.exe service - -test

        // حذف سرویس : 
        // ‏nssm remove ScaleService confirm

        // اجرای سرویس : 
        // ‏nssm start ScaleService
        #endregion

        #region Fields

        private Process _process;
        /// <summary>
        /// Collects lines read from the cmd process; the output handler and the error handler set
        /// up in Init both append here.
        /// </summary>
        private StringBuilder _outPut;
        private StringBuilder _error;

        #endregion

        #region Properties

        public string ServiceName { set; get; }

        public string Path { set; get; }

        #endregion

        /// <summary>
        /// Strips ".exe" from the name, so "ScaleService.exe" becomes "ScaleService"; Replace
        /// removes every occurrence, not just a trailing one. A null serviceName throws inside the
        /// try and is only logged, and Init is then never reached.
        /// </summary>
        public NssmServiceManager(string serviceName, string path)
        {
            try
            {
                this.Path = path;

                if (serviceName.EndsWith(".exe"))
                    serviceName = serviceName.Replace(".exe", "");

                this.ServiceName = serviceName;

                Init();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        #region Methods

        /// <summary>
        /// Prepares a hidden cmd.exe but does not start it: input, output and error are redirected
        /// and the working directory is Path. The same Process object is used by every command
        /// method, and each of them starts it, writes lines to its input and closes it.
        /// </summary>
        private void Init()
        {
            try
            {
                _process = new Process();
                var startInfo = new ProcessStartInfo("cmd.exe")
                {
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    RedirectStandardInput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WorkingDirectory = this.Path
                };
                _process.StartInfo = startInfo;

                _outPut = new StringBuilder();
                _error = new StringBuilder();

                var outputWaitHandle = new AutoResetEvent(false);
                var errorWaitHandle = new AutoResetEvent(false);

                _process.OutputDataReceived += (sender, e) =>
                {
                    // A null Data marks the end of the output stream and signals the wait handle;
                    // every other line is appended to the buffer.
                    if (e.Data == null)
                        outputWaitHandle.Set();
                    else
                        _outPut.AppendLine(e.Data);
                };

                _process.ErrorDataReceived += (sender, e) =>
                {
                    // Error lines are appended to _outPut as well, so both streams end up in one
                    // buffer.
                    if (e.Data == null)
                        errorWaitHandle.Set();
                    else
                        _outPut.AppendLine(e.Data);
                };
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Adds an error naming the service and Path when the Path directory does not exist; it
        /// does not check that the executable itself is present. Every private worker calls this
        /// first and returns early on error.
        /// </summary>
        private ReturnedSaveFuncInfo CheckPathValidation()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (!Directory.Exists(this.Path))
                {
                    res.AddError(EnSystem.Gateway, "فایل ها یا پوشه مورد نظر سرویس(" + this.ServiceName + ") مورد نظر یافت نشد.\r\nلطفا ابتدا سرویس را در پوشه اجرای برنامه قرارداده و سپس امتحان نمایید\r\nآدرس مورد نظر برای سرویس:\r\n" + this.Path);
                    return res;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// Accepts null or empty values. It rejects any value that contains a double quote, one of
        /// the cmd operators &amp; | &lt; &gt; ^ %, or a line break, because these would change the
        /// meaning of the command line written to cmd.
        /// </summary>
        private static bool IsSafeCommandArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
                return true;

            return value.IndexOfAny(new[] { '"', '&', '|', '<', '>', '^', '%', '\r', '\n' }) < 0;
        }

        /// <summary>
        /// Scans all installed services for an exact, case-sensitive match on ServiceName. It
        /// returns null when nothing matches or when the enumeration throws.
        /// </summary>
        private ServiceController GetService()
        {
            try
            {
                foreach (var service in ServiceController.GetServices())
                {
                    if (service.ServiceName == this.ServiceName)
                        return service;
                }

                return null;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return null;
        }

        /// <summary>
        /// Maps the ServiceController status onto the project's ServiceStatus. A missing service,
        /// an unmapped status and any exception all become notInstalled, so callers treat these
        /// cases alike.
        /// </summary>
        public PacketParser.Entities.ServiceStatus CheckService()
        {
            try
            {
                var service = GetService();
                if (service == null)
                    return PacketParser.Entities.ServiceStatus.notInstalled;

                switch (service.Status)
                {
                    case ServiceControllerStatus.ContinuePending:
                        return PacketParser.Entities.ServiceStatus.ContinuePending;
                    case ServiceControllerStatus.Paused:
                        return PacketParser.Entities.ServiceStatus.Paused;
                    case ServiceControllerStatus.PausePending:
                        return PacketParser.Entities.ServiceStatus.PausePending;
                    case ServiceControllerStatus.Running:
                        return PacketParser.Entities.ServiceStatus.Running;
                    case ServiceControllerStatus.StartPending:
                        return PacketParser.Entities.ServiceStatus.StartPending;
                    case ServiceControllerStatus.Stopped:
                        return PacketParser.Entities.ServiceStatus.Stoped;
                    case ServiceControllerStatus.StopPending:
                        return PacketParser.Entities.ServiceStatus.StopPending;
                    default:
                        return PacketParser.Entities.ServiceStatus.notInstalled;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return PacketParser.Entities.ServiceStatus.notInstalled;
        }

        /// <summary>
        /// Continues only when the state is notInstalled, then installs through nssm, waits, and
        /// starts the service. An install error returns before the start is tried.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> InstallServiceAsync(string ip, int port, string sqlConnectionSring = "")
        {

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();


            try
            {
                var state = CheckService();
                if (state != PacketParser.Entities.ServiceStatus.notInstalled)
                {
                    res.AddError(EnSystem.Gateway, "سرویس(" + this.ServiceName + ") در حال حاضر نصب و در حالت " + state.GetDisplay() + " می باشد");
                    return res;
                }



                res.AddReturnedValue(await InstallScaleAsync(ip, port, sqlConnectionSring));

                if (res.HasError)
                    return res;

                // Waits one second after the nssm install command before looking the service up to
                // start it.
                await Task.Delay(1000);

                res.AddReturnedValue(await StartScaleAsync());



            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            return res;
        }

        /// <summary>
        /// نصب سرویس 
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> InstallScaleAsync(string ip, int port, string sqlConnectionSring)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(CheckPathValidation());
                if (res.HasError)
                    return res;

                // Port is an int and needs no check; the other three values are written into the
                // command string, so each must pass the character test.
                if (!IsSafeCommandArgument(this.ServiceName) || !IsSafeCommandArgument(ip) || !IsSafeCommandArgument(sqlConnectionSring))
                    return res.AddError(EnSystem.Gateway, "مقادیر ورودی سرویس(" + this.ServiceName + ") دارای کاراکتر غیرمجاز می باشد");


                // The process must be running with redirected streams before BeginOutputReadLine
                // and BeginErrorReadLine are called, or those calls throw.
                _process.Start();
                _process.BeginOutputReadLine();
                _process.BeginErrorReadLine();

                // cd /d changes the drive as well as the directory, so the commands run inside
                // Path even when it lies on another drive.
                await _process.StandardInput.WriteLineAsync("cd /d " + this.Path);

                // For Path D:\Svc and name ScaleService this gives D:\Svc\ScaleService.exe.
                var exePath = System.IO.Path.Combine(this.Path, this.ServiceName + ".exe");

                // nssm receives the service name, the quoted exe path and one quoted argument
                // string that holds --ip, --port and --connection-string; the quotes around the
                // connection string are doubled inside that outer string.
                var command = $"nssm install {this.ServiceName} \"{exePath}\" \"service --ip:{ip} --port:{port} --connection-string:\"\"{sqlConnectionSring}\"\"\"";

                // With a null or empty connection string, the --connection-string option is left
                // out entirely.
                if (string.IsNullOrEmpty(sqlConnectionSring))
                    command = $"nssm install {this.ServiceName} \"{exePath}\" \"service --ip:{ip} --port:{port}\"\"\"";




                await _process.StandardInput.WriteLineAsync(command);

                // باز کردن پورت 6000
                await _process.StandardInput.WriteLineAsync("ScaleService firewall add 6000");

                // Stops the asynchronous reads begun above and releases the cmd process.
                _process.CancelOutputRead();
                _process.CancelErrorRead();
                _process.Close();

                // Both fields now point to one fresh, empty builder, which discards any output
                // captured so far.
                _error = _outPut = new StringBuilder();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }


        public async Task<ReturnedSaveFuncInfo> StartServiceAsync()
        {

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();


            try
            {
                // Refuses only when the service is already Running. Any other state, including a
                // missing service, reaches StartScaleAsync, which reports the missing case itself.
                if (CheckService() == PacketParser.Entities.ServiceStatus.Running)
                {
                    res.AddError(EnSystem.Gateway, "سرویس مورد نظر در حال حاضر فعال می باشد");
                    return res;
                }

                res.AddReturnedValue(await StartScaleAsync());


            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);

            }

            return res;
        }

        /// <summary>
        /// اجرای سرویس 
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> StartScaleAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                int tryCount = 0;

                res.AddReturnedValue(CheckPathValidation());
                if (res.HasError)
                    return res;

                // Looks the service up again here, because CheckService does not pass its
                // controller on to the worker.
                var sc = GetService();
                if (sc == null)
                    return res.AddError(EnSystem.Gateway, "اجرای سرویس با شکست مواجه شد.\r\nسرویسی با نام (" + this.ServiceName + ") یافت نشد");


                // Only a Stopped service is started; a paused or pending service passes through
                // with no error.
                if (sc.Status == ServiceControllerStatus.Stopped)
                {
                    sc.Start();

                    // Polls once a second until the status leaves Stopped. tryCount is checked
                    // before each wait, so after six waits (tryCount 0 through 5, about six
                    // seconds) the check 6 > 5 reports failure. Reaching StartPending already ends
                    // the loop.
                    while (sc.Status == ServiceControllerStatus.Stopped)
                    {
                        if (tryCount > 5)
                        {
                            res.AddError(EnSystem.Gateway, "سیستم قادر به اجرای سرویس(" + this.ServiceName + ") نمی باشد");
                            return res;
                        }

                        await Task.Delay(1000);
                        sc.Refresh();
                        tryCount++;
                    }
                }


            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        public async Task<ReturnedSaveFuncInfo> StopServiceAsync()
        {

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();


            try
            {
                var state = CheckService();
                // Refuses only when the state is Stoped; a missing service passes on to
                // StopScaleAsync, which reports it.
                if (state == PacketParser.Entities.ServiceStatus.Stoped)
                {
                    res.AddError(EnSystem.Gateway, $"سرویس({this.ServiceName}) در حال حاضر در وضعیت ({state}-{state.GetDisplay()}) می باشد");
                    return res;
                }

                res.AddReturnedValue(await StopScaleAsync());


            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// توقف سرویس
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> StopScaleAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                int tryCount = 0;

                res.AddReturnedValue(CheckPathValidation());
                if (res.HasError)
                    return res;

                var sc = GetService();
                if (sc == null)
                    return res.AddError(EnSystem.Gateway, "توقف سرویس با شکست موجه شد.\r\nسرویس (" + this.ServiceName + ") یافت نشد");


                // Any state other than Stopped, including StopPending, gets a Stop call.
                if (sc.Status != ServiceControllerStatus.Stopped)
                {
                    sc.Stop();

                    // Waits through StopPending until Stopped, with the same limit of six
                    // one-second polls as the start loop.
                    while (sc.Status != ServiceControllerStatus.Stopped)
                    {
                        if (tryCount > 5)
                        {
                            res.AddError(EnSystem.Gateway, "سیستم قادر به توقف سرویس(" + this.ServiceName + ") نمی باشد");
                            return res;
                        }

                        await Task.Delay(1000);
                        sc.Refresh();
                        tryCount++;
                    }
                }


            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        public async Task<ReturnedSaveFuncInfo> UnInstallServiceAsync()
        {

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();


            try
            {
                if (CheckService() == PacketParser.Entities.ServiceStatus.notInstalled)
                {
                    res.AddError(EnSystem.Gateway, "سرویس مورد نظر یافت نشد");
                    return res;
                }

                // StopScaleAsync is called directly, so a service that is already stopped passes
                // without error.
                var result = await StopScaleAsync();
                if (result.HasError)
                {
                    // Stop errors are copied into res as warnings, not errors, so a service that
                    // could not be stopped is still handed to nssm remove; warnings and
                    // information from the stop are passed on too.
                    foreach (var e in result.ErrorList)
                    {
                        res.AddWarning(e);
                    }
                }

                if (result.HasWarning)
                {
                    foreach (var w in result.WarningList)
                    {
                        res.AddWarning(w);
                    }
                }

                if (result.HasInformation)
                {
                    foreach (var inf in result.InformationList)
                    {
                        res.AddInformation(inf);
                    }
                }

                if (res.HasError)
                    return res;

                res.AddReturnedValue(await UnInstallScaleAsync());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// حذف سرویس 
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> UnInstallScaleAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(CheckPathValidation());
                if (res.HasError)
                    return res;



                // Runs the same cmd sequence as install: change to Path, then send nssm remove for
                // ServiceName with confirm.
                _process.Start();
                _process.BeginOutputReadLine();
                _process.BeginErrorReadLine();

                await _process.StandardInput.WriteLineAsync("cd /d " + this.Path);
                await _process.StandardInput.WriteLineAsync("nssm remove " + this.ServiceName + " confirm");

                _process.CancelOutputRead();
                _process.CancelErrorRead();
                _process.Close();

                _error = _outPut = new StringBuilder();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        public async Task<ReturnedSaveFuncInfo> RestartServiceAsync()
        {

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();


            try
            {
                if (CheckService() == PacketParser.Entities.ServiceStatus.notInstalled)
                {
                    res.AddError(EnSystem.Gateway, "سرویس مورد نظر یافت نشد");
                    return res;
                }

                // Stops through StopScaleAsync and, only if that reports no error, starts through
                // the public StartServiceAsync. Its Running check passes because the stop has just
                // finished.
                res.AddReturnedValue(await StopScaleAsync());
                if (res.HasError)
                    return res;

                res.AddReturnedValue(await StartServiceAsync());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        public async Task<ReturnedSaveFuncInfo> SetFailureConfigAsync()
        {

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();


            try
            {
                // Recovery actions are set only for an installed service.
                if (CheckService() == PacketParser.Entities.ServiceStatus.notInstalled)
                {
                    res.AddError(EnSystem.Gateway, "سرویس مورد نظر یافت نشد");
                    return res;
                }

                res.AddReturnedValue(await SetServiceFailureConfigAsync());
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        private async Task<ReturnedSaveFuncInfo> SetServiceFailureConfigAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                res.AddReturnedValue(CheckPathValidation());
                if (res.HasError)
                    return res;



                // The sc failure line resets the failure count after 60 seconds and restarts the
                // service 60000 ms (one minute) after each of the first three failures.
                _process.Start();
                _process.BeginOutputReadLine();
                _process.BeginErrorReadLine();

                await _process.StandardInput.WriteLineAsync("cd /d " + this.Path);

                //حالات بازیابی و زمان ها

                await _process.StandardInput.WriteLineAsync("sc failure " + this.ServiceName + " reset=60 actions= restart/60000/restart/60000/restart/60000");


                _process.CancelOutputRead();
                _process.CancelErrorRead();
                _process.Close();

                _error = _outPut = new StringBuilder();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }
        #endregion

    }
}
