using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Search wrapper for a status strip: it is located by the StatusBar control type;
    /// no caller names a property of its own.
    /// </summary>
    public class RadStatusStripTestControl : RadBaseTestControl
    {
        public RadStatusStripTestControl(UITestControl c)
            : base(c, ControlType.StatusBar.Name)
        {
        }

        public abstract class PropertyNames : WinControl.PropertyNames
        {
        }

        internal static Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors { get; } =
            new Dictionary<string, UITestPropertyDescriptor>(StringComparer.OrdinalIgnoreCase);
    }
}
