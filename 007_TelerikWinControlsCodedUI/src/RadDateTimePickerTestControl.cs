using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Search wrapper for a date-time picker: it is located by the TreeButton control type
    /// (the name the property provider registers it under);
    /// no caller names a property of its own.
    /// </summary>
    public class RadDateTimePickerTestControl : RadBaseTestControl
    {
        public RadDateTimePickerTestControl(UITestControl c)
            : base(c, "TreeButton")
        {
        }

        public abstract class PropertyNames : WinControl.PropertyNames
        {
        }

        internal static Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors { get; } =
            new Dictionary<string, UITestPropertyDescriptor>(StringComparer.OrdinalIgnoreCase);
    }
}
