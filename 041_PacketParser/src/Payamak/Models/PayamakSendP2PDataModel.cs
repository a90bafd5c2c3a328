/*
 * Holds three string lists: sender numbers, SMS texts and receiver numbers. Each is exposed as an
 * array copy marked [Required], so validation fails whenever a list is null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace PacketParser.Payamak.Models
{
    public class PayamakSendP2PDataModel
    {
        public List<string> SenderNumberList { get; set; }
        
        public List<string> SmsTextList { get; set; }

        public List<string> ReceiverNumberList { get; set; }

        /// <summary>
        /// Each read calls ToArray and builds a new array, so changes to the returned array do not
        /// reach the list.
        /// </summary>
        [Required]
        public string[] SenderNumbers
        {
            get
            {
                return SenderNumberList?.ToArray();
            }
        }

        [Required]
        public string[] SmsTexts
        {
            get
            {
                return SmsTextList?.ToArray();
            }
        }

        [Required]
        public string[] ReceiverNumbers
        {
            get
            {
                return ReceiverNumberList?.ToArray();
            }
        }
    }
}
