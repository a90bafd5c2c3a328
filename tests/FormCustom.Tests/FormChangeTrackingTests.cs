using System.Windows.Forms;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>BaseForm (029): edits in a form's inputs mark it changed, so closing it asks to save.</summary>
    public class FormChangeTrackingTests
    {
        /// <summary>A form laid out as the program's do it: a panel left out of tracking, then a text box.</summary>
        private class EditForm : BaseForm
        {
            public readonly TextBox NameBox = new TextBox { Name = "txtName" };

            public EditForm() : base("test-context")
            {
                Controls.Add(new Panel { Name = "pnlTafsil" });
                Controls.Add(NameBox);
                AddControlChanged(Controls, "pnlTafsil");
            }
        }

        [Fact]
        public void TypingInATextBoxAfterAnExceptedControl_MarksTheFormChanged()
        {
            using var form = new EditForm();
            Assert.False(form.IsFormContentsChanged);
            form.NameBox.Text = "Ali";
            Assert.True(form.IsFormContentsChanged);
        }
    }
}
