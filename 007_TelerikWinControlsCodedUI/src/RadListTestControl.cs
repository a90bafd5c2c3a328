using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Search wrapper for a list: it is located by the List control type;
    /// its SelectedIndex is read and set through the property provider.
    /// </summary>
    public class RadListTestControl : RadBaseTestControl
    {
        public RadListTestControl(UITestControl c)
            : base(c, ControlType.List.Name)
        {
        }

        public abstract class PropertyNames : WinControl.PropertyNames
        {
            /// <summary>The index of the selected item; a recorded set-value action on a list is replayed through it.</summary>
            public static readonly string SelectedIndex = "SelectedIndex";
        }

        internal static Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors { get; } =
            new Dictionary<string, UITestPropertyDescriptor>(StringComparer.OrdinalIgnoreCase)
            {
                { "SelectedIndex", new UITestPropertyDescriptor(typeof(int), UITestPropertyAttributes.Writable) }
            };
    }
}
