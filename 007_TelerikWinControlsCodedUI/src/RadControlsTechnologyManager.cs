/*
 * Wraps the MSAA technology manager under the plugin technology name TPF. A window is claimed only
 * when the base manager rates it above default support and IPCServer reports it as supported. That
 * window is then recorded as LastWindowHandle, which the property provider uses for its retry.
 * Core elements from MSAA or TPF are wrapped in RadTechnologyElement.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using Microsoft.VisualStudio.TestTools.UITesting;

namespace Telerik.WinControls.CodedUI
{
    [ComVisible(true)]
    public sealed class RadControlsTechnologyManager : UITechnologyManagerProxy
    {
        /// <summary>
        /// This handle is static and shared by every instance. It stays IntPtr.Zero until a window
        /// is first claimed.
        /// </summary>
        static IntPtr lastWindowHandle = IntPtr.Zero;

        public static IntPtr LastWindowHandle
        {
            get { return lastWindowHandle; }
        }

        public RadControlsTechnologyManager()
            : base("MSAA", "TPF")
        {
        }

        public override int GetControlSupportLevel(IntPtr windowHandle)
        {
            int level = base.GetControlSupportLevel(windowHandle);

            // Windows the base manager rates at DefaultSupport or lower are refused without asking
            // IPCServer.
            if (level > (int)ControlSupport.DefaultSupport)
            {
                if (IPCServer.IsSupported(windowHandle))
                {
                    lastWindowHandle = windowHandle;

                    return (int)ControlSupport.NativeSupport;
                }
            }

            return (int)ControlSupport.NoSupport;
        }

        public override IUITechnologyElement ConvertToExtensionElement(IUITechnologyElement coreElement)
        {
            // Elements from any other technology are passed through unchanged.
            if (coreElement.TechnologyName == "MSAA" || coreElement.TechnologyName == "TPF")
            {
                return new RadTechnologyElement(this, coreElement);
            }

            return coreElement;
        }
    }    
}
