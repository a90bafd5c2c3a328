/*
 * Checks that a side bar item, given an SVG icon as UTF-8 bytes, a title and a shortcut key, draws
 * the icon into its picture box at the box's size and shows the text in its labels. No
 * SynchronizationContext is set. Instead, Application.DoEvents pumps messages for up to five
 * seconds until the image appears.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.SideBar;
using EntityCache.Business.SideBar;
using PacketParser.BusinessLayer.Models.SideBar;
using Xunit;

namespace AccountingUi.Tests
{
    public class SideBarItemTests
    {
        [Fact]
        public void A_side_bar_item_draws_its_svg_icon_and_shows_its_title_and_shortcut()
        {
            const string svg = "<svg xmlns='http://www.w3.org/2000/svg' width='32' height='32'><circle cx='16' cy='16' r='14' fill='#2a7'/></svg>";
            using var host = new Form();
            var item = new UcSideBarItem();
            host.Controls.Add(item);
            host.Show();
            WindowWaits.Run(item.InitAsync(new SideBarItem
            {
                Title = "فروش",
                ShortcutKey = "F2",
                EnableAppearance = new SideBarAppearance { Icon = Encoding.UTF8.GetBytes(svg) }
            }, true, 300, default));

            var icon = item.Controls.Find("picIcon", true).OfType<PictureBox>().Single();
            var watch = Stopwatch.StartNew();
            // The loop ends as soon as the image is set or after 5000 ms. A run that times out
            // fails at the NotNull assert.
            while (icon.Image == null && watch.ElapsedMilliseconds < 5000)
                Application.DoEvents();

            Assert.NotNull(icon.Image);
            // The image must match the picture box's size, whatever the 32 by 32 declared in the
            // SVG.
            Assert.Equal(icon.Width, icon.Image.Width);
            Assert.Equal(icon.Height, icon.Image.Height);
            Assert.Equal("فروش", item.Controls.Find("lblTitle", true).Single().Text);
            Assert.Equal("F2", item.Controls.Find("lblShortCut", true).Single().Text);
        }
    }
}
