namespace AccountingUi.Report.UC.NewUserControls
{
    public partial class UcDateNew
    {
        /// <summary>Shows or hides the pane's fold icon, as the other filter controls do.</summary>
        public bool ShowExpandIcon
        {
            get => UcPane1.ShowExpandIcon;
            set => UcPane1.ShowExpandIcon = value;
        }
    }
}
