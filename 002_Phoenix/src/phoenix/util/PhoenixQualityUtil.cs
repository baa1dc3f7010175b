/*
 * Chooses graphics quality settings and defines desktop and mobile level enums, plus an inspector
 * enum listing all five levels. On mobile platforms Apply detects a level from the Android device
 * year and hands it to QualityUtil; on other platforms the desktop High level is set. The low and
 * medium mobile levels also cap shader LOD and enable the SIMPLE shader keyword globally.
 */
using System;
using solnerex.core.util;
using solnerex.core.video;
using UnityEngine;

namespace phoenix.util
{
	public static class PhoenixQualityUtil
	{
        public enum DesktopGraphicsQualityLevels
        {            
			Low = 0,
			High = 1,
		}

        /// <summary>
        /// The numbers don't follow quality order: MobileMedium is 2, above MobileHigh's 1, so
        /// compare members by name, not by value.
        /// </summary>
        public enum MobileGraphicsQualityLevels
        {
            MobileLow = 0,
            MobileHigh = 1,
            MobileMedium = 2,
        }

        /// <summary>
        /// Desktop levels keep their numbers here and mobile levels are shifted up by two, e.g.
        /// MobileMedium 2 becomes 4.
        /// </summary>
        [QualitySettingsAttribute]
        public enum InspectorGraphicsQualityLevels
        {
            Low = 0,
            High = 1,
            MobileLow = 2,
            MobileHigh = 3, 
            MobileMedium = 4,
        }

        public static MobileGraphicsQualityLevels AutoDetectMobileSettings()
        {
            PhoenixQualityUtil.MobileGraphicsQualityLevels defaultQuality = PhoenixQualityUtil.MobileGraphicsQualityLevels.MobileHigh;
			// On iPhone this always throws; other platforms that are not Android keep the
			// MobileHigh default.
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				throw new InvalidOperationException("Compile time flags and runtime variables do not agree on platform.");
			}
			if (Application.platform == RuntimePlatform.Android)
			{
                int yearDevice = 0;
                try
                {
                    using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            // Calls a Java method named getDeviceYear on the current Unity
                            // activity.
                            yearDevice = activity.Call<int>("getDeviceYear");
                        }
                    }
                }
                catch(Exception e)
                {
                    Debug.LogException(e);
                    // Any exception, and any year of 0 or below, becomes int.MaxValue, which falls
                    // through to MobileHigh.
                    yearDevice = int.MaxValue;
                }
                
                if (yearDevice <= 0)
                    yearDevice = int.MaxValue;

                // Example: 2012 or earlier gives MobileLow, 2013 gives MobileMedium, and 2014 or
                // an unknown year gives MobileHigh.
                if (yearDevice <= 2012)
                {
                    defaultQuality = MobileGraphicsQualityLevels.MobileLow;
                }
                else if (yearDevice <= 2013)
                {
                    defaultQuality = MobileGraphicsQualityLevels.MobileMedium;
                }
                else
                {
                    defaultQuality = MobileGraphicsQualityLevels.MobileHigh;
                }

                Screen.SetResolution(Screen.width, Screen.height, true); // Force resolution here so that it doesn't go grey.
			}

            if (defaultQuality == MobileGraphicsQualityLevels.MobileMedium || defaultQuality == MobileGraphicsQualityLevels.MobileLow)
            {
                // Subshaders with a LOD above 200 are not used at these levels, and shaders can
                // branch on the SIMPLE keyword.
                Shader.globalMaximumLOD = 200;
                Shader.EnableKeyword("SIMPLE");
            }

            return defaultQuality;
        }

        public static DesktopGraphicsQualityLevels getQualityLevelByString(string qualityStr)
        {
            try
            {
                // Enum.Parse is case-sensitive and also accepts numeric strings; anything it
                // rejects, including null, is logged and falls back to High.
                return (DesktopGraphicsQualityLevels)(Enum.Parse(typeof(DesktopGraphicsQualityLevels), qualityStr));
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return DesktopGraphicsQualityLevels.High;
            }
        }

        public static void Apply(string quality)
		{
            if (Application.isMobilePlatform)
            {
                // Detection runs on every call, so the shader LOD and keyword changes are applied
                // again each time.
                QualityUtil.Apply((int)PhoenixQualityUtil.AutoDetectMobileSettings(), true);
            }
            else
            {
                QualitySettings.SetQualityLevel((int)DesktopGraphicsQualityLevels.High);
            }
		}
	}
}
