/*
 * Plays the host's side against the extension package in one run. It prints the package's identity
 * and fetches three services by type. It then shows a form holding a one-cell grid and passes that
 * grid through the technology manager and the property provider. The hand-built MSAA element is
 * converted into an extension element, which becomes the element of a test control whose
 * properties are listed. The form must be shown before its handle is queried, and the conversion
 * must come before building the test control that carries its result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using Microsoft.VisualStudio.TestTools.UITesting;

namespace Telerik.WinControls.CodedUI.Example
{
    /// <summary>
    /// Does the Coded UI host's part: loads the extension package, asks it for its three services, and asks the
    /// property provider about a grid (Table) of a window: its support level, property names, descriptors and a value.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Windows Forms requires a single-threaded apartment for the form and grid created below.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            var package = new RadControlsExtensionPackage();
            Console.WriteLine("package: " + package.PackageName + " " + package.PackageVersion + " (" + package.PackageVendor + ")");

            // These are direct casts. If the package returns an object of another type, the cast
            // throws InvalidCastException. If it returns null, the null passes through and the
            // GetType calls below throw.
            var provider = (UITestPropertyProvider)package.GetService(typeof(UITestPropertyProvider));
            var manager = (UITechnologyManager)package.GetService(typeof(UITechnologyManager));
            var filter = (UITestActionFilter)package.GetService(typeof(UITestActionFilter));
            Console.WriteLine("property provider: " + provider.GetType().FullName);
            Console.WriteLine("technology manager: " + manager.GetType().FullName + ", technology " + manager.TechnologyName);
            Console.WriteLine("action filter: " + filter.GetType().FullName);

            using (var form = new Form { Text = "Orders" })
            {
                // The accessible name and description set here are copied into the MSAA element
                // below, so both paths describe the grid the same way.
                var grid = new DataGridView { Name = "grid", AccessibleName = "Orders grid", AccessibleDescription = "Open orders", Dock = DockStyle.Fill };
                grid.Columns.Add("Code", "Code");
                grid.Rows.Add("1001");
                form.Controls.Add(grid);
                form.Show();
                // Pumps pending window messages once, so the shown form and grid have been created
                // and processed before their handles are used.
                Application.DoEvents();

                // The manager returns an int. Casting it to ControlSupport prints the member name,
                // or the bare number if no member has that value.
                Console.WriteLine("window support level: " + (ControlSupport)manager.GetControlSupportLevel(form.Handle));

                // The grid as the MSAA technology finds it, handed to the extension's technology manager.
                var msaaGrid = new UITechnologyElement("MSAA", new Dictionary<string, object>
                {
                    { "ControlType", ControlType.Table.Name },
                    { "Name", grid.AccessibleName },
                    { "AccessibleDescription", grid.AccessibleDescription }
                });
                // The cast assumes the returned manager is a UITechnologyManagerProxy. Any other
                // type makes it throw InvalidCastException.
                var element = ((UITechnologyManagerProxy)manager).ConvertToExtensionElement(msaaGrid);
                Console.WriteLine("element: " + element.GetType().FullName + ", technology " + element.TechnologyName + ", query " + element.QueryId);

                // The grid as the host's test control at that element.
                var table = new UITestControl
                {
                    TechnologyElement = element,
                    TechnologyName = element.TechnologyName,
                    ControlType = ControlType.Table,
                    WindowHandle = grid.Handle
                };
                Console.WriteLine("grid: " + table + ", support level " + (ControlSupport)provider.GetControlSupportLevel(table)
                    + ", class " + provider.GetSpecializedClass(table).Name);
                foreach (string name in provider.GetPropertyNames(table))
                {
                    UITestPropertyDescriptor descriptor = provider.GetPropertyDescriptor(table, name);
                    Console.WriteLine("  " + name + ": " + descriptor.DataType.Name + ", " + descriptor.Attributes
                        + ", value '" + provider.GetPropertyValue(table, name) + "'");
                }
            }
        }
    }
}
