/*
 * Holds one menu entry: a caption, an icon for the enabled state and one for the disabled state,
 * an enabled flag and a Tag identifier. Childs nests further entries to form a tree. Only Tag and
 * Childs can change after construction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace AccountingDal.Menu
{

    public class MenuConfiguration
    {
        public string Title { get; private set; }
        public object Tag { get; set; }
        /// <summary>
        /// Convert.ToInt16 turns a null Tag into 0. It throws FormatException for non-numeric text
        /// and OverflowException for values outside the short range.
        /// </summary>
        public short TagValue => Convert.ToInt16(Tag);
        public Image Icon { get; private set; }
        public Image DisableIcon { get; private set; }
        public bool Enabled { get; private set; }
        public List<MenuConfiguration> Childs { get; set; }


        public MenuConfiguration(object tag, string title, Image icon, Image disableIcon = null, bool enabled = true)
        {
            Tag = tag;
            Icon = icon;
            DisableIcon = disableIcon;
            Enabled = enabled;
            Title = title;
        }
    }
}
