/*
 * Holds two on/off options for a form, with font changes on by default, plus three event handler
 * slots.
 */
using System;

namespace FormCustom.Forms;

public class BaseFormConfig
{
    public bool ChangeBackColor { get; set; }
    public bool ChangeFont { get; set; } = true;
}

internal class EventHolder
{
    public EventHandler c_ControlChanged { get; set; }
    public EventHandler c_OnLeave { get; set; }
    public EventHandler c_OnEnter { get; set; }
}
