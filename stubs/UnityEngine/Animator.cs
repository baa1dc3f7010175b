// Stand-in for UnityEngine.Animator: keeps the parameters the game sets (by name or hash) and the state it last played;
// there are no clips, so a played state is at its end at once and triggers stay set until reset.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        public int nameHash { get { return Animator.StringToHash(name); } }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int hash) { fullPathHash = hash; shortNameHash = hash; }

        public int fullPathHash { get; }
        public int shortNameHash { get; }
        public float normalizedTime { get { return 1f; } }
        /// <summary>
        /// Unlike Unity, the full path hash is the played name's own hash, so a layer-qualified
        /// name does not match a state played by its short name.
        /// </summary>
        public bool IsName(string name) { return Animator.StringToHash(name) == fullPathHash; }
    }

    public class RuntimeAnimatorController : Object {}

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        readonly Dictionary<int, (AnimatorControllerParameterType type, object value)> values = new Dictionary<int, (AnimatorControllerParameterType, object)>();
        readonly Dictionary<int, int> states = new Dictionary<int, int>();

        [SerializeField] RuntimeAnimatorController m_Controller;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
        public bool isInitialized { get { return isActiveAndEnabled; } }
        public float speed { get; set; } = 1f;

        /// The engine's name hash (a CRC-32 of the name), remembered so that parameters keep their names.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (var b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            var hash = (int)~crc;
            lock (names) names[hash] = name;
            return hash;
        }

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                // Unlike Unity, this lists only the parameters set so far, not the controller's. A
                // hash never named through StringToHash shows as its number.
                return values.Select(p => new AnimatorControllerParameter { name = names.TryGetValue(p.Key, out var n) ? n : p.Key.ToString(), type = p.Value.type }).ToArray();
            }
        }

        /// <summary>
        /// Unity warns about a parameter its controller lacks and ignores it. Here any id is
        /// stored, typed by its last setter.
        /// </summary>
        void set(int id, AnimatorControllerParameterType type, object value) { values[id] = (type, value); }

        T get<T>(int id) { return values.TryGetValue(id, out var v) && v.value is T t ? t : default(T); }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { set(id, AnimatorControllerParameterType.Bool, value); }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return get<bool>(id); }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { set(id, AnimatorControllerParameterType.Int, value); }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { return get<int>(id); }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { set(id, AnimatorControllerParameterType.Float, value); }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return get<float>(id); }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { set(id, AnimatorControllerParameterType.Trigger, true); }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { set(id, AnimatorControllerParameterType.Trigger, false); }

        /// Steps the animator by the time given (no clips: only the parameters, which it keeps).
        public void Update(float deltaTime) { }

        public void Play(string stateName, int layer = 0) { states[layer] = StringToHash(stateName); }
        public void Play(int stateNameHash, int layer = 0) { states[layer] = stateNameHash; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(states.TryGetValue(layerIndex, out var s) ? s : 0);
        }
    }
}
