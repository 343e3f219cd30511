namespace Core.Input
{
    /// <summary>
    /// Inforamtion on the current touch event for a pinch touch event
    /// </summary>
    public struct PinchInfo
    {
        /// <summary>
        /// Information on the first touch
        /// </summary>
        public TouchInfo touch1;
        /// <summary>
        /// Information on the second touch
        /// </summary>
        public TouchInfo touch2;
    }
}
