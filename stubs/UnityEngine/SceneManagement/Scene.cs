// Stand-in for UnityEngine.SceneManagement.Scene: a loaded scene, known by its name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
        public bool isLoaded { get { return name != null && SceneManager.loaded.Contains(name); } }
        public bool IsValid() { return name != null; }

        /// <summary>
        /// Scenes are equal by name here; Unity compares handles, so two loaded copies differ.
        /// </summary>
        public static bool operator ==(Scene a, Scene b) { return a.name == b.name; }
        public static bool operator !=(Scene a, Scene b) { return a.name != b.name; }
        public override bool Equals(object other) { return other is Scene s && s == this; }
        public override int GetHashCode() { return name?.GetHashCode() ?? 0; }
    }

    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }
}
