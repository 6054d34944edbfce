namespace BradaTia.Windows.Forms {
    /// <summary>
    /// TopLeftToRight is value 0, so it is the default for an unset field. Reordering members
    /// changes their numeric values.
    /// </summary>
    public enum ButtonsLayout {
        TopLeftToRight,
        TopLeftToDown,
        TopRightToLeft,
        TopRightToDown,
        // The name other versions' callers use.
        Horizontal = TopLeftToRight,
    }
}
