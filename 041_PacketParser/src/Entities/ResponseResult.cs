/*
 * Failed is 0 and Succeeded is 1, so an unset value reads as Failed.
 */
namespace PacketParser.Entities
{
  public enum ResponseResult
  {
    Failed,
    Succeeded
  }
}
