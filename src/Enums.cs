namespace SeltaTro
{
    /// <summary>
    /// Where a control draws its text. The upper-case names are the older spellings that some
    /// designer files still use; they stand for the same places.
    /// </summary>
    public enum TextAlignment
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
        Center = MiddleCenter,
        MIDDLE_LEFT = MiddleLeft,
        MIDDLE_CENTER = MiddleCenter
    }

    /// <summary>
    /// How a control draws its text: plain, or with a highlight and a shadow at an offset.
    /// </summary>
    public enum TextStyle
    {
        Normal,
        Raised,
        LowerRaised,
        BevelIn,
        RecessedShadow,
        Shadowed
    }

    /// <summary>
    /// The access levels of the admin screens, from the widest to the narrowest.
    /// </summary>
    public enum AdminGroup
    {
        SuperAdmin,
        Administrator,
        Calibration,
        Group
    }

    public enum CursorStyle
    {
        Default,
        Block
    }

    public enum EditValueType
    {
        Any,
        String,
        Integer
    }

    public enum KeypoardType
    {
        Alphanumeric,
        Numeric,
        LeftQWERTY,
        Smart
    }
}
