/*
 * Login steps with implicit values: Unknown 0, LoginRequest 1, LoginResponse 2,
 * LoginResponseProcessed 3.
 */
namespace PacketParser.Entities;

public enum LoginActions
{
    Unknown,
    LoginRequest,
    LoginResponse,
    LoginResponseProcessed
}
