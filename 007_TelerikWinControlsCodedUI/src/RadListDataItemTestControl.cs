using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Search wrapper for a list's item: it is located by the ListItem control type;
    /// its Selected is read and set through the property provider.
    /// </summary>
    public class RadListDataItemTestControl : RadBaseTestControl
    {
        public RadListDataItemTestControl(UITestControl c)
            : base(c, ControlType.ListItem.Name)
        {
        }

        public abstract class PropertyNames : WinControl.PropertyNames
        {
            /// <summary>Whether the item is selected; a recorded set-value action on an item is replayed through it.</summary>
            public static readonly string Selected = "Selected";
        }

        internal static Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors { get; } =
            new Dictionary<string, UITestPropertyDescriptor>(StringComparer.OrdinalIgnoreCase)
            {
                { "Selected", new UITestPropertyDescriptor(typeof(bool), UITestPropertyAttributes.Writable) }
            };
    }
}
