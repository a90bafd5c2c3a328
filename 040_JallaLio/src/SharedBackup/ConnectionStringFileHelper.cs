/*
 * Saves a connection string as text in a file under the application base directory, and reads it
 * back, returning null when the file does not exist.
 */
using System;
using System.IO;
namespace SharedBackup;

public class ConnectionStringFileHelper
{
    static string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fileName");

    public static void SaveConnectionString(string connection)
    {
        File.WriteAllText(fileName, connection);
    }

    public static string? GetConnectionString()
    {
        if (File.Exists(fileName))
            return File.ReadAllText(fileName);
        return null;
    }
}
