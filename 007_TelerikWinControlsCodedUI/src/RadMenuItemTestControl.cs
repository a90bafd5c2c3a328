using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Search wrapper for a menu's item: it is located by the MenuItem control type;
    /// no caller names a property of its own.
    /// </summary>
    public class RadMenuItemTestControl : RadBaseTestControl
    {
        public RadMenuItemTestControl(UITestControl c)
            : base(c, ControlType.MenuItem.Name)
        {
        }

        public abstract class PropertyNames : WinControl.PropertyNames
        {
        }

        internal static Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors { get; } =
            new Dictionary<string, UITestPropertyDescriptor>(StringComparer.OrdinalIgnoreCase);
    }
}
