/*
 * Supplies the filter object for tax goods queries and two option lists whose entries are built
 * from translated labels. Each list includes the same all label that the Type and TaxableOrFree
 * setters check for. When that label, raw or translated, is assigned back to either property, the
 * setter stores an empty string instead, so a selection picked straight from a list reaches the
 * request without the label text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PacketParser.Entities.Accounting.TaxService
{
    public class TaxStuffRequest
    {
        private string _type;
        private string _taxableOrFree;

        public string Name { get; set; }
        public int? Page { get; set; }
        public int? Count { get; set; }
        public bool IsWebSite { get; set; }
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                // The comparison accepts both the untranslated label and the translated
                // name that GetAll offers.
                if (value == "< همه >" || value == "< همه >".GetTranslate())
                    _type = "";
                else
                    _type = value;
            }
        }

        public string TaxableOrFree
        {
            get
            {
                return _taxableOrFree;
            }
            set
            {
                // Same mapping as Type: either form of the all label becomes an empty string. Any
                // other value, null included, is stored unchanged.
                if (value == "< همه >" || value == "< همه >".GetTranslate())
                    _taxableOrFree = "";
                else
                    _taxableOrFree = value;
            }
        }
    }

    public class TaxStuffTaxType
    {
        public string Name { get; private set; }
        public TaxStuffTaxType(string name)
        {
            Name = name;
        }
        public static List<TaxStuffTaxType> GetAll()
        {
            try
            {
                // OrderBy compares the translated names with the current culture's string
                // ordering, so the all entry is not pinned to the first position.
                return new List<TaxStuffTaxType>() {
                    new TaxStuffTaxType("< همه >".GetTranslate()),
                    new TaxStuffTaxType("مشمول".GetTranslate()),
                    new TaxStuffTaxType("معاف".GetTranslate()) }.OrderBy(q => q.Name).ToList();
            }
            catch (Exception ex)
            {
                // A failure, for example in GetTranslate, is logged and rethrown, so the caller
                // never receives a partial list.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }

    public class TaxStuffIdType
    {
        public string Name { get; private set; }
        public TaxStuffIdType(string name)
        {
            Name = name;
        }
        public static List<TaxStuffIdType> GetAll()
        {
            try
            {
                // Same construction as TaxStuffTaxType.GetAll, but with five entries: the all
                // label and four other labels, all translated and then sorted by name.
                return new List<TaxStuffIdType>() {
                    new TaxStuffIdType("< همه >".GetTranslate()),
                new TaxStuffIdType("شناسه اختصاصی تولید داخل(کالا)".GetTranslate()),
                new TaxStuffIdType("شناسه عمومی تولید داخل(کالا)".GetTranslate()),
                new TaxStuffIdType("شناسه عمومی وارداتی(کالا)".GetTranslate()) ,
                new TaxStuffIdType("شناسه اختصاصی وارداتی(کالا)".GetTranslate())}.OrderBy(q => q.Name).ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
