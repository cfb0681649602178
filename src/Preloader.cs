using UnityEngine;

/// <summary>
/// Holds the device identifier that analytics events send as their user id.
/// </summary>
public static class Preloader
{
    public static string deviceID = SystemInfo.deviceUniqueIdentifier;
}
