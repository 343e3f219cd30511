using UnityEngine;

namespace ZALVETIX.Common.Scripting.API.Objects
{
    /// <summary>
    /// Script-facing wrapper around a Unity Animation, as FenvotecObject.getAnimations returns it.
    /// </summary>
    public class FenvotecAnimation
    {
        private readonly Animation animation;

        private FenvotecAnimation(Animation animation)
        {
            this.animation = animation;
        }

        public static explicit operator FenvotecAnimation(Animation animation) =>
            animation == null ? null : new FenvotecAnimation(animation);
    }
}
