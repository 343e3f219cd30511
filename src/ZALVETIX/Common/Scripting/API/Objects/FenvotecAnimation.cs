using UnityEngine;

namespace ZALVETIX.Common.Scripting.API.Objects
{
    /// <summary>
    /// Script-facing wrapper around a Unity Animation, as FenvotecObject.getAnimations returns it.
    /// </summary>
    public class FenvotecAnimation
    {
        private FenvotecAnimation(Animation animation)
        {
        }

        public static explicit operator FenvotecAnimation(Animation animation) =>
            animation == null ? null : new FenvotecAnimation(animation);
    }
}
