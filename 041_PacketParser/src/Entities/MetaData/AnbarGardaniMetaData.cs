/*
 * Empty type; its only members come from Serializable<AnbarGardaniMetaData>.
 */
using System;

namespace PacketParser.Entities.MetaData
{
    public class AnbarGardaniMetaData : Serializable<AnbarGardaniMetaData>
    {

    }
}
