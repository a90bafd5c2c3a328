/*
 * Feeds a DataGridView through a BindingSource in pages of 50 rows instead of binding the whole
 * list at once. Search replaces the bound rows with the first page of all items, or of the items
 * that pass word-by-word filters. The grid's Scroll handler appends the next page from the same
 * list once the user scrolls past 70 percent of the bound rows. SeachText is shared state: Search
 * leaves it empty or holding a word, and the scroll handler reads it to choose between Items and
 * SearchedItems.
 */
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.ExtendedControls
{
    public class LazySearchContorls<TItem, UContorl> : IDisposable where UContorl : DataGridView
    {
        public IEnumerable<TItem> Items
        {
            get;set;
        }

        /// <summary>
        /// Also true once the grid itself is disposed, which ends a Search that is still waiting or
        /// filtering.
        /// </summary>
        public bool IsDisposed { get { return isDisposed|| control.IsDisposed; }  private set { isDisposed = value; } }

        private readonly BindingSource bindingSource;

        public IEnumerable<TItem> SearchedItems { get; set; }

        private readonly UContorl control;

        public Func<TItem, bool> FirstExpresion { get; set; }

        public Func<TItem, bool> OtherExpresion { get; set; }

        public string SeachText { get; set; }
        private int perPage = 50;

        private bool isDisposed;
        private SemaphoreSlim addDataTogridSemaphor = new SemaphoreSlim(1, 1);

        #region Ctor

        public LazySearchContorls(List<TItem> items, UContorl control, BindingSource bindingSource)
        {
            this.bindingSource = bindingSource;
            this.Items = items;
            this.control = control;


            this.control.Scroll += ScrollBar_Scroll;


        }


        #endregion

        #region Methods


        public virtual void SetExpersions(Func<TItem, bool> firstExpresion,Func<TItem, bool> otherExpresion)
        {
            this.FirstExpresion = firstExpresion;
            this.OtherExpresion = otherExpresion;
        }

        private async void ScrollBar_Scroll(object sender, ScrollEventArgs e)
        {

            if(this.Items == null|| this.bindingSource == null|| this.Items.Count() == 0|| this.bindingSource.Count == 0)
                return;

            // The check is a percentage of the bound rows using integer division. With 50 rows,
            // NewValue 36 gives 3600 / 50 = 72 and loads the next page, while 35 gives exactly 70
            // and does not.
            if (((100 * e.NewValue) / this.bindingSource.Count) > 70)
            {
                // The semaphore lets only one handler at a time read bindingSource.Count and
                // append, so rapid scroll events cannot add the same slice twice.
                await this.addDataTogridSemaphor.WaitAsync();

                try
                {
                    // The comparison is in rows, so a final partial page is still appended.
                    var itemCount = this.Items.Count();
                    var bindingSourceCount = this.bindingSource.Count;
                    if (itemCount == bindingSourceCount)
                        return;
                  

                    if (string.IsNullOrEmpty(this.SeachText))
                    {
                         
                        // Skipping the bound count takes the rows after those already shown. In
                        // search mode, once every searched item is bound, Skip yields nothing and
                        // no rows are added.
                        this.AddToBindigSource(this.Items.Skip(this.bindingSource.Count).Take(this.perPage)
                        .ToList());
                        return;
                    }

                   
                    this.AddToBindigSource(this.SearchedItems.Skip(this.bindingSource.Count).Take(this.perPage)
                              .ToList());


                }
                finally
                {
                    this.addDataTogridSemaphor.Release();
                }

            }

        }

        private void AddToBindigSource(IEnumerable<TItem> items)
        {
            if (items != null)
                foreach (var item in items)
                {
                    this.bindingSource.Add(item);
                }
        }

        public virtual Task Search(string seachText, CancellationToken token, Func<TItem, bool> firstExpersion)
        {
            return this.Search(seachText, token, firstExpersion, this.OtherExpresion);
        }

        public virtual Task Search(string seachText, CancellationToken token)
        {
            return this.Search(seachText, token, this.FirstExpresion, this.OtherExpresion);
        }

        /// <summary>
        /// Cleans the text, waits until the grid has a window handle, then takes one of two paths.
        /// If there is no first filter or the cleaned text is empty, it shows the first page of all
        /// items. Otherwise it filters a copy of Items one word at a time, each filter narrowing
        /// the result of the one before. For "red car", "red" uses firstExpresion and "car" uses
        /// otherExpresion, or firstExpresion again when otherExpresion is null. The words come from
        /// the raw seachText, not the cleaned one.
        /// </summary>
        public virtual async Task Search(string seachText, CancellationToken token, Func<TItem, bool> firstExpresion, Func<TItem, bool> otherExpresion)
        {

            var fixedText = seachText?.FixString();
            this.SeachText = (fixedText == null ? null : Utilities.RemoveCharactersForLinkSearch(fixedText, "(1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ/-+()×@#_[].$&ابپتثجچحخدذرزژسشصضطظعغفقکگلمنوهئیءآاًهٔة )ـ,")) ?? "";

            // Polls every 200 ms and gives up on cancellation or disposal.
            while (!this.control.IsHandleCreated)
            {
                await Task.Delay(200);
                if (token.IsCancellationRequested || this.IsDisposed)
                    return;
            }


            this.FirstExpresion = firstExpresion;
            this.OtherExpresion = otherExpresion;

            if (this.FirstExpresion == null || string.IsNullOrEmpty(this.SeachText))
            {
                this.SetControlDataSource(this.Items.Take(this.perPage));
               
                return;
            }


            // Takes a snapshot of Items. Each Where call below runs at once, while SeachText
            // holds its word.
            this.SearchedItems = this.Items.ToList();


            var isFirst = true;
            foreach (var item in PacketParser.Text.SplitString(seachText, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
            {

                // Empty pieces from adjacent separators are skipped and leave SeachText and the
                // filtering unchanged.
                if (!string.IsNullOrEmpty(item))
                    this.SeachText = item;
                if (token.IsCancellationRequested || IsDisposed)
                    return ;

                if (!string.IsNullOrEmpty(item))
                    if (isFirst || this.OtherExpresion == null)
                    {
                        isFirst = false;
                        this.SearchedItems = this.SearchedItems?.Where(FirstExpresion).ToList();

                    }
                    else
                    {
                        this.SearchedItems = this.SearchedItems?.Where(this.OtherExpresion).ToList();

                    }


            }

            if (token.IsCancellationRequested || this.IsDisposed)
                return;
           
            // The filters have already run; this takes the first page.
            this.SetControlDataSource(this.SearchedItems.Take(this.perPage).ToList());

        }

        /// <summary>
        /// Calls itself again on the grid's UI thread when invoked from another thread. Setting
        /// DataSource replaces the bound rows, so paging restarts from this page. When Items is
        /// null or empty, the previous rows stay bound.
        /// </summary>
        private void SetControlDataSource(IEnumerable<TItem> items)
        {


            if (this.Items == null || this.Items.Count() == 0)
                return;

            if (this.control.InvokeRequired)
            {
                this.control.Invoke(new MethodInvoker(delegate {
              
                    SetControlDataSource(items); }));
                return;
            }

            this.bindingSource.DataSource = items;

        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Runs only once. Later calls, and calls made after the grid is disposed, return at once
        /// because IsDisposed covers both cases.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (this.IsDisposed)
                return;

            this.IsDisposed = true;

            this.Items = null;
            this.SearchedItems = null;
            this.bindingSource.DataSource = null;
            this.FirstExpresion = null;
            this.OtherExpresion = null;
        }

     
        #endregion

    }
}
