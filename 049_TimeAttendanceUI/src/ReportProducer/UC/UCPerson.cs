using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORPerson;

namespace TimeAttendanceUI.ReportProducer.UC
{
    /// <summary>
    /// The report producer's person filter: all persons (koli), one person, one person group, or the persons ticked
    /// in the list. What is chosen goes to the report's query as @PersonID, @GroupID and @ListID (0 or empty: all).
    /// </summary>
    public class UCPerson : UserControl
    {
        private readonly UCPanel _panel = new() { Dock = DockStyle.Fill, HeaderText2 = "اشخاص" };
        private readonly RadioButton RBKoli = new() { Text = "همه اشخاص", Checked = true, AutoSize = true };
        private readonly RadioButton RBPerson = new() { Text = "یک شخص", AutoSize = true };
        private readonly RadioButton RBGroup = new() { Text = "گروه", AutoSize = true };
        private readonly RadioButton RBList = new() { Text = "اشخاص انتخابی", AutoSize = true };
        private readonly ComboBox CmbPerson = new() { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "FullName", Width = 250 };
        private readonly ComboBox CmbGroup = new() { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", Width = 250 };
        private readonly CheckedListBox LstPersons = new() { DisplayMember = "FullName", Width = 560, Height = 200, CheckOnClick = true };
        private readonly FlowLayoutPanel _choices = new() { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
        private string _contextGuid;

        public UCPerson()
        {
            _choices.Controls.AddRange(new Control[] { RBKoli, RBPerson, CmbPerson, RBGroup, CmbGroup, RBList, LstPersons });
            _choices.SetFlowBreak(RBKoli, true);
            _choices.SetFlowBreak(CmbPerson, true);
            _choices.SetFlowBreak(CmbGroup, true);
            _choices.SetFlowBreak(RBList, true);
            _panel.panelMain.Controls.Add(_choices);
            Controls.Add(_panel);
        }

        public bool EnalbleControl
        {
            get => _panel.Expand;
            set => _panel.Expand = value;
        }

        /// <summary>The person filter's lists are read from this fiscal year's database.</summary>
        public void SetContextGuid(string contextGuid)
        {
            _contextGuid = contextGuid;
            _ = LoadAsync();
        }

        /// <summary>Shows the filter's choices.</summary>
        public void VisTab()
        {
            _choices.Visible = true;
            EnalbleControl = true;
        }

        /// <summary>Sets the filter back to all persons.</summary>
        public void CheckKoli() => RBKoli.Checked = true;

        public int IdPerson => RBPerson.Checked && CmbPerson.SelectedItem is Person person ? person.Id : 0;

        public short IdGroup => RBGroup.Checked && CmbGroup.SelectedItem is PersonGroup group ? group.Id : (short)0;

        /// <summary>No part of the program holds service places, so the report is never narrowed by one.</summary>
        public short IdPerKhedmatPlace => 0;

        public List<int> LstSelected => RBList.Checked
            ? LstPersons.CheckedItems.Cast<Person>().Select(p => p.Id).ToList()
            : new List<int>();

        private async Task LoadAsync()
        {
            try
            {
                var persons = await Person.GetAllAsync(_contextGuid, null, true);
                var groups = await PersonGroup.SelectAllAsync(_contextGuid, false, default);
                CmbPerson.DataSource = persons;
                CmbGroup.DataSource = groups;
                LstPersons.Items.AddRange(persons.Cast<object>().ToArray());
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
