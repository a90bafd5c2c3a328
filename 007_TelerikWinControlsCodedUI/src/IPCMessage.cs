namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// A property request the provider sends to the application that owns a control's window, and the answer it
    /// reads back: the kind of request, the property name, the control type and Data (the element's name on the way
    /// out, the property's value on the way back).
    /// </summary>
    public class IPCMessage
    {
        public enum MessageTypes
        {
            /// <summary>A property of a control.</summary>
            SINGLE_PROPERTY,
            /// <summary>A property of an element inside a host control (a cell, a row, an item).</summary>
            ELEMENT_SINGLE_PROPERTY
        }

        public IPCMessage(MessageTypes type, string propertyName, object data, string controlType)
        {
            Type = type;
            PropertyName = propertyName;
            Data = data;
            ControlType = controlType;
        }

        public MessageTypes Type { get; set; }

        public string PropertyName { get; set; }

        public object Data { get; set; }

        public string ControlType { get; set; }
    }
}
