/*
 * Checks the UITestPropertyProvider that RadControlsExtensionPackage returns from GetService,
 * using controls that Host.Control builds from a technology name and a control type. It covers a
 * grid's property names, descriptor and value, and the NotSupportedException or null returned for
 * unregistered types and properties. It also covers which property a SetValueAction is replayed
 * through and which controls get native support. The last test goes through every key of
 * RadControlsPropertyProvider.controls and checks that the type's specialized test control and its
 * PropertyNames fields agree with the provider.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using Microsoft.VisualStudio.TestTools.UITesting;
using Telerik.WinControls.CodedUI;
using Xunit;

namespace TelerikWinControlsCodedUI.Tests
{
    /// <summary>
    /// The property provider the package hands the host: a grid's properties and value, the refusals, the property a
    /// recorded set-value action is replayed through, the support level and the registry's test controls.
    /// </summary>
    public class PropertyProviderTests
    {
        /// <summary>
        /// xUnit creates the class once per test, so each test gets a new package and provider.
        /// </summary>
        private readonly UITestPropertyProvider provider = Host.Service<UITestPropertyProvider>(new RadControlsExtensionPackage());

        [Fact]
        public void Grid_ListsItsCountsAndGivesAnEmptyValueWhereNoApplicationAnswers()
        {
            var grid = Host.Control("TPF", "Table");

            // Order matters here: RowCount must come before ColumnCount.
            Assert.Equal(new[] { "RowCount", "ColumnCount" }, provider.GetPropertyNames(grid));
            // "rowcount" in lower case is expected to find RowCount, so name lookup ignores case.
            var descriptor = provider.GetPropertyDescriptor(grid, "rowcount");
            Assert.Equal(typeof(int), descriptor.DataType);
            Assert.Equal(UITestPropertyAttributes.Readonly, descriptor.Attributes);
            // No application is attached to the control, so the value is an empty string rather
            // than an exception.
            Assert.Equal("", provider.GetPropertyValue(grid, RadGridViewTestControl.PropertyNames.RowCount));
        }

        [Fact]
        public void UnregisteredTypeOrProperty_AndControlType_AreRefused()
        {
            var edit = Host.Control("TPF", "Edit");
            var grid = Host.Control("TPF", "Table");

            Assert.Throws<NotSupportedException>(() => provider.GetPropertyNames(edit));
            Assert.Throws<NotSupportedException>(() => provider.GetPropertyDescriptor(edit, "Text"));
            Assert.Throws<NotSupportedException>(() => provider.GetPropertyValue(edit, "Text"));
            // For an unregistered type these two return null, while the three calls above throw.
            Assert.Null(provider.GetSpecializedClass(edit));
            Assert.Null(provider.GetPropertyNamesClassType(edit));
            Assert.Throws<NotSupportedException>(() => provider.GetPropertyDescriptor(grid, "Text"));
            Assert.Throws<NotSupportedException>(() => provider.GetPropertyValue(grid, "Text"));
            // Even ControlType, a property every UITestControl has, is refused for a grid.
            Assert.Throws<NotSupportedException>(() => provider.GetPropertyValue(grid, UITestControl.PropertyNames.ControlType));
        }

        [Fact]
        public void SetValueAction_IsReplayedThroughTheControlTypesProperty()
        {
            var setValue = new SetValueAction();

            Assert.Equal("SelectedIndex", provider.GetPropertyForAction(Host.Control("TPF", "List"), setValue));
            Assert.Equal("Selected", provider.GetPropertyForAction(Host.Control("TPF", "ListItem"), setValue));
            Assert.Equal("Text", provider.GetPropertyForAction(Host.Control("TPF", "Cell"), setValue));
            // Table has no set-value property, and an action other than SetValueAction is refused
            // even for a List.
            Assert.Throws<NotSupportedException>(() => provider.GetPropertyForAction(Host.Control("TPF", "Table"), setValue));
            Assert.Throws<NotSupportedException>(() => provider.GetPropertyForAction(Host.Control("TPF", "List"), new UITestAction()));
        }

        [Fact]
        public void SupportLevel_OnlyForATpfControlOfARegisteredType()
        {
            Assert.Equal((int)ControlSupport.NativeSupport, provider.GetControlSupportLevel(Host.Control("TPF", "RadioButton")));
            // The technology name must be "TPF"; the same registered type under "MSAA" gets no
            // support, and so does an unregistered type under "TPF".
            Assert.Equal((int)ControlSupport.NoSupport, provider.GetControlSupportLevel(Host.Control("MSAA", "RadioButton")));
            Assert.Equal((int)ControlSupport.NoSupport, provider.GetControlSupportLevel(Host.Control("TPF", "Edit")));
        }

        [Fact]
        public void EachRegisteredType_HasATestControlThatSearchesForItAndNamesItsProperties()
        {
            foreach (string type in RadControlsPropertyProvider.controls.Keys)
            {
                var control = Host.Control("TPF", type);
                Type specialized = provider.GetSpecializedClass(control);
                // The specialized class must have a public constructor that takes the
                // UITestControl, or Activator throws.
                var testControl = (UITestControl)Activator.CreateInstance(specialized, control);

                Assert.Equal(type, testControl.ControlType.Name);
                Assert.Equal(specialized.GetNestedType("PropertyNames"), provider.GetPropertyNamesClassType(control));
                // Each public static field declared on PropertyNames must hold a string, or the
                // cast throws.
                var names = provider.GetPropertyNamesClassType(control)
                    .GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly).Select(f => (string)f.GetValue(null));
                // Both lists are sorted first, so only the set of names is compared, not their
                // order.
                Assert.Equal(names.OrderBy(n => n), provider.GetPropertyNames(control).OrderBy(n => n));
            }
        }
    }
}
