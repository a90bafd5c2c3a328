// The web service's proxy (this folder) names the service's enums and records that PacketParser.Entities holds
// (EnPriceType, Document, SanadSt, WebPardakht, ...): the proxy's own classes come first, these fill the rest.
global using PacketParser.Entities;
