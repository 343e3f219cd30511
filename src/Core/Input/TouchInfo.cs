namespace Core.Input
{
    // Information on one touch of a pinch (PinchInfo.touch1, touch2).
    public struct TouchInfo
    {
    }
}
