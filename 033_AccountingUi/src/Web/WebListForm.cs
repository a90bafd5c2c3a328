using System;
using System.Collections;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser.EventArgs.WebApi;
using Serilog;

namespace AccountingUi.Web
{
    /// <summary>
    /// What the website-management lists that CLSWeb opens share: the stored web-service login they send with every
    /// call, a read-only grid filled from the site's service (LoadRowsAsync), Refresh (F5) and, where the list allows
    /// it, Delete (Del) of the current row.
    /// </summary>
    public abstract class WebListForm : CacheBaseForm
    {
        protected readonly string UserName;
        protected readonly string PassWord;
        protected readonly ENSource Source;
        protected readonly long AndroidIme;
        protected readonly DataGridView DGrid;
        protected readonly FlowLayoutPanel Buttons;

        protected WebListForm(string contextGuid, string title, string userName, string passWord, ENSource source,
            long androidIme, bool canDelete) : base(contextGuid)
        {
            UserName = userName;
            PassWord = passWord;
            Source = source;
            AndroidIme = androidIme;
            DGrid = ListFormParts.NewGrid();
            Buttons = ListFormParts.NewButtonBar();
            var btnRefresh = ListFormParts.NewButton("بازخوانی (F5)");
            btnRefresh.Click += async (s, e) => await ReloadAsync();
            Buttons.Controls.Add(btnRefresh);
            if (canDelete)
            {
                var btnDelete = ListFormParts.NewButton("حذف (Del)");
                btnDelete.Click += async (s, e) => await DeleteCurrentAsync();
                Buttons.Controls.Add(btnDelete);
            }
            Controls.Add(DGrid);
            Controls.Add(Buttons);
            ListFormParts.SetLook(this, title, 800, 500);
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.F5) await ReloadAsync();
                else if (e.KeyCode == Keys.Delete && canDelete) await DeleteCurrentAsync();
                else if (e.KeyCode == Keys.Escape) Close();
            };
        }

        /// <summary>The call's arguments: its key with the stored login, source and device.</summary>
        protected WebApiBaseEventArgs<T> Args<T>(T key) => new WebApiBaseEventArgs<T>(key, UserName, PassWord, Source, AndroidIme);

        /// <summary>The rows of the list; null where the service did not answer (the message is shown already).</summary>
        protected abstract Task<IList> LoadRowsAsync();

        /// <summary>Deletes the row on the site; the default has nothing to delete.</summary>
        protected virtual Task<WebResponse<bool>> DeleteAsync(object row) => Task.FromResult<WebResponse<bool>>(null);

        /// <summary>True where the service answered with success; else the reason is shown.</summary>
        protected bool Succeeded<T>(WebResponse<T> response)
        {
            if (response != null && response.HttpClietnStatusCode == HttpStatusCode.OK)
                return true;
            MessageBox.Show(this, response?.Description ?? "ارتباط با سرویس سایت برقرار نشد", Text,
                MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            return false;
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            await ReloadAsync();
        }

        protected async Task ReloadAsync()
        {
            try
            {
                var rows = await LoadRowsAsync();
                if (!IsDisposed && rows != null)
                    DGrid.DataSource = rows;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task DeleteCurrentAsync()
        {
            try
            {
                var row = DGrid.CurrentRow?.DataBoundItem;
                if (row == null || MessageBox.Show(this, "آیا از حذف ردیف انتخاب شده اطمینان دارید؟", Text,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2,
                        MessageBoxOptions.RightAlign) != DialogResult.Yes)
                    return;
                var response = await DeleteAsync(row);
                if (Succeeded(response) && response.Data)
                    await ReloadAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
