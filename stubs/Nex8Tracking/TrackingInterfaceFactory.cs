// Stands in for the native tracking SDK's factory: every platform gets the logging stand-in (LoggingTracking).
namespace Nex8Tracking.Internal.Native
{
	/// <summary>
	/// Picks the platform's tracking implementation. The native SDK is not part of this project,
	/// so every platform gets the logging stand-in.
	/// </summary>
	public static class TrackingInterfaceFactory
	{
		public static ITracking CreateTrackingInterface()
		{
			return new LoggingTracking();
		}
	}
}
