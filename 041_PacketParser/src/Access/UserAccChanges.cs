namespace PacketParser.Access
{
    internal enum UserAccChanges : short
    {
        /// <summary>
        /// Starts at 1, not 0, so a default value of 0 is not a valid member.
        /// </summary>
        None = 1,
        Product = 2, //انجام تغیرات در بخش کالا و خدمات
    }
}
