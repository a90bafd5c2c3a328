/*
 * Builds an import dialog in code that loads the first worksheet of a chosen Excel file into a
 * read-only grid and saves one product per grid row. Each field's source column comes from a
 * numbered box in _columnBoxes, read through Col, where 0 means the field is not mapped. The add
 * button, or F5, walks the rows in order, asks CreateProductFromRowAsync for an item, saves it and
 * records its name in List_Names so later rows can detect duplicate names. Closing the form
 * cancels the token that group loading and every save receive.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Assistance;
using AccountingUi.Products.products_group;
using EntityCache.Business;
using ExcelDataReader;
using FormCustom;
using FormCustom.Excel;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Products.Excel
{
    /// <summary>
    /// افزودن / ویرایش کالاها از فایل اکسل: نخستین برگه فایل در جدول نشان داده می شود، کاربر شماره ستون هر
    /// فیلد را (از 1، خالی: ندارد) وارد می کند و هر ردیف با CreateProductFromRowAsync خوانده و با
    /// Excel_Products.SaveAsync ذخیره می شود. isAdd=false: کالاهای موجود (بر پایه کد) بروزرسانی می شوند.
    /// </summary>
    public partial class FRMProducts_AddExcel
    {
        /// <summary>
        /// Each Key is the lookup key used by Col, and the array order is the order the number
        /// boxes appear in the bottom panel.
        /// </summary>
        private static readonly (string Key, string Title)[] Columns =
        {
            ("Code", "[کد کالا]"), ("Name", "[نام کالا]"), ("Group", "[گروه کالا]"), ("Vahed", "[واحد کالا]"),
            ("Description", "[شرح]"), ("Lenght", "[طول]"), ("Width", "[عرض]"), ("Height", "[ارتفاع]"), ("Weight", "[وزن]"),
            ("Buy1", "[فی خرید ]1"), ("Buy2", "[فی خرید ]2"), ("Buy3", "[فی خرید ]3"), ("LastBuy", "[آخرین خرید]"),
            ("Sell1", "[فی فروش ]1"), ("Sell2", "[فی فروش ]2"), ("Sell3", "[فی فروش ]3"), ("Sell4", "[فی فروش ]4"),
            ("Sell5", "[فی فروش ]5"), ("Sell6", "[فی فروش ]6"), ("Sell7", "[فی فروش ]7"), ("Sell8", "[فی فروش ]8"),
            ("V2Name", "[نام واحد ]2"), ("V2QT", "[مقدار واحد ]2"), ("V2ID", "[شناسه واحد ]2"),
            ("V3Name", "[نام واحد ]3"), ("V3QT", "[مقدار واحد ]3"), ("V3ID", "[شناسه واحد ]3"),
            ("V4Name", "[نام واحد ]4"), ("V4QT", "[مقدار واحد ]4"), ("V4ID", "[شناسه واحد ]4"),
            ("Tec1", "[مشخصه فنی ]1"), ("Tec2", "[مشخصه فنی ]2"), ("Tec3", "[مشخصه فنی ]3"), ("Tec4", "[مشخصه فنی ]4"),
            ("Tec5", "[مشخصه فنی ]5"), ("Tec6", "[مشخصه فنی ]6"), ("Tec7", "[مشخصه فنی ]7"), ("Tec8", "[مشخصه فنی ]8"),
            ("Min", "[نقطه سفارش]"), ("VisitorPercent", "[درصد بازاریابی]"), ("Sku", "Sku"), ("Slug", "Slug"),
            ("TaxName", "[نام مالیاتی]"), ("TaxCode", "[کد مالیاتی]"), ("TaxPercent", "[درصد مالیات]"),
            ("PicFilePath", "[آدرس تصویر]"), ("PicFilePath2", "[آدرس تصویر ]2"), ("PicFilePath3", "[آدرس تصویر ]3"),
            ("Barcode1", "[بارکد ]1"), ("Barcode2", "[بارکد ]2"), ("Barcode3", "[بارکد ]3"), ("Barcode4", "[بارکد ]4"),
            ("Barcode5", "[بارکد ]5"),
        };

        /// <summary>
        /// Filled once by InitializeComponent, one box per Columns entry.
        /// </summary>
        private readonly Dictionary<string, UcExcellValue> _columnBoxes = new Dictionary<string, UcExcellValue>();
        /// <summary>
        /// Cancelled on FormClosed, and passed both to SetGroup and to each row's SaveAsync.
        /// </summary>
        private readonly CancellationTokenSource _token = new CancellationTokenSource();
        private IEnumerable<PrdGroupBusiness> lst_PrdGroup;

        private DataGridView DGrid;
        private TextBox TXTFile_Address;
        private Button BTNSelectFile;
        private Button BTNAdd_List;
        private Label LblState;
        private ComboBox CMBDuplicateName;
        private ComboBox CMBDuplicateCode;
        private ComboBox CMBNoCode;
        private CheckBox CBGroup;
        private ComboBox CmbGroup;
        private Button BtnMore;
        private BindingSource ProductsgroupBindingSource;

        /// <summary>true: افزودن کالاهای تازه؛ false: بروزرسانی کالاهای موجود با کد ستون کد</summary>
        public bool IsAdd { get; }
        public EnProductType ProductType { get; }
        /// <summary>نام کالاهایی که در همین بارگذاری ذخیره شده اند (برای کنار گذاشتن نام تکراری)</summary>
        public List<string> List_Names { get; } = new List<string>();
        /// <summary>
        /// Group name used for rows that have no group.
        /// </summary>
        private static string EMPName => ExcellManager.EmptyName;
        /// <summary>
        /// Guid.Empty when nothing is selected or SelectedValue is not a Guid, for example before
        /// the group list has been bound.
        /// </summary>
        private Guid SelectedGroupGuid => CmbGroup.SelectedValue is Guid g ? g : Guid.Empty;

        #region ستون ها (شماره ستون در اکسل از 1؛ 0: ندارد)
        /// <summary>
        /// An unknown key gives 0, the same as an unmapped field. For example, if the user types 2
        /// in the Name box, Col("Name") returns 2, which is the grid column headed "2".
        /// </summary>
        private int Col(string key) => _columnBoxes.TryGetValue(key, out var uc) ? uc.Value : 0;
        private int Col_Code => Col("Code"); private int Col_Name => Col("Name"); private int Col_Group => Col("Group");
        private int Col_Vahed => Col("Vahed"); private int Col_Description => Col("Description");
        private int Col_Lenght => Col("Lenght"); private int Col_Width => Col("Width");
        private int Col_Height => Col("Height"); private int Col_Weight => Col("Weight");
        private int Col_Buy1 => Col("Buy1"); private int Col_Buy2 => Col("Buy2"); private int Col_Buy3 => Col("Buy3");
        private int Col_LastBuy => Col("LastBuy");
        private int Col_Sell1 => Col("Sell1"); private int Col_Sell2 => Col("Sell2"); private int Col_Sell3 => Col("Sell3");
        private int Col_Sell4 => Col("Sell4"); private int Col_Sell5 => Col("Sell5"); private int Col_Sell6 => Col("Sell6");
        private int Col_Sell7 => Col("Sell7"); private int Col_Sell8 => Col("Sell8");
        private int Col_V2Name => Col("V2Name"); private int Col_V2QT => Col("V2QT"); private int Col_V2ID => Col("V2ID");
        private int Col_V3Name => Col("V3Name"); private int Col_V3QT => Col("V3QT"); private int Col_V3ID => Col("V3ID");
        private int Col_V4Name => Col("V4Name"); private int Col_V4QT => Col("V4QT"); private int Col_V4ID => Col("V4ID");
        private int Col_Tec1 => Col("Tec1"); private int Col_Tec2 => Col("Tec2"); private int Col_Tec3 => Col("Tec3");
        private int Col_Tec4 => Col("Tec4"); private int Col_Tec5 => Col("Tec5"); private int Col_Tec6 => Col("Tec6");
        private int Col_Tec7 => Col("Tec7"); private int Col_Tec8 => Col("Tec8");
        private int Col_Min => Col("Min"); private int Col_VisitorPercent => Col("VisitorPercent");
        private int Col_Sku => Col("Sku"); private int Col_Slug => Col("Slug");
        private int Col_TaxName => Col("TaxName"); private int Col_TaxCode => Col("TaxCode");
        private int Col_TaxPercent => Col("TaxPercent");
        private int Col_PicFilePath => Col("PicFilePath"); private int Col_PicFilePath2 => Col("PicFilePath2");
        private int Col_PicFilePath3 => Col("PicFilePath3");
        private int Col_Barcode1 => Col("Barcode1"); private int Col_Barcode2 => Col("Barcode2");
        private int Col_Barcode3 => Col("Barcode3"); private int Col_Barcode4 => Col("Barcode4");
        private int Col_Barcode5 => Col("Barcode5");
        #endregion

        /// <summary>
        /// IsAdd must be set before InitializeComponent, because the window title and the add
        /// button text are chosen from it.
        /// </summary>
        public FRMProducts_AddExcel(string contextGuid, bool isAdd, EnProductType prdType) : base(contextGuid)
        {
            IsAdd = isAdd;
            ProductType = prdType;
            InitializeComponent();
            // The group list is loaded on Load with the form's token.
            Load += async (s, e) => await SetGroup(_token.Token);
        }

        /// <summary>
        /// Controls are added with DGrid first and the top panel last, so WinForms docks the top,
        /// bottom, options and column panels before the grid, and the Fill grid takes whatever
        /// space is left. The group combo and its button start disabled and follow the checkbox.
        /// </summary>
        private void InitializeComponent()
        {
            Text = IsAdd ? "[افزودن کالاها از فایل Excel]" : "[ویرایش کالاها از فایل Excel]";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            KeyPreview = true;
            Size = new Size(900, 700);
            ProductsgroupBindingSource = new BindingSource();

            var top = new Panel { Dock = DockStyle.Top, Height = 34 };
            TXTFile_Address = new TextBox { Dock = DockStyle.Fill, ReadOnly = true };
            BTNSelectFile = new Button { Dock = DockStyle.Left, Width = 40, Text = "..." };
            top.Controls.Add(TXTFile_Address);
            top.Controls.Add(BTNSelectFile);
            top.Controls.Add(new Label { Dock = DockStyle.Right, Width = 120, Text = "[آدرس فایل اکسل]:", TextAlign = ContentAlignment.MiddleLeft });

            DGrid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, ReadOnly = true };

            var columns = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 200, AutoScroll = true };
            foreach (var (key, title) in Columns)
            {
                var uc = new UcExcellValue { Title = title, Width = 160, Height = 29 };
                _columnBoxes[key] = uc;
                columns.Controls.Add(uc);
            }

            var options = new TableLayoutPanel { Dock = DockStyle.Bottom, Height = 130, ColumnCount = 3, RowCount = 4 };
            options.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170));
            options.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            options.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 40));
            CMBDuplicateName = NewCombo("حذف کالاهای با نام تکراری در لیست", "حذف کالاهای با نام تکراری در سایر لیست ها", "افزودن کالاهای لیست بدون درنظر گرفتن تکراری بودن");
            CMBDuplicateCode = NewCombo("حذف کالاهای با کد تکراری", "کدگذاری مجدد کالاهای با کد تکراری", "بروزرسانی کالای جاری");
            CMBNoCode = NewCombo("حذف کالاهای فاقد کد", "کدگذاری مجدد کالاهای فاقد کد");
            CmbGroup = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false, DataSource = ProductsgroupBindingSource, DisplayMember = nameof(PrdGroupBusiness.Name), ValueMember = nameof(PrdGroupBusiness.Guid) };
            CBGroup = new CheckBox { Dock = DockStyle.Fill, Text = "[گـــــروه کـــــــــالا]:" };
            BtnMore = new Button { Dock = DockStyle.Fill, Text = "...", Enabled = false };
            options.Controls.Add(new Label { Dock = DockStyle.Fill, Text = "[کالاهای با نام تکراری]:", TextAlign = ContentAlignment.MiddleLeft }, 0, 0);
            options.Controls.Add(CMBDuplicateName, 1, 0);
            options.Controls.Add(new Label { Dock = DockStyle.Fill, Text = "[کالاهای با  کد تکراری]:", TextAlign = ContentAlignment.MiddleLeft }, 0, 1);
            options.Controls.Add(CMBDuplicateCode, 1, 1);
            options.Controls.Add(new Label { Dock = DockStyle.Fill, Text = "[کالاهای فـــــــاقد کــد]:", TextAlign = ContentAlignment.MiddleLeft }, 0, 2);
            options.Controls.Add(CMBNoCode, 1, 2);
            options.Controls.Add(CBGroup, 0, 3);
            options.Controls.Add(CmbGroup, 1, 3);
            options.Controls.Add(BtnMore, 2, 3);

            var bottom = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            BTNAdd_List = new Button { Dock = DockStyle.Left, Width = 220, Text = IsAdd ? "[افزودن به لیست کالاها](F5)" : "[بروزرسانی کالاها](F5)" };
            LblState = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            bottom.Controls.Add(LblState);
            bottom.Controls.Add(BTNAdd_List);

            Controls.Add(DGrid);
            Controls.Add(columns);
            Controls.Add(options);
            Controls.Add(bottom);
            Controls.Add(top);

            BTNSelectFile.Click += BTNSelectFile_Click;
            BTNAdd_List.Click += BTNAdd_List_Click;
            BtnMore.Click += BtnMore_Click;
            CBGroup.CheckedChanged += (s, e) => CmbGroup.Enabled = BtnMore.Enabled = CBGroup.Checked;
            KeyDown += FRMProducts_AddExcel_KeyDown;
            FormClosed += (s, e) => _token.Cancel();
        }

        /// <summary>
        /// No item is preselected, so SelectedIndex stays -1 until the user chooses. The
        /// row-reading code compares these indexes, and -1 matches none of its option cases.
        /// </summary>
        private static ComboBox NewCombo(params object[] items)
        {
            var cmb = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            cmb.Items.AddRange(items);
            return cmb;
        }

        /// <summary>متن خانه ستون col (از 1) در ردیف index؛ ستون 0 یا خانه خالی: ""</summary>
        private string GetValue(int col, int index) => ExcellManager.GetValue(DGrid, col, index);

        /// <summary>
        /// Uses the same column numbering as GetValue.
        /// </summary>
        private decimal GetValue_Decimal(int col, int index) => ExcellManager.GetDecimalValue(DGrid, col, index);

        /// <summary>
        /// فایل تصویر ردیف برای کالای guid؛ نشانی نسبی از پوشه Pictures کنار برنامه خوانده می شود. فایل
        /// نایافته یا ناخوانا: null (ردیف بی تصویر ذخیره می شود)
        /// </summary>
        private async Task<FileInfoBusiness> GetImageAsync(Guid guid, string filePath, FileManagement_Parts part)
        {
            try
            {
                // An empty path returns before any disk access.
                if (string.IsNullOrEmpty(filePath))
                    return null;
                // A path that is not found as given is retried under the Pictures folder next to
                // the program. For example, "a.jpg" becomes StartupPath\Pictures\a.jpg.
                // Path.Combine keeps an absolute path unchanged, so a missing absolute path fails
                // the next check.
                if (!File.Exists(filePath))
                    filePath = Path.Combine(Application.StartupPath, "Pictures", filePath);
                if (!File.Exists(filePath))
                    return null;
                // The record gets a new Guid of its own, while guid ties it to the product.
                var file = new FileInfoBusiness(ContextGuid) { Guid = Guid.NewGuid() };
                var ret = await FileInfoCreator.CreateFileInfo(ContextGuid, file, filePath, ENCompressedMode.None, guid, part);
                // On error the image is dropped and the row is still saved without it.
                return ret.HasError ? null : file;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        /// <summary>نخستین برگه فایل؛ ردیف نخست عنوان ستون هاست و سرستون ها شماره ستون (از 1) را نشان می دهند</summary>
        private void LoadSheet(string fileName)
        {
            try
            {
                // File.Open with only an access argument opens without sharing, so a file held
                // open elsewhere throws here and is reported by the catch.
                using var stream = File.Open(fileName, FileMode.Open, FileAccess.Read);
                using var reader = ExcelReaderFactory.CreateReader(stream);
                // UseHeaderRow makes the sheet's first row the column names, so grid row 0 is the
                // sheet's second row.
                var result = reader.AsDataSet(new ExcelDataSetConfiguration
                {
                    ConfigureDataTable = _ => new ExcelDataTableConfiguration { UseHeaderRow = true }
                });
                // Only the first sheet is used. A workbook with no tables clears the grid.
                DGrid.DataSource = result.Tables.Count > 0 ? result.Tables[0] : null;
                // Headers are renumbered from 1 so the user can type these numbers into the column
                // boxes.
                for (var i = 0; i < DGrid.Columns.Count; i++)
                    DGrid.Columns[i].HeaderText = $"{i + 1}";
                LblState.Text = $"{DGrid.RowCount}";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                this.ShowError(ex.Message);
            }
        }

        private void BTNSelectFile_Click(object sender, EventArgs e)
        {
            try
            {
                using var ofd = new OpenFileDialog { Multiselect = false, Filter = "Excel|*.xlsx;*.xls;*.xlsb|*.*|*.*" };
                this.CheckVisibility();
                if (ofd.ShowDialog(this) != DialogResult.OK)
                    return;
                TXTFile_Address.Text = ofd.FileName;
                // LoadSheet reports its own errors.
                LoadSheet(ofd.FileName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BtnMore_Click(object sender, EventArgs e)
        {
            try
            {
                using var frm = new frmProductGroupMainNew(ContextGuid);
                this.CheckVisibility();
                // Cancelling, or closing the dialog without a current group, leaves the selection
                // unchanged.
                if (frm.ShowDialog(this) != DialogResult.OK || (frm.CurrentGroup?.Guid ?? Guid.Empty) == Guid.Empty)
                    return;
                CmbGroup.SelectedValue = frm.CurrentGroup.Guid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// هر ردیف جدول خوانده و ذخیره می شود؛ ردیف هایی که خواننده کنار می گذارد (null) شمرده نمی شوند و خطای
        /// هر ردیف گردآوری و در پایان نشان داده می شود. بی خطا: پنجره با OK بسته می شود
        /// </summary>
        private async void BTNAdd_List_Click(object sender, EventArgs e)
        {
            // The button stays disabled for the whole run, so a second click or F5 during the
            // awaits returns here.
            if (!BTNAdd_List.Enabled)
                return;
            // Collects the errors of all rows, so one failing row does not stop the rest.
            var ret = new ReturnedSaveFuncInfo();
            BTNAdd_List.Enabled = false;
            try
            {
                if (DGrid.RowCount == 0)
                {
                    this.ShowError(PacketParser.Utilities.GetTranslate("هیچ داده ای جهت ثبت وجود ندارد"));
                    return;
                }
                // Only in add mode: with no code column and the first no-code option chosen, the
                // user is told to map a code column or pick renumbering before anything is saved.
                if (Col_Code <= 0 && CMBNoCode.SelectedIndex == 0 && IsAdd)
                {
                    this.ShowError(PacketParser.Utilities.GetTranslate("در این حالت کد کالا نمی تواند خالی باشد . لطفا یا کد کالا را پر نمایید و یا گزینه کد گذاری مجدد کالاهای فاقد کد را انتخاب کنید"));
                    return;
                }
                // Cleared so each run tracks duplicate names from scratch.
                List_Names.Clear();
                int saved = 0;
                for (var i = 0; i < DGrid.RowCount; i++)
                {
                    // A null item is skipped without a save, without counting and without a label
                    // update.
                    var item = await CreateProductFromRowAsync(i);
                    if (item == null)
                        continue;
                    var res = await item.SaveAsync(_token.Token);
                    if (res.HasError)
                        ret.AddReturnedValue(res);
                    else
                    {
                        saved++;
                        // Only names that saved successfully are recorded, so a failed row does
                        // not block a later row with the same name.
                        List_Names.Add(item.Product.Name);
                    }
                    // For example, after the fifth of ten rows with three saved, the label reads
                    // "5 / 10 (3)".
                    LblState.Text = $"{i + 1} / {DGrid.RowCount} ({saved})";
                }
                // On any row error the form stays open, and rows already saved remain saved.
                if (ret.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(ret, Text);
                    return;
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The errors of earlier rows are shown together with this exception.
                ret.AddReturnedValue(ex);
                await this.ShowReturnedSavedFuncInfoAsync(ret, Text);
            }
            finally
            {
                // The form may already be disposed after Close, so the button is only re-enabled
                // on a live form.
                if (!IsDisposed)
                    BTNAdd_List.Enabled = true;
            }
        }

        private void FRMProducts_AddExcel_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview lets the form see these keys before the focused control. Escape closes
            // with Cancel, and F5 goes through PerformClick and therefore the same enabled guard
            // as a click.
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            else if (e.KeyCode == Keys.F5)
                BTNAdd_List.PerformClick();
        }
    }
}
