/*
 * Checks three things about the extension package. First, it hands out one instance for each of
 * its three service types and null for any other type. Second, its technology manager wraps MSAA
 * and TPF elements in RadTechnologyElement, passes UIA elements through unchanged and declines a
 * window that no application answers for. Third, a wrapped element's QueryId gains an
 * AccessibleDescription condition only for the Table control type, and only once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using Microsoft.VisualStudio.TestTools.UITesting;
using Telerik.WinControls.CodedUI;
using Xunit;

namespace TelerikWinControlsCodedUI.Tests
{
    /// <summary>
    /// The package's services, the technology manager's wrapping of the elements the host finds and the wrapped
    /// element's query id.
    /// </summary>
    public class TechnologyTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets a package of its own
        /// and no service instances carry over between tests.
        /// </summary>
        private readonly RadControlsExtensionPackage package = new RadControlsExtensionPackage();

        [Fact]
        public void Package_HandsEachServiceOnceAndNothingElse()
        {
            var provider = Host.Service<UITestPropertyProvider>(package);
            var manager = Host.Service<UITechnologyManager>(package);
            var filter = Host.Service<UITestActionFilter>(package);

            Assert.IsType<RadControlsPropertyProvider>(provider);
            Assert.IsType<RadControlsTechnologyManager>(manager);
            Assert.IsType<RadControlsActionFilter>(filter);
            // A second request for the same type must return the same object, so any state a
            // service keeps is shared by everyone who asks the package for it.
            Assert.Same(provider, Host.Service<UITestPropertyProvider>(package));
            Assert.Same(manager, Host.Service<UITechnologyManager>(package));
            Assert.Same(filter, Host.Service<UITestActionFilter>(package));
            // A type the package does not serve comes back as null from GetService; it does not
            // throw.
            Assert.Null(package.GetService(typeof(IServiceProvider)));
        }

        [Fact]
        public void Manager_WrapsMsaaAndTpfElementsOnly_AndClaimsNoWindowWhereNoApplicationAnswers()
        {
            var manager = (RadControlsTechnologyManager)Host.Service<UITechnologyManager>(package);
            var msaa = Host.MsaaElement("Table", "grid");
            var tpf = new UITechnologyElement("TPF", new Dictionary<string, object> { { "ControlType", "Cell" } });
            var uia = new UITechnologyElement("UIA", new Dictionary<string, object> { { "ControlType", "Table" } });

            // The wrapper reports TPF as its technology even over an MSAA element, but it keeps
            // the MSAA element's own control type.
            var wrapped = Assert.IsType<RadTechnologyElement>(manager.ConvertToExtensionElement(msaa));
            Assert.Equal("TPF", wrapped.TechnologyName);
            Assert.Equal("Table", wrapped.ControlTypeName);
            Assert.IsType<RadTechnologyElement>(manager.ConvertToExtensionElement(tpf));
            // A UIA element is returned as the very object passed in, not as a wrapper.
            Assert.Same(uia, manager.ConvertToExtensionElement(uia));

            // When no application answers for the handle, the level is NoSupport and
            // LastWindowHandle stays IntPtr.Zero, so a declined window is not remembered.
            Assert.Equal((int)ControlSupport.NoSupport, manager.GetControlSupportLevel(new IntPtr(0x1234)));
            Assert.Equal(IntPtr.Zero, RadControlsTechnologyManager.LastWindowHandle);
        }

        [Fact]
        public void QueryId_GainsAccessibleDescriptionOnce_ForARegisteredTypeOnly()
        {
            var manager = (RadControlsTechnologyManager)Host.Service<UITechnologyManager>(package);
            var grid = Host.MsaaElement("Table", "grid", "Open orders");

            var element = manager.ConvertToExtensionElement(grid);
            Assert.Equal("[MSAA]Name='grid';ControlType='Table';AccessibleDescription='Open orders'", element.QueryId.ToString());
            // QueryId is built once per wrapper and then cached, so every read returns the same
            // object.
            Assert.Same(element.QueryId, element.QueryId);
            // A second wrapper over the same element finds the condition there and adds none.
            Assert.Single(manager.ConvertToExtensionElement(grid).QueryId.Condition.Conditions
                .OfType<PropertyCondition>().Where(c => c.PropertyName == "AccessibleDescription"));

            // This Edit element has a description too, but Edit is not a registered type, so its
            // QueryId keeps only Name and ControlType.
            var edit = manager.ConvertToExtensionElement(Host.MsaaElement("Edit", "name", "Customer name"));
            Assert.Equal("[MSAA]Name='name';ControlType='Edit'", edit.QueryId.ToString());
        }
    }
}
