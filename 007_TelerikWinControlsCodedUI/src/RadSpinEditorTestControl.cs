using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Search wrapper for a spin editor: it is located by the WhiteSpace control type
    /// (the name the property provider registers it under);
    /// no caller names a property of its own.
    /// </summary>
    public class RadSpinEditorTestControl : RadBaseTestControl
    {
        public RadSpinEditorTestControl(UITestControl c)
            : base(c, "WhiteSpace")
        {
        }

        public abstract class PropertyNames : WinControl.PropertyNames
        {
        }

        internal static Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors { get; } =
            new Dictionary<string, UITestPropertyDescriptor>(StringComparer.OrdinalIgnoreCase);
    }
}
