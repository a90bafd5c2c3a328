/*
 * A collapsible text filter that turns the typed text and a chosen match mode into a pattern with
 * % wildcards. cmbSearch's index gives SearchType, and Description wraps txtDescription's text
 * according to that mode. Changes to either the combo or the text rebuild UcPane1's summary in
 * RefreshTitle. Enable mirrors the panel's expanded state, and a hidden or collapsed control
 * yields an empty pattern. Expanding or collapsing resizes the control and raises OnExpandChanged.
 */
using System;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.Report.UC.NewUserControls
{
    using ENStringSearchPosition = PacketParser.Entities.ENStringSearchPosition; // the filters set it as PacketParser's (same members)
    public partial class UcDescriptionNew : UserControl, IHasContext
    {
        public event Action OnExpandChanged;

        #region properties

        private string _contextGuid;
        private ENStringSearchPosition _searchType;

        /// <summary>
        /// Setting the context also resets the search mode to combo index 2.
        /// </summary>
        public string ContextGuid
        {
            set
            {
                _contextGuid = value;
                cmbSearch.SelectedIndex = 2;
            }
            get { return _contextGuid; }
        }

        private bool _enable = true;

        /// <summary>
        /// The state always follows UcPane1.Expand; Enable = Enable resyncs it and either refreshes
        /// the summary or shows the translated disabled caption.
        /// </summary>
        public bool Enable
        {
            set
            {
                _enable = UcPane1.Expand;
                if (_enable)
                    RefreshTitle();
                else
                    UcPane1.Title2 = Utilities.GetTranslate("غیر فعال");
            }
            get { return _enable; }
        }

        public ENStringSearchPosition SearchType
        {
            // Derived from cmbSearch's index on every read; if the cast throws, the error is
            // logged and the last stored value is returned.
            get
            {
                try { _searchType = (ENStringSearchPosition)(short)cmbSearch.SelectedIndex; }
                catch (Exception ex) { Log.Error(ex, ""); }
                return _searchType;
            }
            set { _searchType = value; }
        }

        public string Description
        {
            // With text abc, Start gives %abc, Finish abc%, Contain %abc% and Match abc. A hidden
            // or disabled control returns an empty string. If no case matches or an exception is
            // caught, an enabled control returns an empty string and a disabled one returns %.
            get
            {
                try
                {
                    if (!Visible || !Enable)
                        return "";
                    switch (SearchType)
                    {
                        case ENStringSearchPosition.Start:
                            return "%" + txtDescription.Text;
                        case ENStringSearchPosition.Finish:
                            return txtDescription.Text + "%";
                        case ENStringSearchPosition.Contain:
                            return "%" + txtDescription.Text + "%";
                        case ENStringSearchPosition.Match:
                            return txtDescription.Text;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                if (Enable)
                    return "";
                else
                    return "%";
            }
            // A value of exactly %% leaves the text box untouched; any other value replaces the
            // text.
            set
            {
                try
                {
                    if (value == "%%")
                        return;
                    txtDescription.Text = value;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Falls back to a translated default caption when Title1 is null or empty. Setting the
        /// title also updates lblTitle with a trailing colon.
        /// </summary>
        public string Title
        {
            get
            {
                if (string.IsNullOrEmpty(UcPane1.Title1))
                    return Utilities.GetTranslate("شرح");

                return UcPane1.Title1;
            }
            set
            {
                try
                {
                    UcPane1.Title1 = value;
                    lblTitle.Text = value + " : ";
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        #endregion

        /// <summary>
        /// ExpandeHeight 74 matches the expanded height used in UcPane1_OnCollapse, and Enable =
        /// Enable sets the initial summary.
        /// </summary>
        public UcDescriptionNew()
        {
            try
            {
                InitializeComponent();
                UcPane1.OnExpandEvent += UcPane1_OnCollapse;
                UcPane1.OnCollapseEvent += UcPane1_OnCollapse;
                UcPane1.ExpandeHeight = 74;
                Enable = Enable;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Builds the summary from Title, the typed text in quotes and translated words for each
        /// mode; a mode with no branch leaves Title2 as it was.
        /// </summary>
        private void RefreshTitle()
        {
            try
            {
                if (SearchType == ENStringSearchPosition.Contain)
                {
                    UcPane1.Title2 = Title +
                                     Utilities.GetTranslate(" شامل   '") +
                                     txtDescription.Text +
                                     Utilities.GetTranslate("' باشد");
                }
                else if (SearchType == ENStringSearchPosition.Finish)
                {
                    UcPane1.Title2 = Title +
                                     Utilities.GetTranslate(" با '") +
                                     txtDescription.Text +
                                     Utilities.GetTranslate("' به پایان برسد");
                }
                else if (SearchType == ENStringSearchPosition.Match)
                {
                    UcPane1.Title2 = Title +
                                     Utilities.GetTranslate(" مساوی '") +
                                     txtDescription.Text +
                                     Utilities.GetTranslate("' باشد");
                }
                else if (SearchType == ENStringSearchPosition.Start)
                {
                    UcPane1.Title2 = Title +
                                     Utilities.GetTranslate(" با '") +
                                     txtDescription.Text +
                                     Utilities.GetTranslate("' شروع شود");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Handles both expand and collapse: it resyncs Enable, sets the height to 74 or 30 pixels,
        /// and then notifies the container.
        /// </summary>
        public void UcPane1_OnCollapse()
        {
            try
            {
                Enable = Enable;
                if (UcPane1.Expand)
                    Height = 74;
                else
                    Height = 30;

                OnExpandChanged?.Invoke();
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        private void cmbSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshTitle();
        }

        private void txtDescription_TextChanged(object sender, EventArgs e)
        {
            RefreshTitle();
        }

        /// <summary>
        /// Highlights the box with the application's focus colour; the Leave handler below restores
        /// the lost-focus colour.
        /// </summary>
        private void txtTimeBetween_Enter(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
        }

        private void txtTimeBetween_Leave(object sender, EventArgs e)
        {
            ((TextBox)sender).BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }
    }
}
