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

        /// <summary>The pane's caption, which a filter may name for itself (the coupon and journal filters).</summary>
        public string Title
        {
            get => UcPane1.Title1;
            set => UcPane1.Title1 = value;
        }
    }
}
