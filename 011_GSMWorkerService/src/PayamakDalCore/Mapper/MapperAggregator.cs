/*
 * Exposes six mapper types through static read-only properties, and each getter builds a new
 * mapper instance on every read. Callers therefore never share one mapper object between reads,
 * and no state is kept in this class. Account and outbox conversions have a property for each
 * direction.
 */
using LordaZo.Mapper.Mappers;
using PayamakDalCore.Mapper.Mappers;

namespace PayamakDalCore.Mapper
{
    // Note: This class is NOT static — allows Dependency Injection (DI) if needed
    internal class MapperAggregator
    {
        /// <summary>
        /// Reading this property twice gives two distinct objects, so keep the result in a local if
        /// one instance must serve several calls.
        /// </summary>
        public static GsmDTO_To_SMSNet_Account Map_GSMDto_TO_SMSAccount
        {
            get
            {
                return new GsmDTO_To_SMSNet_Account();
            }
        }

        public static SMSNet_Account_To_GsmDTO Map_SMSAccount_TO_GSMDto
        {
            get
            {
                return new SMSNet_Account_To_GsmDTO();
            }
        }

        public static MessageDto_To_SmsOutBox Map_MessageDto_To_SmsOutBox
        {
            get
            {
                return new MessageDto_To_SmsOutBox();
            }
        }

        public static SmsOutBox_To_MessageDto Map_SmsOutBox_To_MessageDto
        {
            get
            {
                return new SmsOutBox_To_MessageDto();
            }
        }

        /// <summary>
        /// Only the message-to-sent direction has a property here, unlike the account and outbox
        /// pairs.
        /// </summary>
        public static MessageDto_To_SMSSent Map_MessageDto_To_SMSSent
        {
            get
            {
                return new MessageDto_To_SMSSent();
            }
        }

        public static SMSInBox_To_MessageDTO Map_SMSInBox_To_MessageDTO
        {
            get
            {
                return new SMSInBox_To_MessageDTO();
            }
        }
    }
}
