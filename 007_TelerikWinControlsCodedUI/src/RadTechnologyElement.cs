/*
 * Wraps each MSAA or TPF core element so that its query ID can be extended. For control types
 * registered with RadControlsPropertyProvider, the base query gains an AccessibleDescription
 * condition taken from the element's current value. Controls that agree on every other search
 * property can then still be told apart. The adjusted query is computed once and cached on the
 * element.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.VisualStudio.TestTools.UITest.Extension;
using Microsoft.VisualStudio.TestTools.UITesting;
using Accessibility;

namespace Telerik.WinControls.CodedUI
{
    [ComVisible(true)]
    public class RadTechnologyElement : UITechnologyElementProxy
    {
        /// <summary>
        /// Cache for QueryId. Once it is set, later changes to AccessibleDescription are not
        /// reflected in it.
        /// </summary>
        IQueryElement queryElement = null;

        public RadTechnologyElement(RadControlsTechnologyManager technologyManager, IUITechnologyElement coreElement)
            : base(technologyManager, coreElement)
        {            
        }

        public override IQueryElement QueryId
        {
            get
            {
                if (this.queryElement == null)
                {
                    // The query object returned by the base class is modified in place rather than
                    // copied.
                    this.queryElement = base.QueryId;

                    if (RadControlsPropertyProvider.controls.ContainsKey(ControlTypeName))
                    {
                        this.UpdateQueryId(this, this.queryElement, new string[] { "AccessibleDescription" });
                    }
                }
                return this.queryElement;
            }
        }

        /// <summary>
        /// Adds a condition for each inclusion property that the query does not already test.
        /// Existing names are matched ignoring case, so a present "accessibledescription" condition
        /// is kept as it is. Each new condition uses the element's current value cast to string,
        /// which becomes null for a value that is not a string. The condition array is replaced
        /// only when something was added.
        /// </summary>
        private void UpdateQueryId(UITechnologyElement element, IQueryElement queryElement, string[] inclusionProperties)
        {
            List<IQueryCondition> conditions = new List<IQueryCondition>(queryElement.Condition.Conditions);

            if (conditions != null)
            {
                bool updated = false;

                foreach (string name in inclusionProperties)
                {
                    bool found = false;
                    foreach (IQueryCondition condition in conditions)
                    {
                        PropertyCondition propCondition = condition as PropertyCondition;

                        if (propCondition != null)
                        {
                            if (String.Equals(propCondition.PropertyName, name, StringComparison.OrdinalIgnoreCase))
                            {
                                found = true;
                                break;
                            }
                        }
                    }

                    if (!found)
                    {
                        // The property is read from the element passed in, which is this wrapper.
                        string value = element.GetPropertyValue(name) as string;
                        PropertyCondition newCondition = new PropertyCondition(name, value);

                        conditions.Add(newCondition);
                        updated = true;
                    }
                }

                if (updated)
                {
                    // The query takes a new array built from the list, which holds the original
                    // conditions followed by the added ones.
                    queryElement.Condition.Conditions = conditions.ToArray();
                }
            }
        }
    }
}
