// Stand-in for the Coded UI framework's extension points (Microsoft.VisualStudio.TestTools.UITest.Extension): the
// extension package the host loads, the technology managers and the elements they hand out, the element's query
// id and the two exceptions a playback raises. The host itself (recorder, search, playback) is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.VisualStudio.TestTools.UITest.Extension
{
    /// <summary>What a test extension hands the host: its services, asked by type through GetService.</summary>
    public abstract class UITestExtensionPackage : IServiceProvider, IDisposable
    {
        public abstract string PackageDescription { get; }
        public abstract string PackageName { get; }
        public abstract string PackageVendor { get; }
        public abstract Version PackageVersion { get; }
        public abstract Version VSVersion { get; }
        public abstract object GetService(Type serviceType);
        public abstract void Dispose();
    }

    /// <summary>The service that decides which recorded actions the host keeps.</summary>
    public abstract class UITestActionFilter
    {
    }

    /// <summary>How well a technology or provider supports a window or control; a higher value wins.</summary>
    public enum ControlSupport
    {
        NoSupport = 0,
        DefaultSupport = 1,
        NativeSupport = 2
    }

    /// <summary>The states a control can be asked about.</summary>
    [Flags]
    public enum ControlStates
    {
        None = 0
    }

    /// <summary>A UI technology (such as MSAA) as the host sees it.</summary>
    public abstract class UITechnologyManager
    {
        public abstract string TechnologyName { get; }

        public abstract int GetControlSupportLevel(IntPtr windowHandle);
    }

    /// <summary>
    /// A technology that wraps a core technology under its own name. The stand-in host's core technology supports
    /// every window (a non-zero handle) at the default level.
    /// </summary>
    public class UITechnologyManagerProxy : UITechnologyManager
    {
        private readonly string technologyName;

        public UITechnologyManagerProxy(string coreTechnologyName, string technologyName)
        {
            this.technologyName = technologyName;
        }

        public override string TechnologyName
        {
            get { return technologyName; }
        }

        public override int GetControlSupportLevel(IntPtr windowHandle)
        {
            return (int)(windowHandle == IntPtr.Zero ? ControlSupport.NoSupport : ControlSupport.DefaultSupport);
        }

        /// <summary>The element this technology hands out for an element of the core technology.</summary>
        public virtual IUITechnologyElement ConvertToExtensionElement(IUITechnologyElement coreElement)
        {
            return coreElement;
        }
    }

    /// <summary>An element of the UI that a technology found.</summary>
    public interface IUITechnologyElement
    {
        string TechnologyName { get; }
        string ControlTypeName { get; }
        IQueryElement QueryId { get; }
        object GetPropertyValue(string propertyName);
    }

    /// <summary>
    /// An element as the stand-in host finds it: its technology and its properties (by name, case ignored). Its
    /// query id, built once, finds it again by its name and control type.
    /// </summary>
    public class UITechnologyElement : IUITechnologyElement
    {
        private readonly string technologyName;
        private readonly Dictionary<string, object> properties;
        private IQueryElement queryId;

        protected UITechnologyElement()
        {
        }

        public UITechnologyElement(string technologyName, IDictionary<string, object> properties)
        {
            this.technologyName = technologyName;
            this.properties = new Dictionary<string, object>(properties, StringComparer.OrdinalIgnoreCase);
        }

        public virtual string TechnologyName
        {
            get { return technologyName; }
        }

        public virtual string ControlTypeName
        {
            get { return GetPropertyValue("ControlType") as string; }
        }

        public virtual IQueryElement QueryId
        {
            get
            {
                if (queryId == null)
                {
                    var conditions = new[] { "Name", "ControlType" }.Where(properties.ContainsKey)
                        .Select(name => (IQueryCondition)new PropertyCondition(name, properties[name] as string));
                    queryId = new QueryElement(technologyName, new AndCondition(conditions.ToArray()));
                }
                return queryId;
            }
        }

        public virtual object GetPropertyValue(string propertyName)
        {
            object value;
            return properties.TryGetValue(propertyName, out value) ? value : null;
        }
    }

    /// <summary>An element of a proxy technology over an element of its core technology.</summary>
    public class UITechnologyElementProxy : UITechnologyElement
    {
        private readonly UITechnologyManager technologyManager;
        private readonly IUITechnologyElement coreElement;

        public UITechnologyElementProxy(UITechnologyManager technologyManager, IUITechnologyElement coreElement)
        {
            this.technologyManager = technologyManager;
            this.coreElement = coreElement;
        }

        public override string TechnologyName
        {
            get { return technologyManager.TechnologyName; }
        }

        public override string ControlTypeName
        {
            get { return coreElement.ControlTypeName; }
        }

        public override IQueryElement QueryId
        {
            get { return coreElement.QueryId; }
        }

        public override object GetPropertyValue(string propertyName)
        {
            return coreElement.GetPropertyValue(propertyName);
        }
    }

    /// <summary>How the host finds an element again: one condition (usually of several).</summary>
    public interface IQueryElement
    {
        IQueryCondition Condition { get; }
    }

    /// <summary>A search condition; one that joins others holds them in Conditions.</summary>
    public interface IQueryCondition
    {
        IQueryCondition[] Conditions { get; set; }
    }

    /// <summary>The conditions of a technology that find an element: "[MSAA]Name='grid';ControlType='Table'".</summary>
    public class QueryElement : IQueryElement
    {
        private readonly string technologyName;

        public QueryElement(string technologyName, IQueryCondition condition)
        {
            this.technologyName = technologyName;
            Condition = condition;
        }

        public IQueryCondition Condition { get; }

        public override string ToString()
        {
            return "[" + technologyName + "]" + Condition;
        }
    }

    /// <summary>All of its conditions must hold.</summary>
    public class AndCondition : IQueryCondition
    {
        public AndCondition(IQueryCondition[] conditions)
        {
            Conditions = conditions;
        }

        public IQueryCondition[] Conditions { get; set; }

        public override string ToString()
        {
            return string.Join(";", Conditions.Select(c => c.ToString()));
        }
    }

    /// <summary>A property that must have the value; it joins no other conditions.</summary>
    public class PropertyCondition : IQueryCondition
    {
        public PropertyCondition(string propertyName, string value)
        {
            PropertyName = propertyName;
            Value = value;
        }

        public string PropertyName { get; }

        public string Value { get; }

        public IQueryCondition[] Conditions { get; set; }

        public override string ToString()
        {
            return PropertyName + "='" + Value + "'";
        }
    }

    /// <summary>A control that a playback action needs was not found.</summary>
    public class UITestControlNotFoundException : Exception
    {
        public UITestControlNotFoundException(string message) : base(message)
        {
        }
    }

    /// <summary>A playback action was refused because another window blocks the control.</summary>
    public class FailedToPerformActionOnBlockedControlException : Exception
    {
    }
}
