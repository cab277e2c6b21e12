// Stands in for the iOS namespaces the app imports with nothing or almost nothing used from them:
// AVFoundation (the audio-session interruption arguments), SystemConfiguration (reachability
// types), StoreKit, ImageIO, MobileCoreServices and CoreImage (imported only).
// The store answers as a fresh user: nothing is bought here.
using System;

namespace AVFoundation
{
	public class AVAudioSessionInterruptionEventArgs : EventArgs
	{
	}
}

namespace SystemConfiguration
{
	public class NetworkReachability
	{
	}

	[Flags]
	public enum NetworkReachabilityFlags
	{
		Reachable = 2
	}
}

namespace StoreKit
{
	internal static class Unused
	{
	}
}

namespace ImageIO
{
	internal static class Unused
	{
	}
}

namespace MobileCoreServices
{
	internal static class Unused
	{
	}
}

namespace CoreImage
{
	internal static class Unused
	{
	}
}
