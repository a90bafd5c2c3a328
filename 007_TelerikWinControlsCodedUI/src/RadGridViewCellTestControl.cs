using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// Search wrapper for a grid's cell: it is located by the Cell control type;
    /// its Text is read and set through the property provider.
    /// </summary>
    public class RadGridViewCellTestControl : RadBaseTestControl
    {
        public RadGridViewCellTestControl(UITestControl c)
            : base(c, ControlType.Cell.Name)
        {
        }

        public abstract class PropertyNames : WinControl.PropertyNames
        {
            /// <summary>The cell's text; the provider sets it through the cell's editor.</summary>
            public static readonly string Text = "Text";
        }

        internal static Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors { get; } =
            new Dictionary<string, UITestPropertyDescriptor>(StringComparer.OrdinalIgnoreCase)
            {
                { "Text", new UITestPropertyDescriptor(typeof(string), UITestPropertyAttributes.Writable) }
            };
    }
}
