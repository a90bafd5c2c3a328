// The display-name attributes are nested in static classes; their users name them bare.
global using static PacketParser.PersianNameAttribute;
global using static PacketParser.TelegramNameAttribute;
