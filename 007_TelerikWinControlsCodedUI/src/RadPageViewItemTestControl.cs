using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Search wrapper for a page view's page: it is located by the TabPage control type;
    /// no caller names a property of its own.
    /// </summary>
    public class RadPageViewItemTestControl : RadBaseTestControl
    {
        public RadPageViewItemTestControl(UITestControl c)
            : base(c, ControlType.TabPage.Name)
        {
        }

        public abstract class PropertyNames : WinControl.PropertyNames
        {
        }

        internal static Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors { get; } =
            new Dictionary<string, UITestPropertyDescriptor>(StringComparer.OrdinalIgnoreCase);
    }
}
