/*
 * Extends WebNews with a Checked flag and TypeNews, a Persian display label chosen from Type.
 */
using PacketParser.Entities;
using System;

namespace AccountingUi.SiteManagement
{
    public class News : WebNews
    {
        private bool _checked;
        public News()
        {

        }
        public bool Checked { get => _checked; set => _checked = value; }
        /// <summary>
        /// Each of the four named NewsType values gets its own label. Any other value falls through
        /// to the default label.
        /// </summary>
        public string TypeNews
        {
            get
            {
                switch (Type)
                {
                    case NewsType.Normal:
                        return "عادی";
                    case NewsType.Article:
                        return "مقاله";
                    case NewsType.Notice_General:
                        return "اطلاعیه عمومی";
                    case NewsType.Superior:
                        return "برتر";
                    default:
                        return "هیچ کدام";

                }
            }
        }
    }
}
