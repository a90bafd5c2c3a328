/*
 * Maps a log record to the Acc_Log table and adds once-only disposal plus a JSON reader. Dispose()
 * forwards to Dispose(bool), and IsDisposed is true when either this class or its base is
 * disposed. FromString returns default for empty or unparsable input, logging the exception.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Enums;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities;

[Table("Acc_Log")]
public class LogTable : Serializable<ILog>, ILog
{
    private bool _isDisposed;

    #region database properties

    [Key]
    public Guid Guid { get; set; }
    public DateTime Modified { get; set; }
    public bool Status { get; set; }

    public DateTime DateM { get; set; }

    [Required]
    public string Message { get; set; }

    [Required]
    public string UserDescription { get; set; }

    public LogPartEnum LogPart { get; set; }


    public string SerializedData { get; set; }

    #endregion

    public override void Dispose()
    {
        Dispose(true);
    }

    public bool IsDisposed => base.IsDisposed || _isDisposed;

    public override void Dispose(bool disposing)
    {
        if (_isDisposed)
            return;

        // The flag is set before the base call, so a second Dispose, or one that re-enters from
        // the base, stops at the guard above.
        _isDisposed = true;

        base.Dispose();
    }

    public T FromString<T>(string data)
    {
        using var _ = new JaegerMonitor();

        try
        {
            if (string.IsNullOrEmpty(data))
                return default;
            return Json.FromJson<T>(data);
        }
        catch (Exception p)
        {
            Serilog.Log.Error(p, "");
            return default;
        }
    }
}
