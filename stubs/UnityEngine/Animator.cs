// Stand-in for Unity's Animator (UnityEngine) for this project, not the engine: states that the
// host declares (EngineHost.State) play by name or hash, fire their events and drive their curves.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AvatarIKGoal
    {
        LeftFoot = 0,
        RightFoot = 1,
        LeftHand = 2,
        RightHand = 3,
    }

    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; internal set; }
        public int fullPathHash { get; internal set; }
        public float normalizedTime { get; internal set; }

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == shortNameHash || hash == fullPathHash;
        }
    }

    public class Animator : Behaviour
    {
        internal readonly List<AnimState> states = new List<AnimState>();
        internal AnimState current;
        internal float time;
        float firedTo;
        bool firstStep;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        internal readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
        internal readonly Dictionary<AvatarIKGoal, Quaternion> ikRotations = new Dictionary<AvatarIKGoal, Quaternion>();
        internal readonly Dictionary<AvatarIKGoal, float> ikPositionWeights = new Dictionary<AvatarIKGoal, float>();
        internal readonly Dictionary<AvatarIKGoal, float> ikRotationWeights = new Dictionary<AvatarIKGoal, float>();

        public float speed = 1;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name)
                    hash = (hash ^ c) * 16777619;
                return hash;
            }
        }

        AnimState Find(int hash)
        {
            foreach (AnimState s in states)
            {
                if (StringToHash(s.name) == hash || StringToHash("Base Layer." + s.name) == hash)
                    return s;
            }
            return null;
        }

        /// <summary>
        /// layerIndex is ignored here, so a state is found on any layer. Unity checks only the
        /// given layer.
        /// </summary>
        public bool HasState(int layerIndex, int stateID)
        {
            return Find(stateID) != null;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            AnimState state = Find(stateNameHash);
            // An unknown state is dropped silently here. Unity logs a warning that the state could
            // not be found.
            if (state == null)
                return;
            current = state;
            time = float.IsNegativeInfinity(normalizedTime) ? 0 : normalizedTime;
            firedTo = time;
            firstStep = true;
        }

        /// <summary>
        /// transitionDuration is ignored and the state switches at once, where Unity blends the two
        /// states over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(stateName, layer, normalizedTime);
        }

        public void CrossFade(int stateNameHash, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(stateNameHash, layer, normalizedTime);
        }

        public void StopPlayback()
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (current == null)
                return new AnimatorStateInfo();
            return new AnimatorStateInfo
            {
                shortNameHash = StringToHash(current.name),
                fullPathHash = StringToHash("Base Layer." + current.name),
                normalizedTime = time,
            };
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats.TryGetValue(name, out float v) ? v : 0;
        }

        /// <summary>
        /// No bool parameter is stored. True plays the state that has the parameter's name and
        /// false does nothing, while Unity sets a parameter that transitions read.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            if (value)
                Play(name, 0, 0);
        }

        /// <summary>
        /// Plays the state named like the trigger at once, where Unity sets a trigger parameter for
        /// transitions to consume.
        /// </summary>
        public void SetTrigger(string name)
        {
            Play(name, 0, 0);
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            layerWeights[layerIndex] = weight;
        }

        public float GetLayerWeight(int layerIndex)
        {
            return layerWeights.TryGetValue(layerIndex, out float w) ? w : (layerIndex == 0 ? 1 : 0);
        }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition)
        {
            ikPositions[goal] = goalPosition;
        }

        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation)
        {
            ikRotations[goal] = goalRotation;
        }

        public void SetIKPositionWeight(AvatarIKGoal goal, float value)
        {
            ikPositionWeights[goal] = value;
        }

        public void SetIKRotationWeight(AvatarIKGoal goal, float value)
        {
            ikRotationWeights[goal] = value;
        }

        public Vector3 GetIKPosition(AvatarIKGoal goal)
        {
            return ikPositions.TryGetValue(goal, out Vector3 v) ? v : Vector3.zero;
        }

        public float GetIKPositionWeight(AvatarIKGoal goal)
        {
            return ikPositionWeights.TryGetValue(goal, out float v) ? v : 0;
        }

        public float GetIKRotationWeight(AvatarIKGoal goal)
        {
            return ikRotationWeights.TryGetValue(goal, out float v) ? v : 0;
        }

        // The default state, the first declared, restarts whenever the animator comes on.
        internal override void EngineEnable()
        {
            if (states.Count > 0)
                Play(StringToHash(states[0].name), 0, 0);
        }

        internal void Advance(float deltaTime)
        {
            AnimState state = current;
            if (state == null)
                return;
            time += deltaTime * speed / (state.length > 0 ? state.length : 1);
            float phase = state.loop ? time - Mathf.Floor(time) : Mathf.Clamp01(time);
            foreach (AnimCurve curve in state.curves)
            {
                if (!curve.target.destroyed)
                    curve.field.SetValue(curve.target, Mathf.Lerp(curve.from, curve.to, phase));
            }
            float from = firedTo;
            bool inclusive = firstStep;
            firedTo = time;
            firstStep = false;
            foreach (AnimEvent e in state.events)
            {
                for (float cycle = state.loop ? Mathf.Floor(from) : 0; cycle <= (state.loop ? time : 0); cycle++)
                {
                    float at = cycle + e.time;
                    if ((at > from || (inclusive && at == from)) && at <= time)
                    {
                        gameObject.SendMessage(e.method, e.parameter);
                        if (current != state || destroyed || firedTo != time)
                            return;
                    }
                }
            }
        }
    }
}
