// Stand-ins for Unity 4's iPhoneSettings and iPhoneGeneration. The game runs as an Android
// phone here, so the generation is Unknown, as Unity reports on a device that is not an iPhone.
namespace UnityEngine
{
	public enum iPhoneGeneration { Unknown, iPhone4, iPhone4S, iPhone5, iPhone5C, iPhone5S, iPhone6, iPhone6Plus, iPad1Gen, iPad2Gen, iPad3Gen, iPad4Gen, iPadMini1Gen, iPadUnknown }

	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation { get { return iPhoneGeneration.Unknown; } }
	}
}
