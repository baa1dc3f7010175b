using System;
using JsonFx.Json;
using phoenix.analytics.messages;
using solnerex.core.commands;
using UnityEngine;

namespace phoenix.analytics
{
    /// Measures the memory in use when a scene is left and logs each scene change with it.
    public class PerformanceMetrics : MonoBehaviour
    {
        private long preUnloadMemory;
        private long postUnloadMemory;
        private long nextScenePreLoadMemory;
        private long postLoadMemory;

        public void UpdateScenePreUnloadMemory()
        {
            preUnloadMemory = GC.GetTotalMemory(false);
        }

        public void UpdateScenePostUnloadMemory()
        {
            postUnloadMemory = GC.GetTotalMemory(false);
        }

        public void UpdateNextScenePreLoadMemory()
        {
            nextScenePreLoadMemory = GC.GetTotalMemory(false);
        }

        public void UpdateScenePostLoadMemory()
        {
            postLoadMemory = GC.GetTotalMemory(false);
        }

        public void SendSceneChangeAnalytics(string fromScene, string toScene)
        {
            if (!preferences.Prefs.Instance.AnalyticsEnabled.Get().Get())
            {
                return;
            }
            CommandUtil.Execute(new SendAnalyticsData(new SceneChange
            {
                FromScene = fromScene,
                ToScene = toScene,
                PreUnloadMemory = preUnloadMemory,
                PostUnloadMemory = postUnloadMemory,
                PreLoadMemory = nextScenePreLoadMemory,
                PostLoadMemory = postLoadMemory,
                Memory = GC.GetTotalMemory(false)
            }));
        }

        private class SceneChange : SessionAnalyticsData
        {
            [JsonName("from_scene")]
            public string FromScene;

            [JsonName("to_scene")]
            public string ToScene;

            [JsonName("pre_unload_memory")]
            public long PreUnloadMemory;

            [JsonName("post_unload_memory")]
            public long PostUnloadMemory;

            [JsonName("pre_load_memory")]
            public long PreLoadMemory;

            [JsonName("post_load_memory")]
            public long PostLoadMemory;

            [JsonName("memory")]
            public long Memory;

            public override string UrlEndPoint { get { return "sceneChange"; } }
        }
    }
}
