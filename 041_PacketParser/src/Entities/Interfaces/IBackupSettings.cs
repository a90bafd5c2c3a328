namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// Settings of the backup program: the upload account and whether it starts with Windows,
    /// zips its files and remembers the login.
    /// </summary>
    public interface IBackupSettings
    {
        int Id { get; set; }
        string Username { get; set; }
        string Password { get; set; }
        bool Startup { get; set; }
        bool Zip { get; set; }
        bool RememberMe { get; set; }
    }
}
