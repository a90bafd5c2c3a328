namespace FormCustom.Waiting
{
    /// <summary>
    /// How a <see cref="Waiter"/> shows itself over its form: the busy box with a moving bar (the
    /// default), a smaller box, a bar only, the form frozen (disabled) while the work runs, or
    /// hidden (None: the form stays usable and only the focus moves when the work ends).
    /// </summary>
    public enum EnWaiterType
    {
        Default = 0,
        PleaseWait = 1,
        Simple = 2,
        None = 3,
        GifPicture = 4,
        Freeze = 5,
        TopAndBottomCenter = 6,
        Normal = 7,
        MarqueeProgress = 8,
        WithoutControls = 9,
        Visible = 10,
        Small = 11,
        RadWaiting = 12,
        ProgressBar = 13,
        OnlyLoadingWait = 14,
        Loading = 15,
        CheckmarkProgress = 16
    }
}
