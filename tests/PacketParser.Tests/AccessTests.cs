using System.Collections.Generic;
using PacketParser.Access;
using PacketParser.Entities;
using Xunit;

namespace PacketParser.Tests
{
    /// <summary>
    /// Saving a user's access compares the stored user with the new one to find what to reload.
    /// </summary>
    public class AccessTests
    {
        [Fact]
        public void ComparingUsersLeavesTheStoredUsersProductGroupsAsTheyWere()
        {
            var stored = new WebUserAcc { Id = 4 };
            stored.UserAccess.PrdGroupList = new List<short> { 1, 2 };
            var edited = new WebUserAcc { Id = 4 };
            edited.UserAccess.PrdGroupList = new List<short> { 2, 3 };

            _ = new UserAccessChanges(stored, edited, 1);

            Assert.Equal(new List<short> { 1, 2 }, stored.UserAccess.PrdGroupList);
        }
    }
}
