namespace PacketParser.Entities;

/// <summary>
/// How a batch of web SMS is sent: one text to every number (StaticText), or a text of its own to each (DynamicText).
/// </summary>
public enum SendType
{
    StaticText = 0,
    DynamicText = 1
}
