/*
 * Registers the RadControls extension with the Coded UI test framework. The framework calls
 * GetService with a service type, and each of the three supported types gets one instance, created
 * on first request and returned again on later calls. The name, description, vendor and version
 * properties return fixed values. Any other service type gets null, which tells the framework this
 * package does not offer it.
 */
using System;
using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using Microsoft.VisualStudio.TestTools.UITesting;

namespace Telerik.WinControls.CodedUI
{
    public class RadControlsExtensionPackage : UITestExtensionPackage
    {
        /// <summary>
        /// Caches that live per package instance, so each service is created lazily and at most
        /// once per package.
        /// </summary>
        private UITestPropertyProvider propertyProvider = null;
        private UITechnologyManager technologyManager = null;
        private UITestActionFilter actionFilter = null;

        public override void Dispose()
        {
            
        }

        public override string PackageDescription
        {
            get { return "Supports coded UI testing of RadControls for WinForms"; }
        }

        public override string PackageName
        {
            get { return "RadControls for WinForms Test Extension"; }
        }

        public override string PackageVendor
        {
            get { return "Telerik Inc."; }
        }

        public override Version PackageVersion
        {
            get { return new Version(1, 0); }
        }

        public override Version VSVersion
        {
            get { return new Version(10, 0);  }
        }

        /// <summary>
        /// Compares the type for exact equality, so a request for a subclass or interface of these
        /// types falls through to null.
        /// </summary>
        public override object GetService(Type serviceType)
        {
            if (serviceType == typeof(UITestPropertyProvider))
            {
                if (propertyProvider == null)
                {
                    propertyProvider = new RadControlsPropertyProvider();
                }

                return propertyProvider;
            }
            else if (serviceType == typeof(UITechnologyManager))
            {
                if (technologyManager == null)
                {
                    technologyManager = new RadControlsTechnologyManager();
                }

                return technologyManager;
            }
            else if (serviceType == typeof(UITestActionFilter))
            {
                if (actionFilter == null)
                {
                    actionFilter = new RadControlsActionFilter();
                }

                return actionFilter;
            }

            // Any unrecognised service type ends here.
            return null;
        }
    }
}
