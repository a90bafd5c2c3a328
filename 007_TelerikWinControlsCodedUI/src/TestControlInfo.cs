/*
 * Holds the fixed data per control type that RadControlsPropertyProvider stores under each type
 * name. This covers whether the item is an element inside a control, which switches property reads
 * to element requests. It also covers the specialized class type, the property-names class type
 * and the property descriptor table.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITesting;


namespace Telerik.WinControls.CodedUI
{
    public class TestControlInfo
    {
        public readonly bool IsElement;
        public readonly Type SpecializedClassType;
        public readonly Type PropertyNamesType;
        /// <summary>
        /// The provider's dictionary is stored by reference, so all lookups share that one table.
        /// The readonly modifier stops reassignment of the field but not changes to the
        /// dictionary's contents.
        /// </summary>
        public readonly Dictionary<string, UITestPropertyDescriptor> PropertyDescriptors;

        public TestControlInfo(bool isElement, Type specializedClassType, Type propertyNamesType, Dictionary<string, UITestPropertyDescriptor> propertyDescriptors)
        {
            IsElement = isElement;
            SpecializedClassType = specializedClassType;
            PropertyNamesType = propertyNamesType;
            PropertyDescriptors = propertyDescriptors;
        }
    }
}
