/*
 * Gives tests a typed view of a grid, which is found by the Table control type. It exposes
 * read-only row and column counts that are read through GetPropertyCore. The nested PropertyNames
 * class and the lazily built descriptor table are what RadControlsPropertyProvider registers under
 * the Table name. As a result, only properties listed in that table can be read for a grid.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;
using Keyboard = Microsoft.VisualStudio.TestTools.UITesting.Keyboard;
using Mouse = Microsoft.VisualStudio.TestTools.UITesting.Mouse;


namespace Telerik.WinControls.CodedUI
{
    public class RadGridViewTestControl : RadBaseTestControl
    {
        static Dictionary<string, UITestPropertyDescriptor> propertyDescriptors;

        public RadGridViewTestControl(UITestControl c)
            : base(c)
        {
            // Narrows the search so that only controls reported as Table match.
            this.SearchProperties.Add(UITestControl.PropertyNames.ControlType, 
                ControlType.Table.Name);
        }
        
        public virtual int RowCount
        {
            get
            {
                return ((int)(this.GetPropertyCore(RadGridViewTestControl.PropertyNames.RowCount)));
            }
        }

        public virtual int ColumnCount
        {
            get
            {
                return ((int)(this.GetPropertyCore(RadGridViewTestControl.PropertyNames.ColumnCount)));
            }
        }

        /// <summary>
        /// Holds name constants only and adds the grid names to those inherited from WinControl.
        /// The protected constructor together with abstract prevents instances.
        /// </summary>
        public abstract class PropertyNames : WinControl.PropertyNames
        {
            protected PropertyNames()
            {
                
            }
            
            public static readonly string RowCount = "RowCount";
            
            public static readonly string ColumnCount = "ColumnCount";
        }        

        /// <summary>
        /// Built on first access with OrdinalIgnoreCase keys, so property lookups ignore case. The
        /// provider's static constructor reads this property, so in practice the table is built
        /// when the provider type is first used. There is no locking around the null check.
        /// </summary>
        internal static Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors
        {
            get
            {
                if ((propertyDescriptors == null))
                {
                    propertyDescriptors = new Dictionary<string, UITestPropertyDescriptor>(StringComparer.OrdinalIgnoreCase);
                    // These keys must match the PropertyNames strings, because the provider looks
                    // properties up by the name it is given.
                    propertyDescriptors.Add("RowCount", new UITestPropertyDescriptor(typeof(int), UITestPropertyAttributes.Readonly));
                    propertyDescriptors.Add("ColumnCount", new UITestPropertyDescriptor(typeof(int), UITestPropertyAttributes.Readonly));
                }
                return propertyDescriptors;
            }
        }        
    }
}
