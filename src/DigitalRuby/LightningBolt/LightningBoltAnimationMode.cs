/*
 * Lists four animation modes, None, Random, Loop and PingPong, valued 0 to 3.
 */
namespace DigitalRuby.LightningBolt
{
    public enum LightningBoltAnimationMode
    {
        None,
        Random,
        Loop,
        PingPong
    }
}
