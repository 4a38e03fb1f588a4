/*
 * Copies device facts from SystemInfo into static fields and returns them through static getters.
 * Run must be called first; before it, the name, identifier and operating-system getters return
 * null.
 */
using UnityEngine;

class Device
{
	#region Field

	private readonly static string pathURL = string.Empty;

	private static string deviceModel = null;
	private static string deviceName = null;
	private static string deviceUniqueIdentifier = null;
	private static string operatingSystem = null;

	#endregion

	#region Method

    public static void Run()
	{
		deviceModel				= SystemInfo.deviceModel;
		deviceUniqueIdentifier	= SystemInfo.deviceUniqueIdentifier;
		deviceName				= SystemInfo.deviceName;
		operatingSystem			= SystemInfo.operatingSystem;
    }

    public static string GetDeviceModel()
    {
        // The result comes from the running platform, not from the cached model. Android and
        // iPhone players get their own strings, and every other platform, editors included,
        // reports Windows.
        switch (Application.platform)
        {
            default:
                return "Windows";

            case RuntimePlatform.Android:
                return "Android";

            case RuntimePlatform.IPhonePlayer:
                return "IOS";
        }
    }

	public static string GetDeviceName()
	{
		return deviceName;
	} 

	public static string GetDeviceUniqueIdentifier()
	{
		return deviceUniqueIdentifier;
	}

	public static string GetOperatingSystem()
	{
		return operatingSystem;
	}

	public static string GetPathURL()
	{
        return pathURL;
    }
	#endregion
}
