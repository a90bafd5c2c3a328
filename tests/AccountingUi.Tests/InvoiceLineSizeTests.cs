/*
 * Opens the line size window over an in-memory size and checks two behaviours. A stored
 * rectangular solid shows its height box and a volume of 2 × 3 × 4 = 24, and a diameter typed for
 * a circle fills the radius box with half of it. No WindowContext is set here, and the checks read
 * the window right after Show or right after the text is set.
 */
using System.Linq;
using System.Windows.Forms;
using AccountingUi.factor.Abad;
using EntityCache.Business.OrderDepot;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The size window of an invoice line (FRMAbadDetail), as the sizes list's add and edit open it.</summary>
    public class InvoiceLineSizeTests
    {
        private static T Find<T>(Control window, string name) where T : Control => (T)window.Controls.Find(name, true).Single();

        [Fact]
        public void A_stored_cuboid_opens_as_a_cuboid_with_its_height_box_and_volume()
        {
            var cache = Run(LocalStore.OpenAsync());
            var size = new AbadDetBusiness(cache.ContextGuid) { ShapeType = Shape.RectangularSolid, X = 2, Y = 3, Z = 4, Count = 1 };
            using var window = new FRMAbadDetail(cache.ContextGuid, size);
            window.Show();

            Assert.Equal(Shape.RectangularSolid, window.CurrentItem.ShapeType);
            Assert.True(Find<TextBox>(window, "TXTZ").Visible);
            // For this solid, Masahat holds the volume: 2 × 3 × 4 × count 1 = 24.
            Assert.Equal(24, window.CurrentItem.Masahat);
        }

        [Fact]
        public void An_odd_diameter_typed_for_a_circle_gives_half_of_it_as_the_radius()
        {
            var cache = Run(LocalStore.OpenAsync());
            using var window = new FRMAbadDetail(cache.ContextGuid, new AbadDetBusiness(cache.ContextGuid) { ShapeType = Shape.Circle });
            window.Show();
            var diameter = Find<TextBox>(window, "TXTGhotr");
            window.Activate();
            // The diameter box is given focus before typing, as it would have when a user types.
            diameter.Focus();
            WaitFor(() => diameter.Focused);

            diameter.Text = "7";

            // 7 / 2 = 3.5, which the box shows with "/" as the decimal separator.
            Assert.Equal("3/5", Find<TextBox>(window, "TXTX").Text);
        }
    }
}
