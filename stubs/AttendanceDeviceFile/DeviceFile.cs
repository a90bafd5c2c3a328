// Shared by the attendance-device SDK stand-ins under stubs/ (Riss.Devices, SBXPCLib, FKAttendDLL), compiled into
// each: not vendor code. Each stand-in plays "the device" through one plain text file named by the
// environment variable ATTENDANCE_DEVICE_FILE. With none set (or the file missing) no device is connected.
// With one, what the code reads from the device comes from the file and what it writes goes into it.
// Format: one record a line, fields split by ';', lines starting with '#' ignored; a punch or clock line whose time
// does not read (no terminal sends one) is skipped, and the other lines are handed on:
//   log;<person no>;<yyyy-MM-dd HH:mm:ss>;<in/out mode>;<verify mode>     a punch
//   user;<person no>;<name>;<privilege>;<password>;<card no>              an enrolled user
//   enroll;<person no>;<backup/finger no>;<data, base64>                  an enrolment (finger, face, ...)
//   time;<yyyy-MM-dd HH:mm:ss>                                            the clock the code last set
//   setting;<name>;<value>                                                a device setting the code wrote (Riss.Devices)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

internal static class AttendanceDeviceFile
{
    public const string Variable = "ATTENDANCE_DEVICE_FILE";

    private static string FilePath => Environment.GetEnvironmentVariable(Variable);

    /// <summary>True when a device file is set and exists: the device answers.</summary>
    public static bool Connected => !string.IsNullOrEmpty(FilePath) && File.Exists(FilePath);

    /// <summary>The records of one kind, each without its kind field; a punch or clock whose time does not read is left out.</summary>
    public static List<string[]> Read(string kind)
    {
        if (!Connected) return new List<string[]>();
        var time = kind == "log" ? 1 : kind == "time" ? 0 : -1;
        return File.ReadAllLines(FilePath)
            .Where(l => !l.StartsWith("#") && l.Split(';')[0].Trim() == kind)
            .Select(l => l.Split(';').Skip(1).Select(f => f.Trim()).ToArray())
            .Where(f => time < 0 || (f.Length > time && DateTime.TryParseExact(f[time], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _)))
            .ToList();
    }

    /// <summary>Writes one record; with replaceKey, a record of the same kind and first field is replaced.</summary>
    public static bool Write(string kind, bool replaceKey, params object[] fields)
    {
        if (!Connected) return false;
        var line = string.Join(";", new[] { kind }.Concat(fields.Select(Format)));
        var lines = File.ReadAllLines(FilePath).ToList();
        if (replaceKey)
            lines.RemoveAll(l => l.Split(';')[0].Trim() == kind && l.Split(';').Length > 1 && l.Split(';')[1].Trim() == Format(fields[0]));
        lines.Add(line);
        File.WriteAllLines(FilePath, lines);
        return true;
    }

    /// <summary>Removes the records of one kind (all, or those whose first field is key).</summary>
    public static bool Remove(string kind, string key = null)
    {
        if (!Connected) return false;
        var lines = File.ReadAllLines(FilePath).Where(l =>
        {
            var f = l.Split(';');
            return !(f[0].Trim() == kind && (key == null || (f.Length > 1 && f[1].Trim() == key)));
        }).ToArray();
        File.WriteAllLines(FilePath, lines);
        return true;
    }

    /// <summary>A field of a person's user record (1 name, 2 privilege, 3 password), 0 when the person has none.</summary>
    public static int UserField(int personNo, int index)
    {
        var f = Read("user").Find(u => Int(u, 0) == personNo);
        return f == null ? 0 : Int(f, index);
    }

    public static DateTime ParseTime(string s) => DateTime.ParseExact(s, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

    public static int Int(string[] f, int i) => f.Length > i && int.TryParse(f[i], out var v) ? v : 0;

    public static string Text(string[] f, int i) => f.Length > i ? f[i] : "";

    private static string Format(object o) => o is DateTime d ? d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
        : o is byte[] b ? Convert.ToBase64String(b) : Convert.ToString(o, CultureInfo.InvariantCulture);
}
