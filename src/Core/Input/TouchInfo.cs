namespace Core.Input
{
    /// <summary>
    /// Information on one touch of a pinch (PinchInfo.touch1, touch2)
    /// </summary>
    public struct TouchInfo
    {
    }
}
