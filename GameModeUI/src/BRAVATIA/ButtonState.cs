namespace BRAVATIA
{
    /// <summary>
    /// The states a button shows an image for (ButtonTextures).
    /// </summary>
    public enum ButtonState
    {
        normal,
        hover,
        armed,
    }
}
