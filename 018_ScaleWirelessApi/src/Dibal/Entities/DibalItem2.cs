using System;
using PacketParser.Entities;

namespace ScaleWirelessApi.Dibal.Entities
{
    /// <summary>
    /// Dibal item in extended format.Struct with Dibal products to send to Dibal scales.
    /// </summary>
    public struct DibalItem2
    {
        /// <summary>
        /// Commmand ("I" = Add,modify // "D" = deactivate).
        /// </summary>        
        public Char action;

        /// <summary>
        /// PLU number (max 4 digits).
        /// </summary>
        public int code;

        /// <summary>
        /// Numeric [0..99]. Direct key to autosend label
        /// </summary>
        public int  directKey;

        /// <summary>
        /// Price (max 6 Integers and 2 Decimals)
        /// </summary>
        public double price;

        /// <summary>
        /// Description1 string (MAX 28 characters)
        /// </summary>           
        public string itemName;

        /// <summary>
        /// Description2 string (MAX 28 characters)
        /// </summary>        
        public string itemName2;

        /// <summary>
        /// Type of item[0 or 1]
        /// </summary>
        public int type;

        /// <summary>
        /// section of the item[0..9]
        /// </summary>
        public int section;

        /// <summary>
        /// Label Format ID [1..12]
        /// </summary>
        public int labelFormat;

        /// <summary>
        /// EAN13 format.Can be empty
        /// <para>0: if the EAN13 has totalPrice, IVA included (6 digits total Price and 2 decimals IVA INCLUDED)</para>
        /// <para>1: if the EAN13 has totalPrice, IVA NOT included (prints 9 integer digits)</para>
        /// <para>2: if the EAN13 has unitWeight in Grams (3 integer digits + 3 decimal digits, prints as Gr)</para>
        /// <para>3: if the EAN13 has unitWeight in KGs (3 integer digits + 3 decimal digits, prints as Kg)</para>
        /// </summary>
        public int EAN13Format;

        /// <summary>
        /// Vat type [0..3]. Can be empty
        /// <para>0: VatType_EMPTY</para>
        /// <para>1: VatType_P (do not discount VAT)</para>
        /// <para>2: VatType_G (Discount general VAT)</para>
        /// <para>3: VatType_T (Discount tobacco VAT)</para>
        /// </summary>
        public int VATType;

        /// <summary>
        /// (6 Integers and 2 decimals). Offer type products.
        /// </summary>
        public double offerPrice;

        /// <summary>
        /// ExpiryDate in format AAAA/MM/DD. 
        /// </summary>            
        public string expiryDate;

        /// <summary>
        /// Extra configured date in format AAAA/MM/DD. 
        /// </summary>        
        public string extraDate;

        /// <summary>
        /// Numeric discount in percent of product[0..999]. 
        /// </summary>
        public double tare;

        /// <summary>
        /// EAN13 Code for "bitmask scanner"(MAX 25 characters). Can by empty.
        /// </summary>          
        public string EANScanner;

        /// <summary>
        /// Product class.0: Product normal - 1: Product pezada - 2: Producto preempaquetado. 
        /// </summary>
        public int productClass;

        /// <summary>
        /// For start offer with direct key. Configurate one direct key to start automatically en product
        /// </summary>
        public int productDirectNumber;

        /// <summary>
        /// Alter price key.
        /// </summary>
        public int alterPrice;

        /// <summary>
        /// For customise labels. Not available on software.
        /// </summary>         
        public string textG; //if you want disable a label use the following: c2;c14;3C;FF;09;77;FF,0B;00;72

    }
}
