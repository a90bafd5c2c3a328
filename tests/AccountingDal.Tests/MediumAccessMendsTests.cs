using System.Collections.Generic;
using AccountingDal.Access;
using AccountingDal.Access.Accounting;
using PacketParser.Access;
using Xunit;

namespace AccountingDal.Tests
{
    /// <summary>
    /// Settings/CLSFile reads a picture file and lets go of it, so the file can be replaced.
    /// </summary>
    public class PictureFileMendsTests
    {
        [Fact]
        public void ReadPicture_LeavesTheFileFreeToReplace()
        {
            var path = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllBytes(path, new byte[] { 1, 2, 3 });

            Assert.Equal(new byte[] { 1, 2, 3 }, AccountingDal.Settings.CLSFile.IMGToBinary(path));
            using (var again = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
                again.WriteByte(4);
            System.IO.File.Delete(path);
        }
    }

    /// <summary>
    /// The medium edition's instalment menus (Access/Accounting/clsMediumAccess.v2.cs) follow the
    /// user's own rights.
    /// </summary>
    public class MediumAccessMendsTests
    {
        [Fact]
        public void InstalmentGroupMenu_FollowsTheGroupRight_NotTheInsertRight()
        {
            var rights = new AccessLevel();
            rights.Aghsat.Aghsat_M_Insert = true;
            rights.Aghsat.Aghsat_M_Group = false;

            var menu = new clsMediumAccess(new MenuAccessConfig { UserAccess = rights, ActivePackages = new List<PacketParser.Entities.Package>() });

            Assert.True(menu.CMAghsateM_Add);
            Assert.False(menu.AghsatM_Group);
        }
    }
}
