// Stand-in for the Coded UI framework's test controls (Microsoft.VisualStudio.TestTools.UITesting): the control
// the host found (its search properties, technology, window, native element, bounds), control types, property
// descriptors, the property provider base and the playback input (Mouse, Keyboard). The host's search and
// recorder are not rebuilt: the host (or a test) fills in what it found.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Input;
using Microsoft.VisualStudio.TestTools.UITest.Common;
using Microsoft.VisualStudio.TestTools.UITest.Extension;

namespace Microsoft.VisualStudio.TestTools.UITesting
{
    /// <summary>
    /// A control of the application under test. Its control type is its ControlType search property; its other
    /// values are those the host set (SetProperty) and reads back (GetPropertyCore).
    /// </summary>
    public class UITestControl
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public UITestControl()
            : this(null)
        {
        }

        public UITestControl(UITestControl searchLimitContainer)
        {
            Container = searchLimitContainer;
        }

        /// <summary>The control the search is limited to.</summary>
        public UITestControl Container { get; private set; }

        public PropertyExpressionCollection SearchProperties { get; } = new PropertyExpressionCollection();

        public ControlType ControlType
        {
            get
            {
                string name = SearchProperties[PropertyNames.ControlType];
                return name == null ? null : ControlType.GetControlType(name);
            }
            set { SearchProperties.Add(PropertyNames.ControlType, value.Name); }
        }

        public string TechnologyName { get; set; }

        public IntPtr WindowHandle { get; set; }

        /// <summary>The technology's own element (for MSAA: the accessible object and its child id).</summary>
        public object NativeElement { get; set; }

        /// <summary>The element the host found the control at.</summary>
        public IUITechnologyElement TechnologyElement { get; set; }

        /// <summary>Where the control stands on the screen; empty while the host has not located it.</summary>
        public Rectangle BoundingRectangle { get; set; }

        public void CopyFrom(UITestControl control)
        {
            Container = control.Container;
            foreach (var property in control.SearchProperties)
                SearchProperties.Add(property.Key, property.Value);
            TechnologyName = control.TechnologyName;
            WindowHandle = control.WindowHandle;
            NativeElement = control.NativeElement;
            TechnologyElement = control.TechnologyElement;
            BoundingRectangle = control.BoundingRectangle;
            foreach (var property in control.properties)
                properties[property.Key] = property.Value;
        }

        public void SetProperty(string propertyName, object value)
        {
            properties[propertyName] = value;
        }

        protected virtual object GetPropertyCore(string propertyName)
        {
            object value;
            return properties.TryGetValue(propertyName, out value) ? value : null;
        }

        /// <summary>
        /// The query id of the element the host found the control at ("[MSAA]Name='grid';ControlType='Table'"); before
        /// that, the technology in brackets and the search properties.
        /// </summary>
        public override string ToString()
        {
            if (TechnologyElement != null)
                return TechnologyElement.QueryId.ToString();
            return "[" + TechnologyName + "]" + string.Join(";", SearchProperties.Select(p => p.Key + "='" + p.Value + "'"));
        }

        public abstract class PropertyNames
        {
            protected PropertyNames()
            {
            }

            public static readonly string ControlType = "ControlType";
        }
    }

    /// <summary>The search properties of a control, in the order added; adding a name again replaces its value.</summary>
    public class PropertyExpressionCollection : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly List<KeyValuePair<string, string>> expressions = new List<KeyValuePair<string, string>>();

        public string this[string propertyName]
        {
            get
            {
                int index = IndexOf(propertyName);
                return index < 0 ? null : expressions[index].Value;
            }
        }

        public void Add(string propertyName, string propertyValue)
        {
            int index = IndexOf(propertyName);
            var expression = new KeyValuePair<string, string>(propertyName, propertyValue);
            if (index < 0)
                expressions.Add(expression);
            else
                expressions[index] = expression;
        }

        private int IndexOf(string propertyName)
        {
            return expressions.FindIndex(e => string.Equals(e.Key, propertyName, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return expressions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A kind of control, known by its name (case ignored).</summary>
    public class ControlType
    {
        private ControlType(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static readonly ControlType Button = new ControlType("Button");
        public static readonly ControlType Cell = new ControlType("Cell");
        public static readonly ControlType CheckBox = new ControlType("CheckBox");
        public static readonly ControlType ComboBox = new ControlType("ComboBox");
        public static readonly ControlType Edit = new ControlType("Edit");
        public static readonly ControlType List = new ControlType("List");
        public static readonly ControlType ListItem = new ControlType("ListItem");
        public static readonly ControlType MenuBar = new ControlType("MenuBar");
        public static readonly ControlType MenuItem = new ControlType("MenuItem");
        public static readonly ControlType Row = new ControlType("Row");
        public static readonly ControlType StatusBar = new ControlType("StatusBar");
        public static readonly ControlType TabList = new ControlType("TabList");
        public static readonly ControlType TabPage = new ControlType("TabPage");
        public static readonly ControlType Table = new ControlType("Table");
        public static readonly ControlType ToolBar = new ControlType("ToolBar");
        public static readonly ControlType Tree = new ControlType("Tree");
        public static readonly ControlType TreeItem = new ControlType("TreeItem");

        public static ControlType GetControlType(string name)
        {
            return new ControlType(name);
        }

        public override bool Equals(object obj)
        {
            var other = obj as ControlType;
            return other != null && string.Equals(Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Name);
        }

        public override string ToString()
        {
            return Name;
        }
    }

    [Flags]
    public enum UITestPropertyAttributes
    {
        None = 0,
        Readonly = 1,
        Writable = 2
    }

    /// <summary>A property's type and whether it can be set.</summary>
    public class UITestPropertyDescriptor
    {
        public UITestPropertyDescriptor(Type dataType, UITestPropertyAttributes attributes)
        {
            DataType = dataType;
            Attributes = attributes;
        }

        public Type DataType { get; }

        public UITestPropertyAttributes Attributes { get; }
    }

    /// <summary>The service through which an extension answers the host about its controls' properties.</summary>
    public abstract class UITestPropertyProvider
    {
        public abstract int GetControlSupportLevel(UITestControl uiTestControl);
        public abstract ICollection<string> GetPropertyNames(UITestControl uiTestControl);
        public abstract UITestPropertyDescriptor GetPropertyDescriptor(UITestControl uiTestControl, string propertyName);
        public abstract object GetPropertyValue(UITestControl uiTestControl, string propertyName);
        public abstract void SetPropertyValue(UITestControl uiTestControl, string propertyName, object propertyValue);
        public abstract string[] GetPredefinedSearchProperties(Type specializedClass);
        public abstract Type GetSpecializedClass(UITestControl uiTestControl);
        public abstract Type GetPropertyNamesClassType(UITestControl uiTestControl);
        public abstract string GetPropertyForAction(UITestControl uiTestControl, UITestAction action);
        public abstract string[] GetPropertyForControlState(UITestControl uiTestControl, ControlStates uiState, out bool[] stateValues);
    }

    /// <summary>
    /// Mouse playback. A control the host has not located (no bounds) is not found; the stand-in moves the pointer to
    /// the point and presses no button (no input can be synthesized through Windows Forms).
    /// </summary>
    public static class Mouse
    {
        public static void Click(UITestControl control)
        {
            Rectangle bounds = control.BoundingRectangle;
            if (bounds.IsEmpty)
                throw new UITestControlNotFoundException("The control was not found: " + control);
            Click(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
        }

        public static void Click(Point screenCoordinate)
        {
            System.Windows.Forms.Cursor.Position = screenCoordinate;
        }
    }

    /// <summary>Keyboard playback: the keys (Windows Forms' SendKeys syntax) go to the window that has the focus.</summary>
    public static class Keyboard
    {
        public static void SendKeys(string text)
        {
            System.Windows.Forms.SendKeys.SendWait(text);
        }

        public static void SendKeys(string text, ModifierKeys modifierKeys)
        {
            string prefix = ((modifierKeys & ModifierKeys.Control) != 0 ? "^" : "") + ((modifierKeys & ModifierKeys.Alt) != 0 ? "%" : "")
                + ((modifierKeys & ModifierKeys.Shift) != 0 ? "+" : "");
            SendKeys(prefix + "(" + text + ")");
        }
    }
}
