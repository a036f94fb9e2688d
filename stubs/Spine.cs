// Stand-in for the Spine runtime (Spine, Spine.Unity): skeleton animations as placeholder timelines.
// A SkeletonDataAsset lists, per animation, a duration and its events; an animation it does not
// list lasts DefaultDuration and fires no event. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Event
    {
        readonly string name;
        internal Event(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public class TrackEntry
    {
        internal string name;
        internal bool loop;
        internal float time;
    }

    public class Skeleton
    {
        public bool flipX;
        public float r = 1, g = 1, b = 1, a = 1;
        /// <summary>
        /// An empty body here; the Spine runtime puts the bones and slots back in their setup pose.
        /// </summary>
        public void SetToSetupPose() { }
    }

    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Spine.Event e);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        public event StartEndDelegate Start;
        public event EventDelegate Event;
        public event CompleteDelegate Complete;

        internal Unity.SkeletonDataAsset data;
        internal TrackEntry current;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            // trackIndex is only passed on, and one entry stands for every track, so a name here
            // replaces any other track's animation; unknown names are accepted, unlike Spine,
            // which throws.
            current = new TrackEntry { name = animationName, loop = loop };
            Start?.Invoke(this, trackIndex);
            return current;
        }

        internal void Update(float delta)
        {
            var entry = current;
            if (entry == null || delta <= 0) return;
            float duration = data != null ? data.Duration(entry.name) : Unity.SkeletonDataAsset.DefaultDuration;
            float from = entry.time, to = from + delta;
            if (!entry.loop && from >= duration) return;
            entry.time = to;
            if (data != null)
                foreach (var e in data.Events(entry.name))
                    if (e.time > from && e.time <= to && current == entry) Event?.Invoke(this, 0, new Spine.Event(e.name));
            if (to < duration || current != entry) return;
            if (entry.loop) entry.time = to - duration;
            // The track index is always 0 and loopCount always 1 here, whatever track or loop
            // count Spine would report.
            Complete?.Invoke(this, 0, 1);
        }

        public override string ToString() { return current != null ? current.name : "<none>"; }
    }
}

namespace Spine.Unity
{
    /// <summary>Placeholder skeleton data: only the timeline a job needs.</summary>
    public class SkeletonDataAsset : UnityEngine.Object
    {
        public const float DefaultDuration = 1f;
        readonly Dictionary<string, float> durations = new Dictionary<string, float>();
        readonly Dictionary<string, List<(string name, float time)>> events = new Dictionary<string, List<(string, float)>>();

        /// <summary>Lists an animation with its duration and its events, each a name and a time.</summary>
        public SkeletonDataAsset Animation(string animation, float duration, params (string name, float time)[] animationEvents)
        {
            durations[animation] = duration;
            events[animation] = new List<(string, float)>(animationEvents);
            return this;
        }

        internal float Duration(string animation) { return durations.TryGetValue(animation, out var d) ? d : DefaultDuration; }

        internal IEnumerable<(string name, float time)> Events(string animation)
        {
            return events.TryGetValue(animation, out var list) ? list : new List<(string, float)>();
        }

        public void Reset() { }
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        [NonSerialized] public Skeleton skeleton = new Skeleton();
        public SkeletonDataAsset skeletonDataAsset;

        /// <summary>
        /// Always swaps in a blank Skeleton, losing flipX and colour, even when overwrite is false,
        /// unlike Spine, which returns early then if already initialised.
        /// </summary>
        public virtual void Initialize(bool overwrite) { skeleton = new Skeleton(); }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [NonSerialized] public AnimationState state = new AnimationState();
        public float timeScale = 1;
        public bool loop = true;
        string _animationName;

        public string AnimationName
        {
            get { return state.current != null ? state.current.name : _animationName; }
            set
            {
                _animationName = value;
                state.data = skeletonDataAsset;
                if (value != null) state.SetAnimation(0, value, loop);
            }
        }

        public override void Initialize(bool overwrite)
        {
            base.Initialize(overwrite);
            state.data = skeletonDataAsset;
            if (_animationName != null) state.SetAnimation(0, _animationName, loop);
        }

        void Awake()
        {
            state.data = skeletonDataAsset;
        }

        void Start()
        {
            if (state.current == null && _animationName != null) state.SetAnimation(0, _animationName, loop);
        }

        void Update()
        {
            state.data = skeletonDataAsset;
            state.Update(Time.deltaTime * timeScale);
        }
    }
}
