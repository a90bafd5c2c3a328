/*
 * Edits the list of queries attached to a prompt, with one UcAIPromptQuery editor per query
 * stacked in a scrolling top-down panel. LoadDataAsync builds the editors from Prompt.Query on the
 * UI thread once the window handle exists, picAdd appends blank editors, and each editor's delete
 * request removes it by Guid. Edits reach the prompt only when FetchDataAsync rebuilds
 * Prompt.Query from the valid editors. Closing the form disposes it, and Dispose unhooks the
 * delete handlers.
 */
using EntityCache.Business.AI;
using FormCustom.UC;
using PacketParser;
using PacketParser.AI.Records;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.AI.AIPrompt.SubForms
{
    public partial class frm03_AIPropmtQueries : frmAIPromptBaseForm
    {
        /// <summary>
        /// Hides the base property so the load loop also stops once Dispose has started, since
        /// _isDisposed is set before base.Dispose runs.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;   
        private bool _isDisposed;
        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                var tempList = Prompt?.Query;
                // A null Prompt, a null list or an empty list all give one blank query: for null,
                // `!null` is null and `?? true` makes the test true.
                if (!tempList?.Any() ?? true)
                    tempList = new List<AIQuery> { new AIQuery() };

                // BeginInvoke needs a window handle, so poll every 100 ms until one exists or the
                // form is disposed or cancelled; after ConfigureAwait(false) the code may be off
                // the UI thread, which is why the UI work is marshalled below.
                while (!IsDisposed && !token.IsCancellationRequested && !IsHandleCreated)
                    await Task.Delay(100).ConfigureAwait(false);

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke(new Action(() =>
                {
                    // Checked again because the queued delegate runs later and the form may have
                    // closed in between.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        picAdd.Init(Utilities.GetTranslate("افزودن کوئری"), AccountingDal.Settings.ApllicationSettings.APPSettings.RegularFont);
                        // Clearing first means a repeated load replaces the editors instead of
                        // adding a second set.
                        pnlContent.Controls.Clear();
                        foreach (var item in tempList)
                        {
                            var productPQTypAddNew = new UserControls.UcAIPromptQuery();
                            productPQTypAddNew.Init(this.ContextGuid, item);
                            productPQTypAddNew.OnDeleteRequest += Uc_OnDeleteRequest;
                            productPQTypAddNew.Width = pnlContent.Width - 30;

                            pnlContent.Controls.Add(productPQTypAddNew);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public frm03_AIPropmtQueries(string contextGuid, AIPromptBusiness propmt) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Prompt = propmt;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private Task Uc_OnDeleteRequest(Guid guid)
        {
            try
            {
                // An empty Guid never matches an editor, so it returns without touching the panel.
                if (guid == Guid.Empty)
                    return Task.CompletedTask;

                foreach (var item in pnlContent.Controls)
                {
                    var uc = item as UserControls.UcAIPromptQuery;
                    if (uc == null)
                        continue;
                    if (uc.Guid != guid)
                        continue;
                    pnlContent.Controls.Remove(uc);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;
        }

        public override async Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                // The list is replaced, not appended to, so the prompt holds only what is
                // collected now; editors whose DataIsValid is false are dropped, and with none
                // valid the list ends empty. This reads controls, so call it on the UI thread.
                Prompt.Query = new List<AIQuery>();

                foreach (var item in pnlContent.Controls)
                {
                    if (item == null)
                        continue;

                    var uc = item as UserControls.UcAIPromptQuery;
                    if (uc == null || !uc.DataIsValid)
                        continue;

                    // New AIQuery objects are built, carrying only Query and Title from each
                    // editor.
                    Prompt.Query.Add(new AIQuery
                    {
                        Query = uc.Query,
                        Title = uc.Title
                    });
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Makes the second call a no-op, since closing the form calls Dispose and the
                // framework may call it again.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                foreach (var item in pnlContent.Controls)
                {
                    if (item == null)
                        continue;
                    var uc = item as UserControls.UcAIPromptQuery;
                    if (uc == null)
                        continue;
                    // Unsubscribing drops each editor's reference back to this form.
                    uc.OnDeleteRequest -= Uc_OnDeleteRequest;
                }
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        #region Events
        private void frm01_ProductPublicInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void picAdd_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Same setup as the load path, but with a blank query.
                var productPQTypAddNew = new UserControls.UcAIPromptQuery();
                productPQTypAddNew.Init(this.ContextGuid, new AIQuery());
                productPQTypAddNew.OnDeleteRequest += Uc_OnDeleteRequest;
                productPQTypAddNew.Width = pnlContent.Width - 30;

                pnlContent.Controls.Add(productPQTypAddNew);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion
    }
}
