/*
 * Answers Coded UI property queries for RadControls by looking up the control's type name in a
 * static table of TestControlInfo entries. Each entry supplies the specialized class, the
 * property-names class and the property descriptors. A property read is sent as an IPC request to
 * the control's window through IPCServer. When no response comes back, the read is retried against
 * the window handle that RadControlsTechnologyManager last recorded. A property write works on a
 * copy of the control and either sets the property on the copy or, for grid cells, types the value
 * with the mouse and keyboard. While a write is running, the isInThisProvider flag makes
 * GetControlSupportLevel report no support.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using Microsoft.VisualStudio.TestTools.UITesting;
using Microsoft.VisualStudio.TestTools.UITesting.WinControls;
using Accessibility;
using Keyboard = Microsoft.VisualStudio.TestTools.UITesting.Keyboard;
using Mouse = Microsoft.VisualStudio.TestTools.UITesting.Mouse;
using ControlType = Microsoft.VisualStudio.TestTools.UITesting.ControlType;
using System.Drawing;

namespace Telerik.WinControls.CodedUI
{
    public class RadControlsPropertyProvider : UITestPropertyProvider
    {
        /// <summary>
        /// Maps the control type names the framework reports to their TestControlInfo. It is filled
        /// once by the static constructor and is also read by RadTechnologyElement.QueryId, so
        /// removing a key changes both property lookup and search-condition building.
        /// </summary>
        public static Dictionary<string, TestControlInfo> controls;

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each type name can be registered only once.
        /// The first constructor argument is true for entries that are elements inside a control,
        /// such as cells, rows, list items, tree nodes, menu items and tab pages. Some keys are
        /// string literals rather than ControlType names, and they are used exactly as written.
        /// </summary>
        static RadControlsPropertyProvider()
        {
            controls = new Dictionary<string, TestControlInfo>();

            controls.Add(ControlType.Button.Name, new TestControlInfo(false, typeof(RadButtonTestControl), typeof(RadButtonTestControl.PropertyNames), RadButtonTestControl.PropertyDescriptors));
            controls.Add(ControlType.Cell.Name, new TestControlInfo(true, typeof(RadGridViewCellTestControl), typeof(RadGridViewCellTestControl.PropertyNames), RadGridViewCellTestControl.PropertyDescriptors));
            controls.Add(ControlType.Table.Name, new TestControlInfo(false, typeof(RadGridViewTestControl), typeof(RadGridViewTestControl.PropertyNames), RadGridViewTestControl.PropertyDescriptors));
            controls.Add(ControlType.Row.Name, new TestControlInfo(true, typeof(RadGridViewRowTestControl), typeof(RadGridViewRowTestControl.PropertyNames), RadGridViewRowTestControl.PropertyDescriptors));
            controls.Add(ControlType.List.Name, new TestControlInfo(false, typeof(RadListTestControl), typeof(RadListTestControl.PropertyNames), RadListTestControl.PropertyDescriptors));
            controls.Add(ControlType.ListItem.Name, new TestControlInfo(true, typeof(RadListDataItemTestControl), typeof(RadListDataItemTestControl.PropertyNames), RadListDataItemTestControl.PropertyDescriptors));
            controls.Add(ControlType.TreeItem.Name, new TestControlInfo(true, typeof(RadTreeNodeTestControl), typeof(RadTreeNodeTestControl.PropertyNames), RadTreeNodeTestControl.PropertyDescriptors));
            controls.Add(ControlType.Tree.Name, new TestControlInfo(false, typeof(RadTreeViewTestControl), typeof(RadTreeViewTestControl.PropertyNames), RadTreeViewTestControl.PropertyDescriptors));
            controls.Add(ControlType.MenuItem.Name, new TestControlInfo(true, typeof(RadMenuItemTestControl), typeof(RadMenuItemTestControl.PropertyNames), RadMenuItemTestControl.PropertyDescriptors));
            controls.Add(ControlType.MenuBar.Name, new TestControlInfo(false, typeof(RadMenuTestControl), typeof(RadMenuTestControl.PropertyNames), RadMenuTestControl.PropertyDescriptors));
            controls.Add(ControlType.CheckBox.Name, new TestControlInfo(false, typeof(RadCheckBoxTestControl), typeof(RadCheckBoxTestControl.PropertyNames), RadCheckBoxTestControl.PropertyDescriptors));
            controls.Add(ControlType.ComboBox.Name, new TestControlInfo(false, typeof(RadDropDownTestControl), typeof(RadDropDownTestControl.PropertyNames), RadDropDownTestControl.PropertyDescriptors));
            controls.Add("DropDownButton", new TestControlInfo(false, typeof(RadDropDownButtonTestControl), typeof(RadDropDownButtonTestControl.PropertyNames), RadDropDownButtonTestControl.PropertyDescriptors));
            controls.Add("RadioButton", new TestControlInfo(false, typeof(RadRadioButtonTestControl), typeof(RadRadioButtonTestControl.PropertyNames), RadRadioButtonTestControl.PropertyDescriptors));
            controls.Add("Diagram", new TestControlInfo(true, typeof(RadCommandBarItemTestControl), typeof(RadCommandBarItemTestControl.PropertyNames), RadCommandBarItemTestControl.PropertyDescriptors));
            controls.Add(ControlType.ToolBar.Name, new TestControlInfo(false, typeof(RadCommandBarTestControl), typeof(RadCommandBarTestControl.PropertyNames), RadCommandBarTestControl.PropertyDescriptors));
            controls.Add("WhiteSpace", new TestControlInfo(false, typeof(RadSpinEditorTestControl), typeof(RadSpinEditorTestControl.PropertyNames), RadSpinEditorTestControl.PropertyDescriptors));
            controls.Add(ControlType.TabList.Name, new TestControlInfo(false, typeof(RadPageViewTestControl), typeof(RadPageViewTestControl.PropertyNames), RadPageViewTestControl.PropertyDescriptors));
            controls.Add(ControlType.TabPage.Name, new TestControlInfo(true, typeof(RadPageViewItemTestControl), typeof(RadPageViewItemTestControl.PropertyNames), RadPageViewItemTestControl.PropertyDescriptors));
            controls.Add(ControlType.StatusBar.Name, new TestControlInfo(false, typeof(RadStatusStripTestControl), typeof(RadStatusStripTestControl.PropertyNames), RadStatusStripTestControl.PropertyDescriptors));
            controls.Add("IpAddress", new TestControlInfo(false, typeof(RadMaskedEditBoxTestControl), typeof(RadMaskedEditBoxTestControl.PropertyNames), RadMaskedEditBoxTestControl.PropertyDescriptors));
            controls.Add("TreeButton", new TestControlInfo(false, typeof(RadDateTimePickerTestControl), typeof(RadDateTimePickerTestControl.PropertyNames), RadDateTimePickerTestControl.PropertyDescriptors));
        }

        /// <summary>
        /// This is per-instance state that is set only for the duration of SetPropertyValue. While
        /// it is set, GetControlSupportLevel returns NoSupport, so the copied control's own
        /// SetProperty call is declined by this provider instead of coming back into
        /// SetPropertyValue.
        /// </summary>
        private bool isInThisProvider = false;

        /// <summary>
        /// Resolves the descriptor in two steps: control type, then property name. An unknown type
        /// or an unknown property both end in NotSupportedException. The grid's descriptor table
        /// ignores case, so "rowcount" finds RowCount.
        /// </summary>
        public override UITestPropertyDescriptor GetPropertyDescriptor(UITestControl uiTestControl, string propertyName)
        {
            string type = uiTestControl.ControlType.Name;
            
            if (controls.ContainsKey(type))
            {
                Dictionary<string, UITestPropertyDescriptor> descriptors = controls[type].PropertyDescriptors;
                
                if (descriptors.ContainsKey(propertyName))
                    return descriptors[propertyName];
            }
            
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the Keys view of the shared descriptor dictionary itself, so every caller sees
        /// the same live collection.
        /// </summary>
        public override ICollection<string> GetPropertyNames(UITestControl uiTestControl)
        {
            string type = uiTestControl.ControlType.Name;
            
            if (controls.ContainsKey(type))
                return controls[type].PropertyDescriptors.Keys;
            
            throw new NotSupportedException();
        }

        /// <summary>
        /// Allows a read only when the type and the property are both registered. The value is then
        /// fetched over IPC from the process that hosts the control.
        /// </summary>
        public override object GetPropertyValue(UITestControl uiTestControl, string propertyName)
        {
            // ControlType is refused outright, so it is never fetched over IPC.
            if (propertyName == "ControlType")
                throw new NotSupportedException();
            
            string type = uiTestControl.ControlType.Name;
            
            if (controls.ContainsKey(type))
            {
                TestControlInfo controlInfo = controls[type];
                Dictionary<string, UITestPropertyDescriptor> descriptors = controlInfo.PropertyDescriptors;
                
                if (descriptors.ContainsKey(propertyName))
                {
                    // The request carries the property name and the registered type name. The Data
                    // field is filled in just below.
                    IPCMessage request = new IPCMessage(IPCMessage.MessageTypes.SINGLE_PROPERTY, propertyName, null, type);
                    
                    // Entries flagged as elements switch the request to ELEMENT_SINGLE_PROPERTY.
                    if (controlInfo.IsElement)
                        request.Type = IPCMessage.MessageTypes.ELEMENT_SINGLE_PROPERTY;
                    
                    // get name of control in case there are more controls with same parent and this one is a sub-control
                    request.Data = GetElementName(uiTestControl);
 
                    // The first attempt targets the window that owns this control.
                    IPCMessage response = IPCServer.SendRequest(uiTestControl.WindowHandle, request);
                    // The value defaults to an empty string. A response whose Data is null keeps
                    // that empty string and is not retried; only a missing response triggers the
                    // retry against LastWindowHandle.
                    string value = "";
                    
                    if (response != null && response.Data != null)
                    {
                        value = response.Data.ToString();
                    }
                    else if (response == null)
                    {
                        // try for last test control
                        response = IPCServer.SendRequest(RadControlsTechnologyManager.LastWindowHandle, request);
                        
                        if (response != null && response.Data != null)
                        {
                            value = response.Data.ToString();
                        }
                    }
            
                    // The result is always a string, whatever type the descriptor declares.
                    return value;
                }
            }
                     
            throw new NotSupportedException();
        }

        /// <summary>
        /// Claims native support only when three things hold: no write is in progress, the control
        /// comes from the TPF technology set up by RadControlsTechnologyManager, and its type name
        /// is registered.
        /// </summary>
        public override int GetControlSupportLevel(UITestControl uiTestControl)
        {
            string type = uiTestControl.ControlType.Name;
            
            if (!isInThisProvider && uiTestControl.TechnologyName == "TPF" && controls.ContainsKey(type))
                return (int)ControlSupport.NativeSupport;
            
            return (int)ControlSupport.NoSupport;
        }

        /// <summary>
        /// Every specialized class is searched by ControlType alone; the argument is not consulted.
        /// </summary>
        public override string[] GetPredefinedSearchProperties(Type specializedClass)
        {
            return new string[] { UITestControl.PropertyNames.ControlType };
        }

        /// <summary>
        /// Returns null for an unregistered type name, which leaves the framework without a
        /// specialized class for that control.
        /// </summary>
        public override Type GetSpecializedClass(UITestControl uiTestControl)
        {
            string type = uiTestControl.ControlType.Name;
            
            if (controls.ContainsKey(type))
                return controls[type].SpecializedClassType;

            return null;
        }

        /// <summary>
        /// Returns null for an unregistered type name, in the same way as GetSpecializedClass.
        /// </summary>
        public override Type GetPropertyNamesClassType(UITestControl uiTestControl)
        {
            string type = uiTestControl.ControlType.Name;
            
            if (controls.ContainsKey(type))
                return controls[type].PropertyNamesType;
            
            return null;            
        }

        /// <summary>
        /// The try/finally resets isInThisProvider even when a mouse, keyboard or search step
        /// throws. Without that reset, this provider would keep declining every control afterwards.
        /// </summary>
        public override void SetPropertyValue(UITestControl uiTestControl, string propertyName, object propertyValue)
        {
            isInThisProvider = true;
            
            try
            {
                // The write goes through a fresh UITestControl copy. With the flag set, the
                // framework resolves that copy through another provider.
                UITestControl copiedControl = GetCopiedControl(uiTestControl);

                // A Text write on the grid's edit text box is forwarded as the WinEdit Text
                // property.
                if (String.Equals(propertyName, RadGridEditTextBoxTestControl.PropertyNames.Text, StringComparison.OrdinalIgnoreCase))
                {
                    copiedControl.SetProperty(WinEdit.PropertyNames.Text, propertyValue);
                }
                else if (String.Equals(propertyName, RadGridViewCellTestControl.PropertyNames.Text , StringComparison.OrdinalIgnoreCase))
                {
                    // A Text write on a control that is not a cell does nothing.
                    if (copiedControl.ControlType.Equals(ControlType.Cell))
                    {
                        // Clicking the cell is meant to open its editor, which is then looked up
                        // as a RadGridEditTextBoxTestControl under the cell.
                        Mouse.Click(copiedControl);

                        try
                        {
                            RadGridEditTextBoxTestControl textBox = new RadGridEditTextBoxTestControl(copiedControl);
                            try
                            {
                                // If the click is refused because the control is blocked, the
                                // centre of the editor's bounding rectangle is clicked directly.
                                // For example, a rectangle at (100, 40) sized 80 by 20 is clicked
                                // at (140, 50).
                                Mouse.Click(textBox);
                            }
                            catch (Microsoft.VisualStudio.TestTools.UITest.Extension.FailedToPerformActionOnBlockedControlException ex)
                            {
                                Rectangle rect = textBox.BoundingRectangle;
                                Mouse.Click(new Point(rect.X + rect.Width/2, rect.Y + rect.Height/2));
                            }

                            // Home, then Shift+End, then Delete select and clear the existing text
                            // before the new value is typed. ToString is called on the value, so a
                            // null value throws here.
                            Keyboard.SendKeys("{Home}");
                            Keyboard.SendKeys("{End}", ModifierKeys.Shift);
                            Keyboard.SendKeys("{Delete}");
                            Keyboard.SendKeys(propertyValue.ToString());
                        }
                        catch (Microsoft.VisualStudio.TestTools.UITest.Extension.UITestControlNotFoundException ex)
                        {
                            // When the editor is not found, the cell is clicked once more and the
                            // sequence is repeated a single time. A second failure propagates to
                            // the caller.
                            Mouse.Click(copiedControl);
                            RadGridEditTextBoxTestControl textBox = new RadGridEditTextBoxTestControl(copiedControl);
                            Mouse.Click(textBox);
                            Keyboard.SendKeys("{Home}");
                            Keyboard.SendKeys("{End}", ModifierKeys.Shift);
                            Keyboard.SendKeys("{Delete}");
                            Keyboard.SendKeys(propertyValue.ToString());
                        }
                    }
                }
                else
                {
                    // Every other property is set on another fresh copy, not on copiedControl.
                    GetCopiedControl(uiTestControl).SetProperty(propertyName, propertyValue);
                }
            }            
            finally
            {
                isInThisProvider = false;
            }
        }

        /// <summary>
        /// Maps SetValueAction to the property it changes: a list maps to SelectedIndex, a list
        /// item to Selected, and a cell to Text. Every other action or control type throws
        /// NotSupportedException.
        /// </summary>
        public override string GetPropertyForAction(UITestControl uiTestControl, UITestAction action)
        {
            if (action is SetValueAction)
            {
                if (uiTestControl.ControlType.Name == ControlType.List.Name)
                    return RadListTestControl.PropertyNames.SelectedIndex;
                else if (uiTestControl.ControlType.Name == ControlType.ListItem.Name)
                    return RadListDataItemTestControl.PropertyNames.Selected;
                else if (uiTestControl.ControlType.Name == ControlType.Cell.Name)
                    return RadGridViewCellTestControl.PropertyNames.Text;
            }
            
            throw new NotSupportedException();
        }

        /// <summary>
        /// No control state is mapped to a property; both the result and stateValues are null.
        /// </summary>
        public override string[] GetPropertyForControlState(UITestControl uiTestControl, ControlStates uiState, out bool[] stateValues)
        {
            stateValues = null;            
            return null;
        }

        /// <summary>
        /// Finds the name that identifies a sub-control by parsing the control's string form. For
        /// example, "...[MSAA]Name='Row 3'..." yields "Row 3".
        /// </summary>
        private string GetElementName(UITestControl uiTestControl)
        {
            string s = uiTestControl.ToString();
            string seek = "[MSAA]Name='";
            int index = s.IndexOf(seek);

            if (index != -1)
            {
                index += seek.Length;
                // The search for the closing quote starts right after the opening one, and an
                // empty name ('') falls through to the accessible name.
                int endIndex = s.IndexOf('\'', index);

                if (endIndex > index)
                {
                    return s.Substring(index, endIndex - index);
                }
            }

            // If no non-empty MSAA name is found in the string, the accessible name of the first
            // native element is used, with Type.Missing passed as the child argument.
            object[] nativeElement = uiTestControl.NativeElement as object[];
            IAccessible accElement = nativeElement[0] as IAccessible;

            if (accElement != null)
            {
                return accElement.get_accName(Type.Missing);
            }

            // An empty string is returned when neither source gives a name.
            return "";
        }

        /// <summary>
        /// Reads the number inside "RuntimeId [...]" up to the first underscore and uses it as a
        /// window handle. For example, "RuntimeId [1234_7]" gives 1234. A part that is not a number
        /// parses to 0, and when there is no RuntimeId the control's own WindowHandle is returned.
        /// </summary>
        private IntPtr GetWindowHandle(UITestControl uiTestControl)
        {
            string s = uiTestControl.ToString();
            string seek = "RuntimeId [";
            int index = s.IndexOf(seek);

            if (index != -1)
            {
                index += seek.Length;
                int endIndex = s.IndexOf(']', index + 1);

                if (endIndex != -1)
                {
                    string type = s.Substring(index, endIndex - index);

                    endIndex = type.IndexOf('_');

                    if (endIndex != -1)
                    {
                        type = type.Substring(0, endIndex);
                    }
                    
                    int i = 0;
                    int.TryParse(type, out i);

                    return new IntPtr(i);
                }
            }

            return uiTestControl.WindowHandle;
        }

        /// <summary>
        /// Builds a new UITestControl and fills it through CopyFrom from the given control.
        /// </summary>
        private UITestControl GetCopiedControl(UITestControl control)
        {
            UITestControl newControl = new UITestControl();
            
            newControl.CopyFrom(control);
            
            return newControl;
        }
    }
}
