/*
 * Installs, starts, stops, restarts, removes and sets failure recovery for a Windows service,
 * using the Service Control Manager and a hidden cmd.exe shell. The constructor stores the folder
 * and the service name. Init builds one redirected cmd process, which InstallAsync, UnInstallAsync
 * and SetServiceFailureConfigAsync each start, feed escaped command lines to, and close. Each
 * public method first reads the state with CheckService and returns an error for a request that
 * does not fit that state. It then calls a private worker that checks the folder again with
 * CheckPathValidation. Results come back as ReturnedSaveFuncInfo objects, and most exceptions are
 * logged through WebErrorLog and added to the result rather than thrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BackUpDLL;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser;
using Task = System.Threading.Tasks.Task;
using System.Data.SqlClient;

namespace FormCustom.ServiceManagement
{
    public partial class NssmServiceManager
    {
        #region Fields

        /// <summary>
        /// Shared cmd.exe process reused by every shell-based worker; it is configured once in Init
        /// and started and closed again on each use.
        /// </summary>
        private Process _process;
        /// <summary>
        /// Collects lines read from the shell; both the output and the error handlers append here.
        /// </summary>
        private StringBuilder _outPut;
        private StringBuilder _error;

        #endregion

        #region Properties

        /// <summary>
        /// Service name without the ".exe" suffix; used for the SCM lookup, the nssm commands and
        /// the process match in EndTaskService.
        /// </summary>
        public string ServiceName { get; set; }
        /// <summary>
        /// Folder that must hold the service executable; it is also the shell's working directory
        /// and the target of each "cd /d".
        /// </summary>
        public string Path { get; set; }

        #endregion

        #region Methods
        
        #region constructor method

        /// <summary>
        /// Any exception here is logged and swallowed, so a failed constructor leaves an object
        /// whose _process may be null.
        /// </summary>
        public NssmServiceManager(string serviceName, string path)
        {
            try
            {
                this.Path = path;

                // Accepts either "Agent" or "Agent.exe". Replace removes every ".exe" in the name,
                // so "Agent.exe" becomes "Agent", which is the form GetService and the nssm
                // commands compare against.
                if (serviceName.EndsWith(".exe"))
                {
                    serviceName = serviceName.Replace(".exe", "");
                }

                this.ServiceName = serviceName;

                // Must run after Path is set, because Init copies Path into the shell's working
                // directory.
                Init();

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }

        #endregion

        #region init method

        /// <summary>
        /// Builds the cmd.exe process and wires its output handlers without starting it; the
        /// workers call Start, BeginOutputReadLine and BeginErrorReadLine themselves.
        /// </summary>
        private void Init()
        {
            try
            {
                _process = new Process();

                // Input is redirected so commands can be written to the shell, output and error
                // are captured, and no console window is shown. UseShellExecute must be false for
                // redirection to be allowed.
                var startInfo = new ProcessStartInfo("cmd.exe")
                {
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    RedirectStandardInput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WorkingDirectory = Path

                };

                _process.StartInfo = startInfo;

                _outPut = new StringBuilder();
                _error = new StringBuilder();

                // These wait handles are signalled at the end of each stream but are not waited on
                // anywhere in the shown code.
                var outputWaitHandle = new AutoResetEvent(false);
                var errorWaitHandle = new AutoResetEvent(false);

                _process.OutputDataReceived += (sender, e) =>
                {
                    // A null Data value marks the end of the stream, not an empty line, so it only
                    // sets the handle and appends nothing.
                    if (e.Data == null)
                    {
                        outputWaitHandle.Set();
                    }
                    else
                    {
                        _outPut.AppendLine(e.Data);
                    }

                };

                _process.ErrorDataReceived += (sender, e) =>
                {

                    if (e.Data == null)
                    {
                        errorWaitHandle.Set();
                    }
                    else
                    {
                        _outPut.AppendLine(e.Data);
                    }
                };



            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }

        #endregion

        #region check method

        /// <summary>
        /// Fails with a message naming the service and its expected folder when Path does not
        /// exist. An exception is logged and added to the result instead of being thrown.
        /// </summary>
        private ReturnedSaveFuncInfo CheckPathValidation()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                if (!Directory.Exists(Path))
                {
                    res.AddError(EnSystem.Account, $"فایل ها یا پوشه مورد نظر سرویس({ServiceName}) مورد نظر یافت نشد.\r\n" +
                                                   $"لطفا ابتدا سرویس را در پوشه اجرای برنامه قرارداده و سپس امتحان نمایید\r\n" +
                                                   $"آدرس مورد نظر برای سرویس:\r\n{Path}");
                    return res;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        #endregion

        #region check service method

        /// <summary>
        /// Linear scan over all installed services with an exact, case-sensitive name comparison.
        /// It returns null both when no name matches and when enumeration throws, so callers cannot
        /// tell those two cases apart.
        /// </summary>
        private ServiceController GetService()
        {
            try
            {
                ServiceController[] services = ServiceController.GetServices();

                foreach (ServiceController service in services)
                {
                    if (service.ServiceName == ServiceName)
                    {
                        return service;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return null;
        }

        /// <summary>
        /// Maps the SCM status to the app's ServiceStatus values. A missing service, an unknown
        /// status or an exception all yield یافت_نشد, the value the public methods treat as "not
        /// installed".
        /// </summary>
        public ServiceStatus CheckService()
        {
            try
            {
                var service = GetService();

                if (service == null)
                {
                    return ServiceStatus.یافت_نشد;
                }

                switch (service.Status)
                {
                    case ServiceControllerStatus.ContinuePending:
                        return ServiceStatus.درحال_ازسرگیری;
                    case ServiceControllerStatus.Paused:
                        return ServiceStatus.متوقف_شده;
                    // PausePending and StopPending map to two different values, درحال_توقف and
                    // در_حال_توقف, even though the names look alike.
                    case ServiceControllerStatus.PausePending:
                        return ServiceStatus.درحال_توقف;
                    case ServiceControllerStatus.Running:
                        return ServiceStatus.در_حال_اجرا;
                    case ServiceControllerStatus.StartPending:
                        return ServiceStatus.در_حال_شروع;
                    case ServiceControllerStatus.Stopped:
                        return ServiceStatus.توقف_شده;
                    case ServiceControllerStatus.StopPending:
                        return ServiceStatus.در_حال_توقف;
                    default:
                        return ServiceStatus.یافت_نشد;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return ServiceStatus.یافت_نشد;
        }

        #endregion

        #region service controller

        #region install

        /// <summary>
        /// Install-then-start sequence. It refuses when a service of this name already exists in
        /// any state, ends any stray process of the same name, installs, waits one second, then
        /// starts. The optional connection string is used for database grants and is passed to the
        /// service.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> InstallServiceAsync(string ip, int port, string sqlConnectionSring = "", CancellationToken token = default)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                var status = CheckService();

                // Any status other than یافت_نشد means the name is already registered, so the
                // message reports the current state through GetDisplay.
                if (status != ServiceStatus.یافت_نشد)
                {
                    res.AddError(EnSystem.Account, "سرویس".GetTranslate() + " (" + ServiceName + ") " + "در حال حاضر نصب و در حالت".GetTranslate() + " " + status.GetDisplay().GetTranslate() + " " + "می باشد".GetTranslate());
                    return res;
                }

                EndTaskService();

                res.AddReturnedValue(await InstallAsync(ip, port, sqlConnectionSring, token).ConfigureAwait(false));

                // Start is skipped when installation reported an error; this relies on
                // AddReturnedValue carrying the worker's errors into res.
                if (res.HasError)
                {
                    return res;
                }

                // Fixed one-second pause between writing the install commands and asking the SCM
                // to start the service.
                await Task.Delay(1000);

                res.AddReturnedValue(await StartAsync());


            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Checks the folder, optionally grants database access, then writes the nssm install
        /// command, a firewall line and the LocalSystem account setting into the shared shell.
        /// Nothing in the method waits for the shell to finish running these commands before it
        /// closes the process.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> InstallAsync(string ip, int port, string sqlConnectionSring, CancellationToken token)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                res.AddReturnedValue(CheckPathValidation());

                if (res.HasError)
                {
                    return res;
                }

                // Grants are only attempted when a connection string is given and the server is
                // not in WindowsAuthentication mode, as reported by GetSqlAuthenticationModeAsync.
                if (!string.IsNullOrEmpty(sqlConnectionSring))
                {
                    var mode = await BackUpDLL.DataBaseAction.Instance.GetSqlAuthenticationModeAsync(sqlConnectionSring);

                    if (mode != EnSqlAuthenticationMode.WindowsAuthentication)
                    {
                        // A failure here throws out of EnsureSystemUserHasDbAccessAsync and lands
                        // in the catch below, so the service is not installed.
                        await EnsureSystemUserHasDbAccessAsync(sqlConnectionSring, token).ConfigureAwait(false);
                    }
                }

                // Asynchronous reads must begin after Start, otherwise the OutputDataReceived and
                // ErrorDataReceived handlers never fire.
                _process.Start();
                _process.BeginOutputReadLine();
                _process.BeginErrorReadLine();

                // "cd /d" also switches drives, so the relative nssm call runs from Path even when
                // Path is on another drive.
                await _process.StandardInput.WriteLineAsync(EscapeForCmd($@"cd /d {Path}"));

                var path = System.IO.Path.Combine(Path, $"{ServiceName}.exe");

                // The connection string is wrapped in doubled quotes inside the quoted argument
                // list so that it reaches the service as one --connection-string value.
                var com = $@"nssm install {ServiceName} ""{path}"" ""service --ip:{ip} --port:{port} --connection-string:""""{sqlConnectionSring}""""""";

                // When no connection string is given, the command is rebuilt without the
                // --connection-string argument.
                if (string.IsNullOrEmpty(sqlConnectionSring))
                {
                    com = $@"nssm install {ServiceName} ""{path}"" ""service --ip:{ip} --port:{port}""""""";
                }

                await _process.StandardInput.WriteLineAsync(EscapeForCmd(com));

                // Writes the service name followed by "firewall add 6000" as a shell command in
                // the service folder.
                await _process.StandardInput.WriteLineAsync(EscapeForCmd($"{ServiceName} firewall add 6000"));

                // Sets the service to run as LocalSystem, the account that
                // EnsureSystemUserHasDbAccessAsync adds as NT AUTHORITY\SYSTEM.
                await _process.StandardInput.WriteLineAsync(EscapeForCmd($"nssm set {ServiceName} ObjectName LocalSystem"));

                // Reads are cancelled before Close so the process object can be started again by a
                // later worker.
                _process.CancelOutputRead();
                _process.CancelErrorRead();

                _process.Close();

                // Both fields now point to the same new empty builder.
                _error = _outPut = new StringBuilder();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        #endregion

        #region start

        /// <summary>
        /// Refuses only when the service is already running. Every other state, including not
        /// found, is passed to StartAsync, which reports a missing service itself.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> StartServiceAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                var status = CheckService();

                if (status == ServiceStatus.در_حال_اجرا)
                {
                    res.AddError(EnSystem.Account, "سرویس مورد نظر در حال حاضر فعال می باشد".GetTranslate());
                    return res;
                }

                res.AddReturnedValue(await StartAsync());
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Starts the service through the SCM and polls until it leaves Stopped. If it does not,
        /// the method reports failure after six one-second waits: tryCount goes 0 to 5, each round
        /// waits, refreshes and increments, and at 6 the check fires.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> StartAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                int tryCount = 0;

                res.AddReturnedValue(CheckPathValidation());

                if (res.HasError)
                {
                    return res;
                }

                var sc = GetService();
                if (sc == null)
                {
                    return res.AddError(EnSystem.Account, "اجرای سرویس با شکست مواجه شد.".GetTranslate() +
                                                          "\r\n" + "سرویسی با نام".GetTranslate() + "(" + ServiceName + ") " + "یافت نشد".GetTranslate());

                }

                // Ends a same-named process first; it runs even when the service turns out not to
                // be in the Stopped state.
                EndTaskService();

                // Start is only issued from Stopped; from any other state the method returns
                // without an error and without acting.
                if (sc.Status == ServiceControllerStatus.Stopped)
                {
                    sc.Start();

                    // The loop exits as soon as the status is anything other than Stopped, so
                    // StartPending already counts as success.
                    while (sc.Status == ServiceControllerStatus.Stopped)
                    {
                        if (tryCount > 5)
                        {
                            res.AddError(EnSystem.Account, "سیستم قادر به اجرای سرویس".GetTranslate() + "(" + ServiceName + ")" +
                                                           " نمی باشد".GetTranslate());
                            return res;
                        }
                        await Task.Delay(1000);
                        // Refresh is required because ServiceController caches Status until
                        // refreshed, and without it the loop would read the same value every
                        // round.
                        sc.Refresh();
                        tryCount++;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }
        #endregion

        #region stop

        /// <summary>
        /// Refuses only when the state is توقف_شده, which comes from Stopped; every other state,
        /// including not found, goes to StopAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> StopServiceAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                var status = CheckService();

                if (status == ServiceStatus.توقف_شده)
                {
                    res.AddError(EnSystem.Account, "سرویس".GetTranslate() + " (" + ServiceName + ") " + " در حال حاضر در وضعیت".GetTranslate() + " " + $" ({status}-{status.GetDisplay().GetTranslate()})" + " می باشد".GetTranslate());
                    return res;
                }

                res.AddReturnedValue(await StopAsync());
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Mirror of StartAsync. It issues Stop unless the service is already Stopped, then polls
        /// with the same six-round limit, this time waiting for exactly Stopped.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> StopAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                int tryCount = 0;

                res.AddReturnedValue(CheckPathValidation());

                if (res.HasError)
                {
                    return res;
                }

                var sc = GetService();
                if (sc == null)
                {
                    return res.AddError(EnSystem.Account, "توقف سرویس با شکست موجه شد.".GetTranslate() +
                                                          "\r\n" + "سرویس".GetTranslate() + " (" + ServiceName + ")" + " یافت نشد".GetTranslate());
                }

                if (sc.Status != ServiceControllerStatus.Stopped)
                {
                    sc.Stop();

                    // Unlike the start loop, StopPending keeps the loop waiting, because only the
                    // final Stopped state ends it.
                    while (sc.Status != ServiceControllerStatus.Stopped)
                    {
                        if (tryCount > 5)
                        {
                            res.AddError(EnSystem.Account, "سیستم قادر به توقف سرویس".GetTranslate() + " (" + ServiceName + ") " + " نمی باشد".GetTranslate());
                            return res;
                        }

                        await Task.Delay(1000);
                        sc.Refresh();
                        tryCount++;
                    }
                }

                // After the SCM stop, any process still matching the service name is killed.
                this.EndTaskService();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }
        #endregion

        #region un install

        /// <summary>
        /// Stops the service, then removes it with nssm. Errors from the stop step are downgraded
        /// to warnings, so removal still runs when the service could not be stopped.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UnInstallServiceAsync()
        {

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                var status = this.CheckService();

                if (status == ServiceStatus.یافت_نشد)
                {
                    res.AddError(EnSystem.Account, "سرویس مورد نظر یافت نشد".GetTranslate());
                    return res;
                }

                // The private StopAsync is used, so an already-stopped service does not produce
                // the "already stopped" error that StopServiceAsync would return.
                var result = await StopAsync();

                if (result.HasError)
                {
                    foreach (var item in result.ErrorList)
                    {
                        res.AddWarning(item);
                    }
                }

                if (result.HasWarning)
                {
                    foreach (var item in result.WarningList)
                    {
                        res.AddWarning(item);
                    }
                }

                if (result.HasInformation)
                {
                    foreach (var item in result.InformationList)
                    {
                        res.AddInformation(item);
                    }
                }


                if (res.HasError)
                {
                    return res;
                }

                res.AddReturnedValue(await UnInstallAsync());

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Checks the folder, then has the shell run "nssm remove ... confirm" from Path; "confirm"
        /// skips nssm's interactive prompt. It then ends any leftover process with the service's
        /// name.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> UnInstallAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                res.AddReturnedValue(CheckPathValidation());

                if (res.HasError)
                {
                    return res;
                }

                _process.Start();
                _process.BeginOutputReadLine();
                _process.BeginErrorReadLine();

                await _process.StandardInput.WriteLineAsync(EscapeForCmd($@"cd /d {Path}"));

                await _process.StandardInput.WriteLineAsync(EscapeForCmd($"nssm remove {ServiceName} confirm"));

                _process.CancelOutputRead();
                _process.CancelErrorRead();

                _process.Close();

                _error = _outPut = new StringBuilder();

                this.EndTaskService();

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }
        #endregion

        #region restart service

        /// <summary>
        /// Stops with the private StopAsync and only starts again if stopping reported no error.
        /// The start goes through StartServiceAsync, which rechecks the state and refuses if it
        /// still reads as running.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RestartServiceAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                var status = this.CheckService();

                if (status == ServiceStatus.یافت_نشد)
                {
                    res.AddError(EnSystem.Account, "سرویس مورد نظر یافت نشد".GetTranslate());
                    return res;
                }


                res.AddReturnedValue(await StopAsync());

                if (res.HasError)
                {
                    return res;
                }

                res.AddReturnedValue(await StartServiceAsync());

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;

        }
        #endregion

        #region set failure config

        /// <summary>
        /// Refuses when the service is not found; otherwise it applies the recovery settings
        /// through SetServiceFailureConfigAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetFailureConfigAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                var status = this.CheckService();

                if (status == ServiceStatus.یافت_نشد)
                {

                    res.AddError(EnSystem.Account, "سرویس مورد نظر یافت نشد".GetTranslate());
                    return res;
                }

                res.AddReturnedValue(await SetServiceFailureConfigAsync());
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Uses the sc tool in the shared shell to set recovery. The failure count resets after 60
        /// seconds, and the three failure actions are each a restart after a 60000 ms (one-minute)
        /// delay.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SetServiceFailureConfigAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                res.AddReturnedValue(CheckPathValidation());

                if (res.HasError)
                {
                    return res;
                }

                _process.Start();
                _process.BeginOutputReadLine();
                _process.BeginErrorReadLine();

                await _process.StandardInput.WriteLineAsync(EscapeForCmd($@"cd /d {Path}"));

                await _process.StandardInput.WriteLineAsync(EscapeForCmd($"sc failure {ServiceName} reset=60 actions= restart/60000/restart/60000/restart/60000"));

                _process.CancelOutputRead();
                _process.CancelErrorRead();

                _process.Close();

                _error = _outPut = new StringBuilder();

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }
        #endregion

        #endregion

        /// <summary>
        /// Creates a server login, a database user and db_owner membership for NT AUTHORITY\SYSTEM
        /// in the connection string's initial catalog. Each step is guarded by IF NOT EXISTS except
        /// the role change, and each runs on one open connection. Cancellation is rethrown as is;
        /// any other error is logged and rethrown.
        /// </summary>
        private async Task EnsureSystemUserHasDbAccessAsync(string connectionString, CancellationToken token)
        {
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    return;
                }

                using (var conn = new SqlConnection(connectionString))
                {
                    await conn.OpenAsync(token).ConfigureAwait(false);

                    var conBuilder = new SqlConnectionStringBuilder(connectionString);

                    // Doubling "]" escapes the name for use inside square brackets, e.g. "my]db"
                    // becomes "my]]db" and then "[my]]db]". A missing catalog becomes an empty
                    // name.
                    var dataBaseName = (conBuilder.InitialCatalog ?? "").Replace("]", "]]");

                    var sqlServer = $"IF NOT EXISTS (SELECT * FROM sys.server_principals WHERE name = 'NT AUTHORITY\\SYSTEM') CREATE LOGIN [NT AUTHORITY\\SYSTEM] FROM WINDOWS;";

                    using (var cmd = new SqlCommand(sqlServer, conn))
                    {
                        await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                    }

                    // USE switches database for this batch on this connection, so the user is
                    // created in the target database and not the login's default one.
                    var sqlDataBase = $"USE [{dataBaseName}]; IF NOT EXISTS (SELECT * FROM sys.database_principals WHERE name = 'NT AUTHORITY\\SYSTEM') CREATE USER [NT AUTHORITY\\SYSTEM] FOR LOGIN [NT AUTHORITY\\SYSTEM];";
                    using (var cmd = new SqlCommand(sqlDataBase, conn))
                    {
                        await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                    }

                    var sqlRoll = $"USE [{dataBaseName}];ALTER ROLE [db_owner] ADD MEMBER [NT AUTHORITY\\SYSTEM];";
                    using (var cmd = new SqlCommand(sqlRoll, conn))
                    {
                        await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Prepares a line for cmd by rejecting embedded CR or LF, since those would split it into
        /// several commands. It then puts a caret before each cmd metacharacter, so "a&amp;b"
        /// becomes "a^&amp;b".
        /// </summary>
        private static string EscapeForCmd(string line)
        {
            if (line.IndexOfAny(new[] { '\r', '\n' }) >= 0)
            {
                throw new ArgumentException("Command line must be a single line.", nameof(line));
            }

            // Capacity of twice the length covers the worst case, where every character gets a
            // caret.
            var sb = new StringBuilder(line.Length * 2);
            foreach (var c in line)
            {
                if ("^&|<>()%!\"".IndexOf(c) >= 0)
                {
                    sb.Append('^');
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        #region end exe task

        /// <summary>
        /// Kills the first running process whose name, taken up to its first "." and lowercased,
        /// equals the lowercased ServiceName, and waits for it to exit. Only one match is ended,
        /// because the loop breaks after the first kill.
        /// </summary>
        private void EndTaskService()
        {
            try
            {
                Process[] proc = Process.GetProcesses();

                foreach (Process t in proc)
                {

                    if (t.ProcessName.SplitString(".")[0].ToLower() == ServiceName.ToLower())
                    {
                        t.Kill();
                        t.WaitForExit();
                        break;
                    }

                }
            }
            catch (Exception ex)
            {
                // Failures such as access denied on Kill are logged only, so callers continue as
                // if the process had been ended.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion
       
        #endregion
    }
}
