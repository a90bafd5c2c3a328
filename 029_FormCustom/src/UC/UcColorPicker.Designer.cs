using DevComponents.DotNetBar;

namespace FormCustom.UC
{
    partial class UcColorPicker
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            btnColorSearch = new UcButtons();
            lblColorTemplate = new System.Windows.Forms.Label();
            lblTitle = new System.Windows.Forms.Label();
            SuspendLayout();
            // 
            // btnColorSearch
            // 
            btnColorSearch.BackColor = System.Drawing.Color.Transparent;
            btnColorSearch.CornerType = EnButtonCornerType.Square;
            btnColorSearch.DisplayText = "...";
            btnColorSearch.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnColorSearch.IsShowMoreDetails = true;
            btnColorSearch.Location = new System.Drawing.Point(4, 2);
            btnColorSearch.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnColorSearch.Name = "btnColorSearch";
            btnColorSearch.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnColorSearch.Size = new System.Drawing.Size(35, 30);
            btnColorSearch.TabIndex = 156;
            btnColorSearch.Type = EnButtonType.Normal;
            btnColorSearch.OnClick += btnColorSearch_OnClick;
            // 
            // lblColorTemplate
            // 
            lblColorTemplate.BackColor = System.Drawing.Color.Transparent;
            lblColorTemplate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lblColorTemplate.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            lblColorTemplate.Location = new System.Drawing.Point(45, 7);
            lblColorTemplate.Name = "lblColorTemplate";
            lblColorTemplate.Size = new System.Drawing.Size(23, 20);
            lblColorTemplate.TabIndex = 154;
            lblColorTemplate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTitle
            // 
            lblTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblTitle.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            lblTitle.Location = new System.Drawing.Point(74, 5);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new System.Drawing.Size(168, 20);
            lblTitle.TabIndex = 155;
            lblTitle.Text = "رنگ زمینه:";
            lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UcColorPicker
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(btnColorSearch);
            Controls.Add(lblColorTemplate);
            Controls.Add(lblTitle);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "UcColorPicker";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(243, 35);
            ResumeLayout(false);
        }

        #endregion

        internal System.Windows.Forms.Label lblColorTemplate;
        internal System.Windows.Forms.Label lblTitle;
        private UcButtons btnColorSearch;
    }
}
