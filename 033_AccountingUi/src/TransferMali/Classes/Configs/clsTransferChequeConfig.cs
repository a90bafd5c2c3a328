/*
 * Groups four bool switches with PersianName labels, all starting true.
 */
using static PacketParser.PersianNameAttribute;
using System.ComponentModel;

namespace AccountingUi.TransferMali.Classes.Configs
{
    public class clsTransferChequeConfig
    {
        /// <summary>
        /// DefaultValue(true) must match the initializer. Tools that honour the attribute treat
        /// true as the unchanged value and may skip it when saving.
        /// </summary>
        [PersianName("چک اشخاص")]
        [DefaultValue(true)]
        public bool ChequeM { get; set; } = true;

        [PersianName("چک شخصی")]
        [DefaultValue(true)]
        public bool ChequeSh { get; set; } = true;

        [PersianName("چک های خرج شده")]
        [DefaultValue(true)]
        public bool ChequeMKharjShode { get; set; } = true;

        [PersianName("دسته چک")]
        [DefaultValue(true)]
        public bool ChequeBook { get; set; } = true;
    }
}
