// Stand-in for the analytics SDKs: Unity Analytics, Facebook (FB.LogAppEvent) and Adjust; each call is recorded.
namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName) { Engine.Record("analytics " + customEventName); }
	}
}

namespace Facebook.Unity
{
	public static class FB
	{
		public static void LogAppEvent(string logEvent) { UnityEngine.Engine.Record("facebook " + logEvent); }
	}
}

namespace com.adjust.sdk
{
	public class AdjustEvent
	{
		public readonly string eventToken;
		public AdjustEvent(string eventToken) { this.eventToken = eventToken; }
	}

	public static class Adjust
	{
		public static void trackEvent(AdjustEvent adjustEvent) { UnityEngine.Engine.Record("adjust " + adjustEvent.eventToken); }
	}
}
