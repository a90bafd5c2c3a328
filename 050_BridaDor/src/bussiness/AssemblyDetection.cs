using System.Text.RegularExpressions;

namespace BridaDor.bussiness
{
    using PacketParser.Entities;
    using System;
    /// <summary>
    /// Extracts the assembly name and version from a load-failure message. Both stay empty when
    /// nothing matches.
    /// </summary>
    internal class AssemblyDetection
    {
        public string Name { get; internal set; } = "";


        public string Version { get; internal set; } = "";
        private string exceptionMessage;

        public AssemblyDetection(string exceptionMessage)
        {
            using var instance = new JaegerMonitor();
            try
            {
                this.exceptionMessage = exceptionMessage;
                GetAssemblyInfo();
            }
            catch (Exception)
            {
                throw;
            }
        }

        // Examples:
        // System.IO.FileNotFoundException: An attempt was made to load an 
        // assembly with an incorrect format: DemoProject.Library. 
        // Could not find file 'C:\Tools\DemoProject.Library\DemoLibrary.dll'.
        //
        // System.Exception: Unable to load file or assembly 'DemoProject.Library, Version=1.0.2.0,
        // Culture=neutral, PublicKeyToken=null' or one of its dependencies. Could not find the specified file
        private void GetAssemblyInfo()
        {
            using var instance = new JaegerMonitor();
            // Records how far parsing got, so the log shows the step that failed.
            int line = 0;
            try
            {
                // A regex error or a null message is logged rather than thrown.
                Regex _exceptionRegEx = new Regex(_regexAssebly, RegexOptions.IgnoreCase);
                line = 1;
                var matches = _exceptionRegEx.Matches(exceptionMessage);
                line = 2;
                if (matches.Count > 0)
                {
                    // Only the first match is used.
                    var m = matches[0];
                    line = 3;
                    Name = m.Groups["AssemblyName"].Value;
                    line = 4;
                    Version = m.Groups["Version"].Value;
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"line={line}");
            }
        }

        private static string _regexAssebly = @"assembly\s*['""]?(?<AssemblyName>[\w.]+)['""]?[\s\w,.]*Version\s*=\s*(?<Version>[0-9.\s'""]+)[\s.,]*";
    }
}
