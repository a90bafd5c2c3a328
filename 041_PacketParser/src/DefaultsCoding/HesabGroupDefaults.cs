using System;

namespace PacketParser.DefaultsCoding
{
    /// <summary>
    /// Default account group ids. They are getters, not fields, so no caller can change them.
    /// </summary>
    public class HesabGroupDefaults
    {

        #region قطعی

        /// <summary>
        /// Each read parses the constant again and returns the same value every time.
        /// </summary>
        public Guid PersonsAndCompany
        {
            get { return Guid.Parse("46d83ac6-c6a3-46af-af9d-86f9da313f01"); }
        }

        //حسابها : دارایی جاری
        public Guid DarayiJari
        {
            get { return Guid.Parse("eb705e6b-ae05-46ba-a8d7-d3028755af0b"); }
        }

        //حسابها : دارایی غیر جاری
        public Guid DarayiGheyreJari
        {
            get { return Guid.Parse("4967d380-73c4-4176-8721-a8315e4b244f"); }
        }

        //حسابها : بدهی جاری
        public Guid BedehiJari
        {
            get { return Guid.Parse("5a96050a-0bc3-46bc-ab3a-df246c24a527"); }
        }

        //حسابها : بدهی غیر جاری
        public Guid BedehiGheyreJari
        {
            get { return Guid.Parse("fbed111d-619f-4ba7-8927-98e85b649e77"); }
        }

        //حسابها : حقوق صاحبان سهام
        public Guid HoghooghSahebanSaham
        {
            get { return Guid.Parse("efb3cee6-32e9-4553-b814-51514533140b"); }
        }

        //حسابها : هزینه
        public Guid Hazine
        {
            get { return Guid.Parse("59bebab6-83c1-4d55-9642-1184bc100ba8"); }
        }

        //حسابها : درآمد
        public Guid Daramad
        {
            get { return Guid.Parse("e410b731-ebd8-45ec-85c9-ad819452799a"); }
        }

        //حسابها : حسابهای انتظامی
        public Guid HesabEntezami
        {
            get { return Guid.Parse("7d68da56-893c-4a11-95ed-a91c7078fa63"); }
        }

        //حسابها : حسابهای انتظامی طرف حساب
        public Guid TarafHesabEntezami
        {
            get { return Guid.Parse("780273e0-d82d-4642-bca7-25209c025c96"); }
        }

        //حسابها : حسابها ی صنعتی
        public Guid HesabSanati
        {
            // Guid.Parse ignores case, so this upper-case text compares equal to its lower-case
            // form.
            get { return Guid.Parse("A8A9D9A3-8FC8-4AD7-B7AB-1897514996BB"); }
        }

        //"حسابها : سایر حساب ها
        public Guid Other
        {
            get { return Guid.Parse("0EA4DF52-C2C0-42E4-90FA-0F89D97A1294"); }
        }

        #endregion
    }
}
