 /*
  * Hosts the online-shop user control for one product. It keeps a dictionary of the product's file
  * records, which is shared with the caller and keyed by product Guid. LoadDataAsync passes that
  * dictionary to the control. FetchDataAsync first makes sure the dictionary holds this product's
  * files, using GetFileInfoAsync to load the active main picture and gallery pictures when no
  * entry exists. It then writes Sku, Slug and an SEO JSON block into the product. The constructor
  * must supply the product and dictionary before either method runs.
  */
 using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Products.Product.SubForms
{
    public partial class frm08_ProductOnlineShopInfo : frmProductBaseForm
    {
        #region -------------------------------------------------------------Props
        private bool _isDisposed;
        public bool IsDisposed => this._isDisposed || base.IsDisposed;
        public Dictionary<Guid,List<FileInfoBusiness>> FileInfoDictionary { get; private set; }

        #endregion
        #region -------------------------------------------------------------Functions
        public override Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                Task.Run(() =>
                {
                    // Not awaited: the method returns at once with a completed task, and failures
                    // inside InitAsync do not reach this catch.
                    return ucProductShopInfo1.InitAsync(base.ContextGuid, this.Product, FileInfoDictionary, token);
                });
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns the cached list for the product if one is present. Otherwise it builds the list
        /// with the main picture first and gallery pictures after. The default token equals
        /// CancellationToken.None, so callers that omit it cannot cancel the queries.
        /// </summary>
        private async Task<List<FileInfoBusiness>> GetFileInfoAsync(CancellationToken token = new CancellationToken())
        {
            try
            {
                if (FileInfoDictionary.TryGetValue(this.Product.Guid, out var lstFileInfo))
                {
                    // A key mapped to null raises an exception, which the outer catch logs and
                    // rethrows.
                    if(lstFileInfo == null)
                        throw new NullReferenceException("List on dictionaryOf FileInfo is null!!");

                    return lstFileInfo;
                }
                else
                {
                    var ret = new List<FileInfoBusiness>();

                    // add product image
                    var lstImages = await FileInfoBusiness.GetAsync(this.ContextGuid, this.Product.Guid, FileManagement_Parts.ProductPic, token);
                    // Only records with Status true count. SingleOrDefault throws if more than one
                    // active main picture exists, and a null query result simply adds nothing.
                    var image = lstImages?.Where(p => p.Status)
                        .SingleOrDefault();
                    if (image != null)
                        ret.Add(image);

                    var lstGallery = await FileInfoBusiness.GetAsync(this.ContextGuid, this.Product.Guid, FileManagement_Parts.OtherPrdPics, token);
                    var galleryList = lstGallery?.Where(p => p.Status);

                    if (galleryList != null && galleryList.Any())
                    {
                        //تصاویر گالری اضافه بشوند             
                        foreach (var item in galleryList)
                        {
                            // The check covers the main picture and every gallery item already
                            // added, so any repeated Guid aborts the build. For example, main
                            // picture A plus gallery items A and B throws on A.
                            if (ret.Any(x => x.Guid == item.Guid))
                            {
                                throw new ArgumentException("چطور شده که داره داده تکراری میگیره؟");
                            }
                            ret.Add(item);
                        }
                    }

                    // The list is cached only after all queries complete. If a query fails or is
                    // cancelled, nothing is cached and later calls query again.
                    this.FileInfoDictionary[Product.Guid] = ret;
                    return ret;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation passes through without logging. Any other exception is logged and
                // then rethrown to the caller.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        
        /// <summary>
        /// دریافت اطلاعات
        /// </summary>
        /// <param name="token"></param>
        public override async Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                //این متد برای لود کردن تصاویر در تب فیش انجام  می شود که اگر در این تب تغییری ایجاد نکردیم اجبارا لود تصاویر موجود انجام می شود تا باعث حذف تصاویر مدنظر نشود
                await GetFileInfoAsync(token);

                // Runs only after GetFileInfoAsync succeeds. If it throws, including on
                // cancellation, the catch below logs it and leaves Sku, Slug and SEO data
                // unchanged, yet the returned task still completes normally.
                this.Product.Sku = ucProductShopInfo1.Sku.WordPressFixSlugOrSku();
                this.Product.Slug = ucProductShopInfo1.Slug.WordPressFixSlugOrSku();

                var productSeoModel = new PacketParser.BusinessLayer.Models.Product.ProductSeoModel()
                {
                    SeoDescription = ucProductShopInfo1.SeoDescription,
                    SeoMainKeyWord = ucProductShopInfo1.SeoMainKeyWord,
                    SeoTitle = ucProductShopInfo1.SeoTitle,
                };
                // The three SEO fields are serialized to JSON and stored as a single metadata
                // value under the SeoModel key.
                this.Product.AddMetaData(ProductMetaKey.SeoModel,productSeoModel.ToStringJson());
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag limits cleanup to one run. The shop control is not disposed directly
                // here; it is disposed by the base as one of the form's child controls.
                if (_isDisposed)
                    return;
                _isDisposed = true;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #region -------------------------------------------------------------Constructor
        public frm08_ProductOnlineShopInfo(string contextGuid, ProductBusiness prd, Dictionary<Guid, List<FileInfoBusiness>> fileInfoDictionary) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                this.Product = prd;
                this.FileInfoDictionary = fileInfoDictionary;

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region -------------------------------------------------------------Events

        private void frm08_ProductOnlineShopInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose(true);
        }

        #endregion
    }
}
