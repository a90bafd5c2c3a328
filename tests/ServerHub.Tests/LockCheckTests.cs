using System;
using PacketParser.Activation;
using PacketParser.Entities.Department;
using Xunit;

namespace ServerHub.Tests
{
    /// <summary>
    /// The activation layer's lock check (034 CLSLKInfo.Check), the part of it that needs no SQL Server:
    /// a blocked lock, a short software serial and an unknown lock are refused with their own messages.
    /// </summary>
    public class LockCheckTests
    {
        [Fact]
        public void BlockedShortAndUnknownLocksAreRefused()
        {
            var blocked = new LKInfo { LKSerial = 123456, TafsilGuid = Guid.Empty, FailedDescription = "debt" };
            // A blocked lock is reported first, even with no customer and a short serial.
            Assert.Contains("debt", CLSLKInfo.Check("short", blocked));
            Assert.Contains("123456", CLSLKInfo.Check("short", blocked));

            var known = new LKInfo { LKSerial = 123456, TafsilGuid = Guid.NewGuid() };
            Assert.Equal("سریال نرم افزار وارد شده معتبر نمیباشد", CLSLKInfo.Check("123", known));
            Assert.Equal("قفل در سیستم تعریف نشده است.", CLSLKInfo.Check("1234567890", null));

            // A lock with no customer is an error of the data, not a refusal.
            Assert.Throws<Exception>(() => CLSLKInfo.Check("1234567890", new LKInfo { LKSerial = 1, TafsilGuid = Guid.Empty }));
        }
    }
}
