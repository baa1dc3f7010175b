/*
 * Application-start message that records device ID, OS, memory size, device type and model, locale
 * and client version when constructed, and posts to "start". JsonName attributes set the
 * serialized field names.
 */
using solnerex.core.device;
using JsonFx.Json;
using UnityEngine;

namespace phoenix.analytics.messages
{
  class AnalyticsApplicationStart : BaseAnalyticsData
  {
    [JsonName("device_id")]
    public string DeviceID;

    [JsonName("os")]
    public string OS;

    [JsonName("memory_size")]
    public int MemorySize;

    [JsonName("device_type")]
    public UnityEngine.DeviceType DeviceType;

    [JsonName("device_model")]
    public string DeviceModel;

    [JsonName("language")]
    public string Language;

    [JsonName("client_version")]
    public string ClientVersion;

    [JsonName("deep_link")]
    public string DeepLink;

    public AnalyticsApplicationStart()
    {
      DeviceID  = DeviceUniqueIdentifier.ID;
      OS          = SystemInfo.operatingSystem;
      MemorySize  = SystemInfo.systemMemorySize;
      DeviceType  = SystemInfo.deviceType;
      DeviceModel = SystemInfo.deviceModel;
      Language    = TextLocalization.CurrentLocale.ToString();
      ClientVersion = "1.23.3.3313";
      // Stays empty until AnalyticsManager fills it after the deep link initializes; the end
      // message, built directly, keeps it empty.
      DeepLink    = string.Empty;
    }

    public override string UrlEndPoint
    {
      get
      {
        return "start";
      }
    }
  }
}
