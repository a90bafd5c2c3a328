/// <summary>
/// One difference found by ChangeTracker: the dotted path of the member and its value on each side.
/// </summary>
public class PropertyDelta
{
    public string Path { get; set; }
    public object OldValue { get; set; }
    public object NewValue { get; set; }
}
