/*
 * Lists three moderation states, Pending, Accepted and Blocked, valued 0 to 2.
 */
namespace Assets._Project.Scripts.Common.Entities
{
    public enum ModerationStatus
    {
        Pending,
        Accepted,
        Blocked
    }
}
