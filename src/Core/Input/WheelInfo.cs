namespace Core.Input
{
    /// <summary>
    /// Inforamtion on the current touch event for a zoom event
    /// </summary>
    public struct WheelInfo
    {
        /// <summary>
        /// The amount zoomed since last frame
        /// </summary>
        public float zoomAmount;
    }
}
