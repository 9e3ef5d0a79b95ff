// Stand-in for the DragonBones runtime: the animation player that keeps its animation states, their weights, fades and loops, and raises the animation events over frames; it poses nothing.
using System;
using System.Collections.Generic;

namespace DragonBones
{
    public enum AnimationFadeOutMode { SameGroup, SameLayerAndGroup }

    public class Animation
    {
        private readonly Armature _armature;
        private readonly ArmatureData _data;
        private readonly List<AnimationState> _states = new List<AnimationState>();
        private AnimationState _lastState;

        internal Animation(Armature armature, ArmatureData data)
        {
            _armature = armature;
            _data = data;
        }

        /// <summary>True while some state plays: not stopped and not through all its play times.</summary>
        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in _states)
                    if (s.isPlaying)
                        return true;
                return false;
            }
        }

        public string lastAnimationName { get { return _lastState != null ? _lastState.name : string.Empty; } }

        /// <summary>
        /// Starts an animation, fading it in over fadeInTime seconds and fading out the states that
        /// fadeOutMode names over the same time. A negative fadeInTime or playTimes takes the
        /// animation's data (without data: no fade, loop forever); playTimes 0 loops forever.
        /// Returns null for an animation that the armature's data does not have.
        /// </summary>
        public AnimationState FadeIn(string animationName, float fadeInTime = -1f, int playTimes = -1,
            int layer = 0, string group = null, AnimationFadeOutMode fadeOutMode = AnimationFadeOutMode.SameLayerAndGroup,
            bool additiveBlending = false, bool displayControl = true, bool pauseFadeOut = true, bool pauseFadeIn = true)
        {
            AnimationData data = _data != null ? _data.GetAnimation(animationName) : AnimationData.Default(animationName);
            if (data == null)
            {
                UnityEngine.Debug.Log("DragonBones: no animation \"" + animationName + "\" in armature " + _armature.name);
                return null;
            }
            if (fadeInTime < 0f)
                fadeInTime = data.fadeInTime;
            if (playTimes < 0)
                playTimes = data.playTimes;

            foreach (AnimationState s in _states)
            {
                bool sameGroup = s.group == group;
                bool fadeOut = fadeOutMode == AnimationFadeOutMode.SameGroup ? sameGroup : sameGroup && s.layer == layer;
                if (fadeOut)
                    s.FadeOut(fadeInTime, pauseFadeOut);
            }

            AnimationState state = new AnimationState(data, playTimes, layer, group, fadeInTime, pauseFadeIn);
            _states.Add(state);
            _lastState = state;
            return state;
        }

        /// <summary>Stops (pauses) the state of that name, or every state when no name is given.</summary>
        public void Stop(string animationName = null)
        {
            foreach (AnimationState s in _states)
                if (animationName == null || s.name == animationName)
                    s.Stop();
        }

        /// <summary>Advances every state, then raises the events that came due, in order.</summary>
        internal void AdvanceTime(float passedTime)
        {
            List<EventObject> events = new List<EventObject>();
            foreach (AnimationState s in _states.ToArray())
            {
                foreach (string type in s.AdvanceTime(passedTime))
                    events.Add(new EventObject { type = type, armature = _armature, animationState = s });
                if (s.fadedOut)
                    _states.Remove(s);
            }
            foreach (EventObject e in events)
                _armature.proxy.DispatchEvent(e);
        }
    }

    public class AnimationState
    {
        private readonly float _duration;
        private readonly int _playTimes;
        private readonly bool _pauseFadeIn;
        private bool _pauseFadeOut;
        private float _fadeTime;
        private float _fadeTotalTime;
        private bool _fadingIn = true;
        private bool _fadingOut;
        private float _playedTime;
        private int _loopsDone;
        private bool _stopped;

        internal AnimationState(AnimationData data, int playTimes, int layer, string group, float fadeInTime, bool pauseFadeIn)
        {
            name = data.name;
            _duration = data.duration;
            _playTimes = playTimes;
            this.layer = layer;
            this.group = group;
            _fadeTotalTime = fadeInTime;
            _pauseFadeIn = pauseFadeIn;
        }

        public string name { get; private set; }
        internal int layer { get; private set; }
        internal string group { get; private set; }
        public float weight = 1f;
        public float timeScale = 1f;

        internal bool fadedOut { get; private set; }

        internal bool isCompleted { get { return _playTimes > 0 && _loopsDone >= _playTimes; } }

        internal bool isPlaying { get { return !_stopped && !_fadingOut && !isCompleted; } }

        internal void Stop() { _stopped = true; }

        internal void FadeOut(float fadeOutTime, bool pauseWhileFading)
        {
            if (_fadingOut)
                return;
            _fadingOut = true;
            _fadingIn = false;
            _pauseFadeOut = pauseWhileFading;
            _fadeTotalTime = fadeOutTime;
            _fadeTime = 0f;
        }

        /// <summary>Moves fade and play time on; returns the events that came due.</summary>
        internal List<string> AdvanceTime(float passedTime)
        {
            List<string> events = new List<string>();
            bool paused = false;
            if (_fadingIn || _fadingOut)
            {
                _fadeTime += passedTime;
                if (_fadeTime >= _fadeTotalTime)
                {
                    if (_fadingIn)
                    {
                        _fadingIn = false;
                        events.Add(EventObject.FADE_IN_COMPLETE);
                    }
                    else
                    {
                        fadedOut = true;
                        events.Add(EventObject.FADE_OUT_COMPLETE);
                        return events;
                    }
                }
                else
                {
                    paused = _fadingIn ? _pauseFadeIn : _pauseFadeOut;
                }
            }

            if (!paused && !_stopped && !isCompleted && _duration > 0f)
            {
                _playedTime += Math.Abs(passedTime * timeScale);
                int loops = (int)(_playedTime / _duration);
                if (_playTimes > 0 && loops > _playTimes)
                    loops = _playTimes;
                if (loops > _loopsDone)
                {
                    _loopsDone = loops;
                    events.Add(EventObject.LOOP_COMPLETE);
                }
            }
            return events;
        }
    }
}
