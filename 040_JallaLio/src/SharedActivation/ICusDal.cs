/*
 * Declares an async Guid lookup returning a nullable WebCus, and inherits IHasContext's members.
 */
using System;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace SharedActivation;

public interface ICusDal: IHasContext
{
    Task<WebCus?> GetAsync(Guid tafsilGuid);
}
