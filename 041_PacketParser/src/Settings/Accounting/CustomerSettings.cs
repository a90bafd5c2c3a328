/*
 * Holds the customer options: caption strings for contact and address fields, flags for which
 * fields appear in the grid, window size, code creation and suggestion, name entry, per-field save
 * rules and search defaults. Most members are auto-properties whose initializer matches their
 * DefaultValue attribute, the value that XmlSerializer and property grids treat as the default.
 * Only CustomerMotefaregheList is derived: it parses CustomerMotefaregheGuidList on each read and
 * has no setter, so the string is the stored form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PacketParser.Entities;

namespace PacketParser.Settings.Accounting
{
    /// <summary>
    ///     تنظیمات حساب و مشتریان نرم افزار ابتدایی مفید
    /// </summary>
    public class CustomerSettings
    {
        /// <summary>
        /// Desc has no storage of its own; it reads and writes Description, so a value set through
        /// either name shows through both.
        /// </summary>
        [DefaultValue("توضیحات")]
        public string Desc { get => Description; set => Description = value; }


        [DefaultValue("تلفن منزل")]
          public string HomeTell { get; set; } = "تلفن منزل";
        [DefaultValue("تلفن محل کار")]
        public string WorkTell { get; set; } = "تلفن محل کار";
        [DefaultValue("همراه 1")]
        public string Mob1 { get; set; } = "همراه 1";
        [DefaultValue("همراه 2")]
        public string Mob2 { get; set; } = "همراه 2";
        [DefaultValue("آدرس منزل")]
        public string HomeAddress { get; set; } = "آدرس منزل";
        [DefaultValue("محل کار")]
        public string WorkAddress { get; set; } = "محل کار";
        [DefaultValue("فکس")]
        public string Fax { get; set; } = "فکس";
        [DefaultValue("تلفن 1")]
        public string Tell1 { get; set; } = "تلفن 1";
        [DefaultValue("تلفن 2")]
        public string Tell2 { get; set; } = "تلفن 2";
        [DefaultValue("تلفن 3")]
        public string Tell3 { get; set; } = "تلفن 3";
        [DefaultValue("تلفن 4")]
        public string Tell4 { get; set; } = "تلفن 4";
        [DefaultValue("تلفن 5")]
        public string Tell5 { get; set; } = "تلفن 5";
        [DefaultValue("تلفن 6")]
        public string Tell6 { get; set; } = "تلفن 6";
        [DefaultValue("تلفن 7")]
        public string Tell7 { get; set; } = "تلفن 7";
        [DefaultValue("تلفن 8")]
        public string Tell8 { get; set; } = "تلفن 8";
        [DefaultValue("تلفن 9")]
        public string Tell9 { get; set; } = "تلفن 9";
        [DefaultValue("تلفن 10")]
        public string Tell10 { get; set; } = "تلفن 10";
        [DefaultValue("کد پستی")]
        public string Zip { get; set; } = "کد پستی";
        [DefaultValue("توضیحات")]
        public string Description { get; set; } = "توضیحات";
        [DefaultValue(true)]
        public bool IsFullScreen { get; set; } = true;
        /// <summary>
        /// DisplayWidth and DisplayHeight have no DefaultValue attribute, so XmlSerializer always
        /// writes them, even at 800 by 600.
        /// </summary>
        public int DisplayWidth { get; set; } = 800;
        public int DisplayHeight { get; set; } = 600;
        /// <summary>
        /// Comma-separated text behind CustomerMotefaregheList; since the list has no setter,
        /// changes must be written here.
        /// </summary>
        [DefaultValue("")]
        public string CustomerMotefaregheGuidList { get; set; } = "";
        /// <summary>
        /// Rebuilt from the string on every get, so each read allocates a new list and edits made
        /// to that list are lost.
        /// </summary>
        public List<Guid> CustomerMotefaregheList
        {
            get
            {
                // A null string stops the ?. chain and gives null; any other string splits into at
                // least one item.
                var lst = CustomerMotefaregheGuidList?.Split(',')?.ToList();
                // Only a null string returns null here; an empty string splits into one empty item
                // that fails to parse, which gives an empty list.
                if (lst == null || lst.Count <= 0) return null;

                // Wrapping characters are stripped first, so items such as [guid], @guid or a
                // quoted guid parse as the bare guid.
                var replaceItems = new[] { "@", "[", "]", @"\", @"\ ", @" \", "\"" };
                var res = new List<Guid>();
                foreach (var item in lst)
                {
                    var g = item;
                    // Each pattern is removed everywhere in the item, in array order.
                    foreach (var ri in replaceItems) g = g.Replace(ri, string.Empty);

                    // Items that still fail to parse are skipped without error: "x,,y" with x and
                    // y valid gives two Guids, and duplicates are kept.
                    if (Guid.TryParse(g, out var result)) res.Add(result);
                }

                return res;
            }
        }
        [DefaultValue(false)]
        public bool DisplayTell1InGrid { get; set; }
        [DefaultValue(false)]
        public bool DisplayTell2InGrid { get; set; }
        [DefaultValue(false)]
        public bool DisplayMob1InGrid { get; set; }
        [DefaultValue(false)]
        public bool DisplayMob2InGrid { get; set; }
        [DefaultValue(false)]
        public bool DisplayAddress1InGrid { get; set; }
        [DefaultValue(false)]
        public bool DisplayAddress2InGrid { get; set; }
        [DefaultValue(false)]
        public bool DisplayFaxInGrid { get; set; }
        [DefaultValue(false)]
        public bool DisplayZipInGrid { get; set; }
        [DefaultValue(false)]
        public bool DisplayDescriptionInGrid { get; set; }
        [DefaultValue(false)]
        public bool DisplaySanad { get; set; }
        [DefaultValue(false)]
        public bool DisplayPic { get; set; }
        [DefaultValue(false)]
        public bool SuggestNextCode { get; set; }

        /// <summary>How the person window (FrmCustomerNew) makes a new person's code.</summary>
        public EnTafsilNumberCreatedMethod CustomerIdCreatedMethod { get; set; } = EnTafsilNumberCreatedMethod.Manual;

        /// <summary>Whether a government / other company's name is entered as name and family apart.</summary>
        public bool CompanyGuvermentalNameAndFamilySeperately { get; set; }

        public bool CompanyNonGuvermentalNameAndFamilySeperately { get; set; }
        /// <summary>
        /// How the next customer code is suggested (read and written by the coding settings form).
        /// </summary>
        [DefaultValue(EnSuggestionType.FillGaps)]
        public EnSuggestionType SuggestionType { get; set; } = EnSuggestionType.FillGaps;
        // Read and written by the accounting settings window (FrmSettings).
        public System.Guid DefaultTitleGuid { get; set; }
        public System.Guid DefaultGroupGuid { get; set; }
        /// <summary>
        /// Whether a person looked up by a name not found is offered as a family name (the customers settings page).
        /// </summary>
        [DefaultValue(false)]
        public bool SuggestFamilyWhenNotFound { get; set; }
        /// <summary>
        /// How a person saved without each item is answered (the customers settings page): Error refuses,
        /// Warning warns, Successful lets it pass.
        /// </summary>
        public ReturnedState Customer_WithoutNumber { get; set; } = ReturnedState.Successful;
        /// <summary>
        /// Like Customer_WithoutNumber, each rule below starts at Successful, so by default a
        /// missing field neither warns nor refuses the save.
        /// </summary>
        public ReturnedState Customer_WithoutName { get; set; } = ReturnedState.Successful;
        public ReturnedState Customer_WithoutAddress { get; set; } = ReturnedState.Successful;
        public ReturnedState Customer_WithoutMethodOfIntroduction { get; set; } = ReturnedState.Successful;
        public ReturnedState Customer_WithoutEmail { get; set; } = ReturnedState.Successful;
        public ReturnedState Customer_WithoutUserName { get; set; } = ReturnedState.Successful;
        public ReturnedState Customer_WithoutArea { get; set; } = ReturnedState.Successful;
        public ReturnedState Customer_WithoutNationalCode { get; set; } = ReturnedState.Successful;
        public ReturnedState Customer_WithoutZip { get; set; } = ReturnedState.Successful;
        [DefaultValue("عنوان فیلد 8")]
        public string Customer8 { get; set; } = "کدپستی";
        [DefaultValue("عنوان فیلد 9")]
        public string Customer9 { get; set; } = "توضیحات";
        /// <summary>
        /// MaxDisplay, CusSearchOptionDef and CusSearchLocationDef have no initializer, so they
        /// start at their types' default values.
        /// </summary>
        public int MaxDisplay { get; set; }
        public CustomerSearchOption CusSearchOptionDef { get; set; }
        public SearchLocation CusSearchLocationDef { get; set; }
    }
}
