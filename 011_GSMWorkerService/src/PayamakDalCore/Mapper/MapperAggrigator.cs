/*
 * Gathers static accessors that hand out mapper objects for converting between DTO types and
 * database model types, so callers fetch a mapper here rather than constructing one.
 */
using LordaZo.Mapper.Mappers;
using LordaZo.PayamakDalCore.DbModels;
using LordaZo.PayamakDalCore.Dtos;

namespace PayamakDalCore.Mapper
{
    class MapperAggrigator
    {
        /// <summary>
        /// Each of these properties is expression-bodied, so every read creates a new mapper
        /// instance.
        /// </summary>
        public static Mappers.GsmDTO_To_SMSNet_Account Map_GSMDto_TO_SMSAccount => new Mappers.GsmDTO_To_SMSNet_Account();
        public static SMSNet_Account_To_GsmDTO Map_SMSAccount_TO_GSMDto => new SMSNet_Account_To_GsmDTO();

        public static MessageDto_To_SmsOutBox Map_MessageDto_To_SmsOutBox => new MessageDto_To_SmsOutBox();
        public static SmsOutBox_To_MessageDto Map_SmsOutBox_To_MessageDto => new SmsOutBox_To_MessageDto();

        /// <summary>
        /// Sent and inbox types have a mapper in one direction only.
        /// </summary>
        public static MessageDto_To_SMSSent Map_MessageDto_To_SMSSent => new MessageDto_To_SMSSent();

        public static SMSInBox_To_MessageDTO Map_SMSInBox_To_MessageDTO => new SMSInBox_To_MessageDTO();
    }
}
