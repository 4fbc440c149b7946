/*
 * Static read-only facade over device ID, network type, country, language and device model, each
 * read from the internal system instance on every access.
 */
using Valrinor.Internal;

namespace Valrinor.SDK {
	public sealed class NZSystem
	{
		public static string deviceId { get { return NZSystemInternal.instance.deviceId; } }
		public static string networkType { get { return NZSystemInternal.instance.networkType; } }
		public static string countryCode { get { return NZSystemInternal.instance.countryCode; } }
		public static string languageCode { get { return NZSystemInternal.instance.languageCode; } }
		public static string deviceModel { get { return NZSystemInternal.instance.deviceModel; } }
	}
}
