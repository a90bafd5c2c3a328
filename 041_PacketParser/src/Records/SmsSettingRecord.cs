/*
 * Bundles the SMS settings for one context: header title, message, optional status, flags and a
 * list of SmsTemplateRecord texts, each with its own enabled flag.
 */
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Records;

public record SmsSettingRecord
{
    public SmsSettingRecord(string contextGuid)
    {
        ContextGuid = contextGuid;
    }

    /// <summary>
    /// Only the constructor assigns this value.
    /// </summary>
    public string ContextGuid { get; private set; }
    public string HeadTitle { get; set; }
    public string Message { get; set; }
    public PayamakSendStatus? Status { get; set; }

    public bool InsertValue { get; set; }
    public bool EditValue { get; set; }
    public bool SendEnable { get; set; }
    /// <summary>
    /// Starts true, while the other flags start false and TemplateList stays null until assigned.
    /// </summary>
    public bool SendStatus { get; set; } = true;
    public List<SmsTemplateRecord> TemplateList { get; set; }
}

public record SmsTemplateRecord
{
    /// <summary>
    /// Enabled defaults to true, and only this constructor sets Text and Enabled.
    /// </summary>
    public SmsTemplateRecord(string text, bool enabled = true)
    {
        Text = text;
        Enabled = enabled;
    }

    public string Text { get; private set; }
    public bool Enabled { get; private set; }
}
