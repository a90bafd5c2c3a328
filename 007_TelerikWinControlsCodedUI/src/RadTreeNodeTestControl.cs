using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Search wrapper for a tree view's node: it is located by the TreeItem control type;
    /// no caller names a property of its own.
    /// </summary>
    public class RadTreeNodeTestControl : RadBaseTestControl
    {
        public RadTreeNodeTestControl(UITestControl c)
            : base(c, ControlType.TreeItem.Name)
        {
        }

        public abstract class PropertyNames : WinControl.PropertyNames
        {
        }

        internal static Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors { get; } =
            new Dictionary<string, UITestPropertyDescriptor>(StringComparer.OrdinalIgnoreCase);
    }
}
