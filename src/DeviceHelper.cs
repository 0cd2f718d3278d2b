/*
 * Reads device details: the iOS version, parsed from the operating system string, and the Android
 * API level, read through a Java class.
 */
using System;
using UnityEngine;

public class DeviceHelper
{
    private const string IOSDEVICE_STRING_IPHONE = "iphone";
    private const string IOSDEVICE_STRING_IPAD = "ipad";

    public enum IOSDevice
    {
        iPhone,
        iPhone4,
        iPad,
        iPad3,
    }

    public static IOSDevice? IOSDevice_Get() {
        IOSDevice? result = null;

        return result;
    }

    public struct VersionNumber
    {
        public int major;
        public int minor;
        public int revision;
    }

    public static VersionNumber GetIOSSdkVersion()
    {
        // Off iOS this returns all zeros. On iOS it takes the last space-separated word of
        // SystemInfo.operatingSystem and splits it on dots, so "iPhone OS 6.1" gives major 6,
        // minor 1 and revision 0. Parts beyond the third are ignored, and a part that fails to
        // parse stays 0.
        VersionNumber version = new VersionNumber();

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string[] searchTokens = {" "," "};
            string[] tokens = SystemInfo.operatingSystem.Split(searchTokens,StringSplitOptions.None);
            string strVersion = tokens[tokens.Length-1];
            string[] searchVersionTokens = {"."};
            string[] tokensVersion = strVersion.Split(searchVersionTokens, StringSplitOptions.None);

            for (int count = 0; count < tokensVersion.Length; count++)
            {
                if (count == 0)
                {
                    int.TryParse(tokensVersion[0], out version.major);
                } else if (count == 1)
                {
                    int.TryParse(tokensVersion[1], out version.minor);
                } else if (count == 2)
                {
                    int.TryParse(tokensVersion[2], out version.revision);
                }
            }
        }

        return version;
    }

    public static int AndroidDevice_GetAPILevel()
    {
        int result = -1;

        // Calls the static Java method APIVersion and returns its int; the using block releases
        // the Java class reference afterward.
        using (AndroidJavaClass hvJava = new AndroidJavaClass("com.garsania.utils.Net"))
        {
            result = hvJava.CallStatic<int>("APIVersion");
        }

        return result;
    }
}
