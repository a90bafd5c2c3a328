/*
 * Prepares a local product group for sending to WooCommerce as a product category. The constructor
 * fingerprints the setting-selected fields with CRC32 so HasChanges can compare them against
 * stored checksums. ProcessAsync then fills in the category's slug, description, name, parent and
 * image, querying WordPress for slug clashes and hashing the local picture file. Results and
 * errors come back in a ReturnedSaveFuncInfoWithValue rather than as exceptions, and progress
 * notes go into the caller's StringBuilder.
 */
using Force.Crc32;
using PacketParser.Entities;
using PacketParser;
using PacketParser.Entities.WordPress;
using System.Collections.Generic;
using WooCommerceNET.WooCommerce.v3;
using System.Text;
using System;
using System.Threading.Tasks;
using System.Threading;
using PacketParser.BusinessLayer;
using System.Linq;

namespace SharedWpApi.ChangeProcess
{
    public class WooSyncProductGroupProcess
    {

        /// <summary>
        /// Description, name and parent guid, in that order, each added only when enabled; these
        /// values are not lower-cased, so an edit that only changes case still changes the
        /// fingerprint.
        /// </summary>
        public List<string> Fileds { get; private set; } = new List<string>();
        public WooSyncProductGroupProcess(WooInstance wooInstance, WebPrdGroup prdgroup, long oldCrcFields, long oldCrcImage, WooSyncProductGroupSettings settings)
        {
            OldCrcFields = oldCrcFields;
            OldCrcImage = oldCrcImage;
            Prdgroup = prdgroup;
            if (settings.ChangeDescription)
                Fileds.Add(prdgroup.Description);
            if (settings.ChangeName)
                Fileds.Add(prdgroup.Name);
            if (settings.ChangeParent)
                Fileds.Add(prdgroup.ParentGuid.ToString());
            Settings = settings;
            var allFilds = string.Join(",", Fileds);
            // With every setting off, the joined string is empty; the CRC32 of no bytes is zero,
            // which HasChanges treats as no field change.
            CrcFields = Crc32Algorithm.Compute(Encoding.UTF8.GetBytes(allFilds));
            WooInstance = wooInstance;
        }

        public WooInstance WooInstance { get; private set; }
        public long CrcFields { get; private set; }
        public long CrcImage { get; private set; }
        private long OldCrcFields { get; set; }
        private long OldCrcImage { get; set; }

        /// <summary>
        /// CrcImage is assigned only inside ProcessAsync, so before that call only the field
        /// fingerprint can report a change.
        /// </summary>
        public bool HasChanges => (CrcFields > 0 && CrcFields != OldCrcFields) || (CrcImage > 0 && CrcImage != OldCrcImage && Settings.ChangePicture);
        public WebPrdGroup Prdgroup { get; private set; }
        public WooSyncProductGroupSettings Settings { get; private set; }

        /// <summary>
        /// newtCategory is modified in place and returned as ret.value. A failed slug lookup
        /// returns early with its error in ret and no value, and any exception is added to ret and
        /// logged with the progress marker.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ProductCategory>> ProcessAsync(StringBuilder sb, ProductCategory newtCategory, ProductCategory parentCategory, WebWooMapping existsMapping, CancellationToken token)
        {
            var line = 1;
            var ret = new ReturnedSaveFuncInfoWithValue<ProductCategory>();
            try
            {
                // The slug is rewritten when ChangeSlug is on or the category has no slug yet,
                // provided the group has a slug that differs from the current one.
                if ((Settings.ChangeSlug || string.IsNullOrEmpty(newtCategory.slug)) && !string.IsNullOrEmpty(Prdgroup.Slug) && newtCategory.slug != Prdgroup.Slug)
                {
                    sb.AppendLine($"تشخیص داده شده که Slug دسته بندی کالا تغییر کرده است\r\n"
                        + $"OldSlug:{Prdgroup.Slug}\r\n"
                        + $"NewSlug:{newtCategory.slug}");
                    sb.AppendLine($"✍️👀❤️\r\n" +
                        $"✍️👀❤️\r\n" +
                        $"✍️👀❤️\r\n" +
                        $"باید برای نامک جدید بررسی شود که آیا دسته بندی دیگری با این نامک در ورد پرس موجود هست یا خیر!");
                    string validNewSlug = "";
                    line = 2;
                    var addedPrefix = 0;
                    // Tries candidate slugs built from the group slug and a growing counter,
                    // querying WordPress for each one, until a candidate matches no existing
                    // category. Counter values 0 through 20 are tried; reaching 21 throws, which
                    // lands in the catch below. Cancellation is checked on each round.
                    do
                    {
                        if (addedPrefix > 20)
                            throw new StackOverflowException($"addedPrefix>50!!!\r\n" +
                                $"DepId:{WooInstance.DepId}"+
                                $"\nnewtCategory.slug:{newtCategory?.slug}\r\n" +
                                $"addedPrefix:{addedPrefix}\r\n" +
                                $"newtCategory:{newtCategory.ToStringJson(true)}\r\n" +
                                $"sb:{sb}");
                        line = 3;
                        token.ThrowIfCancellationRequested();
                        line = 4;
                        var newSlug = Text.WordPressFixSlugOrSku(Prdgroup.Slug, addedPrefix);
                        line = 5;
                        var getCategoryBySku = await WooInstance.Instance().Category_GetAll(WooInstance, newSlug, "", token);
                        line = 6;
                        ret.AddReturnedValue(getCategoryBySku);
                        line = 7;
                        // An error from the lookup is already merged into ret, so ret is returned
                        // as it stands.
                        if (ret.HasError) return ret;
                        line = 8;
                        var cat = getCategoryBySku.value?.Any();
                        if (cat == true)
                        {
                            sb.AppendLine($"❌❌❌❌❌❌❌❌❌❌\r\n" +
                                $"توی ورد پرس یک گروه کالا وجود داره که با این Slug تداخل داره به همین دلیل مجبوریم گروه کالا رو با نامک دیگری به ورد پرس ارسال کنیم.\r\n" +
                                $"\r\n" +
                                $"newSlug:{newSlug}\r\n" +
                                $"existsOnWpCategory:{getCategoryBySku.value?.FirstOrDefault().ToStringJson(true)}");
                            line = 9;
                            addedPrefix++;
                        }
                        else
                        {
                            sb.AppendLine($"توی ورد پرس گشتم هیچ گروه کالای دیگه ای پیدا نکردم که با این Slug تداخل داشته باشه. -  {newSlug}");
                            line = 10;
                            validNewSlug = newSlug;
                        }
                    } while (string.IsNullOrEmpty(validNewSlug));
                    newtCategory.slug = validNewSlug;
                    line = 11;
                }
                if (Settings.ChangeDescription && !string.IsNullOrEmpty(Prdgroup.Description))
                {
                    line = 12;
                    newtCategory.description = Prdgroup.Description;
                }
                line = 13;
                // The name is copied when ChangeName is on or the category has none, so a category
                // without a name always receives one.
                if (Settings.ChangeName || string.IsNullOrEmpty(newtCategory.name))
                    newtCategory.name = Prdgroup.Name;
                line = 14;
                // A parent is assigned when ChangeParent is on or the category has no id yet, and
                // only if a parent category was supplied.
                if ((Settings.ChangeParent || newtCategory?.id == null) && parentCategory != null)
                    newtCategory.parent = parentCategory.id;


                // Stops a category from being saved as its own parent. The two null fallbacks
                // differ, so two missing ids never match, while an id of 12 with a parent id of 12
                // throws.
                if ((uint)(newtCategory?.id ?? 0) == (uint)(parentCategory?.id ?? 10000))
                    throw new Exception(
                        $"دسته بندی ای که قرار است ذخیره شود شناسه والد و خودش یکسان هست\r\n" +
                        $"#NewCategoryId:{newtCategory?.id}\r\n" +
                        $"NewCatName:{newtCategory.name}\r\n" +
                        $"newCatParentId:{newtCategory.parent}\r\n" +
                        $"ParentName:{parentCategory?.name}\r\n" +
                        $"ParenId:{parentCategory?.id}\r\n" +
                        $"sb:{sb}");

                line = 15;
                // Pictures whose name is empty, or starts with noimage or notfound ignoring case,
                // are skipped.
                if (Settings.ChangePicture && !string.IsNullOrEmpty(Prdgroup.Pic) && !Prdgroup.Pic.ToLower().StartsWith("noimage") && !Prdgroup.Pic.ToLower().StartsWith("notfound"))
                {
                    // A picture string that already contains a particular host is used unchanged
                    // as the URL; otherwise the URL is resolved through Negasht for this
                    // instance's DepId. The URL is then mapped to a local file path.
                    var url = Prdgroup.Pic.ToLower().Contains("weldara.ir".ToLower()) ? Prdgroup.Pic : await Negasht.GetUrlAsync(PacketParser.Entities.FileManagement_Parts.PicPrdGroup, WooInstance.DepId, Prdgroup.Pic);
                    line = 15;
                    var path = await Negasht.WindowsPathAsync(url);
                    line = 16;
                    if (System.IO.File.Exists(path))
                    {
                        // The checksum covers the file bytes, and an image is attached only when
                        // that checksum differs from the Crc in the existing mapping, or when
                        // there is no mapping.
                        CrcImage = Crc32Algorithm.Compute(System.IO.File.ReadAllBytes(path));

                        if (CrcImage > 0 && !(existsMapping?.Crc == CrcImage))
                            newtCategory.image = UploadNewImage(newtCategory.name, Prdgroup.Pic, url);
                        line = 17;
                    }
                }
                ret.value = newtCategory;
            }
            catch (Exception exp)
            {
                ret.AddReturnedValue(exp);
                Serilog.Log.Error(exp, $"The Error Line Is {line}");
            }
            return ret;
        }

        /// <summary>
        /// Only builds the image description from the alt text, picture name and escaped URL; no
        /// network call happens here.
        /// </summary>
        static WooCommerceNET.WooCommerce.v2.ProductCategoryImage UploadNewImage(string name, string pic, string url)
        {
            return new WooCommerceNET.WooCommerce.v2.ProductCategoryImage()
            {

                alt = name ?? "",
                name = pic,
                src = Uri.EscapeUriString(url),
            };
        }
    }
}
