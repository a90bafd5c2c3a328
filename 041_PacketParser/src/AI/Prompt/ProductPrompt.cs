/*
 * Builds the Persian-language request text for one web product. The constructor checks and stores
 * the product, an optional description of the WordPress item already defined for it, and the site
 * address. The Prompt getter then joins these with fixed instructions that ask for a reply made
 * only of a JSON object with five filled content and SEO fields.
 */
using System;

namespace PacketParser.AI.Prompt
{
    public class ProductPrompt : BasePrompt
    {
        public int MaxTokens { get; set; }
        public double Temperature { get; set; }
	
        private Entities.WebProduct _prd;
        private string _existsOnWp;
		private string _url;

		/// <summary>
		/// Rejects a null product, or one whose name is null, empty or whitespace, because
		/// prd?.Name yields null for a null product. existsOnWp and url are stored without any
		/// check.
		/// </summary>
		public ProductPrompt(Entities.WebProduct prd, string existsOnWp , string url, int maxTokens = 1000, double temperature = 0.7)
            : base(maxTokens, temperature)
        {
            if (string.IsNullOrWhiteSpace(prd?.Name))
                throw new ArgumentException("نام محصول نمی\u200Cتواند خالی باشد.");

            _prd = prd;
			_existsOnWp = existsOnWp;
			_url = url;
			MaxTokens = maxTokens;
            Temperature = temperature;
        }

        public override string Prompt
        {
            get
            {
                return "کالایی با نام \"" + _prd.Name + "\" دارم. مشخصات کامل کالا:" + _prd.ToStringJson(false) + "\r\n" +

									(!string.IsNullOrEmpty(_existsOnWp)  ? "مشخصات کالای تعریف شده فعلی در وردپرس: "  + _existsOnWp + "\r\n" : "")  +

									"آدرس وب سایت من که کالا رو توش درج میکنم:" + _url + "\r\n"+

								"خروجی باید فقط و فقط یک JSON معتبر باشد و هیچ متن، توضیح، توضیح اضافه یا علامت دیگری قبل یا بعد از JSON نوشته نشود." +
								" ساختار JSON باید دقیقاً به شکل زیر باشد و همه\u200Cی فیلدها باید مقداردهی شوند:" +
								" {\"FullContent\":\"\",\"QuickContent\":\"\",\"SeoTitle\":\"\",\"SeoDescription\":\"\",\"SeometaKey\":\"\"}" +
								" راهنما:" +
								" - FullContent: متن کامل محصول شامل H1 و H2." +
								" - QuickContent: خلاصه\u200Cای کوتاه و دقیق از محصول." +
								" - SeoTitle: عنوان سئو که شامل نام محصول باشد." +
								" - SeoDescription: توضیح سئو شامل نام محصول و ویژگی\u200Cهای کلیدی." +
								" - SeometaKey: کلمات کلیدی سئو که شامل نام محصول باشند." +
								" ممنوعیت\u200Cها:" +
								" - هیچ متن یا کاراکتر اضافی خارج از JSON ننویس." +
								" - هیچ تصویر یا لینک اضافه نکن مگر مطمئن باشی واقعی و معتبر است." +
								" - در صورت شک داشتن به لینک، هیچ لینکی تولید نکن.";
            }
        }

        public override string ToString()
        {
            return $"ProductPrompt: {_prd?.Name}, MaxTokens: {MaxTokens}, Temperature: {Temperature}";
        }
    }
}
