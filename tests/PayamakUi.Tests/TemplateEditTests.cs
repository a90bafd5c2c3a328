/*
 * Tests the template edit window. The window is opened on a stored template and its accept button
 * is pressed with no edits. The template object's group name, title and content must then be
 * unchanged. A timer closes any message box the accept shows, so the click does not wait on one.
 */
using System.Linq;
using System.Windows.Forms;
using PayamakDAL.Business;
using PayamakUi.Forms.FRMOprate;
using Xunit;

namespace PayamakUi.Tests
{
    public class TemplateEditTests
    {
        [Fact]
        public void Accepting_a_stored_template_unchanged_keeps_its_group_name_and_title()
        {
            var template = new SMSTemplate("تبریک") { ID = 5, GroupName = "مناسبت ها", Content = "سلام" };
            using (var frm = new FRMTemplate("", template))
            using (var timer = new Timer { Interval = 50 })
            {
                // A message the accept shows (such as an empty title's) is closed as it shows.
                timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList().ForEach(f => f.Close());
                timer.Start();
                frm.Show();
                // Lets the shown form process its pending messages before the click.
                Application.DoEvents();
                ((Button)frm.Controls.Find("BtnAccept", true).Single()).PerformClick();

                Assert.Equal("مناسبت ها", template.GroupName);
                Assert.Equal("تبریک", template.Title);
                Assert.Equal("سلام", template.Content);
                frm.Close();
            }
        }
    }
}
