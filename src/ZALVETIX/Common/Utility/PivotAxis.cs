/*
 * Lists two pivot options, Free and Y, with Free as the default value zero.
 */
namespace ZALVETIX.Common.Utility
{
	public enum PivotAxis { Free, Y }
}
