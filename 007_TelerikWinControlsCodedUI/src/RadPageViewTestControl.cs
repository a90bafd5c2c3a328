using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Search wrapper for a page view: it is located by the TabList control type;
    /// no caller names a property of its own.
    /// </summary>
    public class RadPageViewTestControl : RadBaseTestControl
    {
        public RadPageViewTestControl(UITestControl c)
            : base(c, ControlType.TabList.Name)
        {
        }

        public abstract class PropertyNames : WinControl.PropertyNames
        {
        }

        internal static Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors { get; } =
            new Dictionary<string, UITestPropertyDescriptor>(StringComparer.OrdinalIgnoreCase);
    }
}
