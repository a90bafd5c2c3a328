/*
 * A plain data holder for a selection record. It has a code, title, optional short type, user id
 * and description, plus a list of WebPrdSelectedDetList lines. Status starts as true.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.EventArgs;
using System.Collections.Generic;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    /// <summary>
    /// Unlike WebPrdAnbarGardani, DetList has no initializer, so it stays null until something
    /// assigns it. Check it before adding lines. Type is nullable, so an unset type is distinct
    /// from 0.
    /// </summary>
    public class WebPrdSelected : IPrdSelected, IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {


        /// <summary>
        /// پڪ
        /// 
        /// </summary>
        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        /// <summary>
        /// گوئيد
        /// 
        /// </summary>
        public Guid Guid { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public DateTime Modified { get; set; }

        /// <summary>
        /// ڪد
        /// 
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// عنوان
        /// 
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// نوع
        /// 
        /// </summary>
        public short? Type { get; set; }

        /// <summary>
        /// کاربر
        /// 
        /// </summary>
        public Guid UserGuid { get; set; }

        /// <summary>
        /// شرح
        /// 
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public List<WebPrdSelectedDetList> DetList { get; set; }

    }
}
