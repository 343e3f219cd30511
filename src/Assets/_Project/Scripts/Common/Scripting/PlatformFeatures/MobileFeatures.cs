namespace Assets._Project.Scripts.Common.Scripting.PlatformFeatures
{
    // The feature set of the phones, built on top of another feature set.
    public class MobileFeatures<T>
    {
        public MobileFeatures(T baseFeatures)
        {
        }
    }
}
