/*
 * Mutable record carrying a user name, password, department name and a Guid; two requests compare
 * equal when all four match.
 */
using System;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PacketParser.DepartmentApiModel.AghsatApi;

public record GetAllAghsatRequest
{
    public string? UserName { get; set; }
    public Guid Guid { get; set; }
    public string? Password { get; set; }
    public string? DepName { get; set; }
}
