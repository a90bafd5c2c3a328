/*
 * Holds an order record: its Document type, detail and referenced GUIDs, shape info and a list of
 * WebAbad rows, along with a generic holder that pairs a row number with an item. The list
 * property cleans itself each time it is read, so callers get a non-null list with no null
 * entries.
 */
using Entities.Interfaces;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PacketParser.Entities
{
    public class WebOrderAbad :
        IOrderAbad
    {
        public Document OrderType
        {
            get;
            set;
        }

        public Guid DetailGuid
        {
            get;
            set;
        }

        public Guid RefrencedGuid
        {
            get;
            set;
        }
        
        public ShapeInfo ShapeInfo
        {
            get;
            set;
        }

        public Guid Guid
        {
            get;
            set;
        }

        public DateTime Modified
        {
            get;
            set;
        }

        // Just for migration of old version no nessesary do not use
        [Obsolete]
        public int RefrencedID
        {
            get;
            set;
        }

        #region nonentity property
        private List<WebAbad> _detList = null;
        public List<WebAbad> ListAbad
        {
            get
            {
                // Each read rebuilds the stored list without nulls, or creates an empty list if
                // none was set. For a set list [a, null, b], the getter stores and returns a new
                // list [a, b], so the list object the caller assigned is no longer the one held.
                _detList = _detList?.Where(p => p != null).ToList() ?? new List<WebAbad>();
                return _detList;
            }
            set
            {
                _detList = value;
            }
        }
        #endregion nonentity property

        /// <summary>
        /// The initializer is what makes new orders start with Status true; the attribute only
        /// records that default as metadata.
        /// </summary>
        [DefaultValue(true)]
        public bool Status
        {
            get;
            set;
        } = true;
    }

    public class NumberContainer<T>
    {
        public int RowNumber
        {
            get; set;
        }

        public T Item
        {
            get; set;
        }
    }
}
