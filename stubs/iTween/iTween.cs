// Stand-in for the iTween animation library (a version whose callbacks are Action<object>): tweens values, position, scale and rotation over the engine's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInSine, easeOutSine, easeInOutSine, easeInQuint, easeOutExpo, easeInCirc,
        linear, easeInBack, easeOutBack, easeInOutBack, easeOutElastic
    }

    private static readonly List<iTween> _tweens = new List<iTween>();
    private static readonly System.Random _random = new System.Random();

    private string _type;
    private Hashtable _args;
    private string _tweenName;
    private float _time;
    private float _delay;
    private float _speed;
    private EaseType _ease;
    private bool _isLocal;
    private Action<object> _onStart;
    private Action<object> _onUpdate;
    private Action<object> _onComplete;

    private bool _running;
    private bool _stopped;
    private float _delayElapsed;
    private float _runningTime;
    private float _percentage;

    private object _fromValue;
    private object _toValue;
    private Vector3 _from;
    private Vector3 _to;
    private Vector3[] _path;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        for (int i = 0; i < args.Length - 1; i += 2)
            table.Add(args[i].ToString().ToLowerInvariant(), args[i + 1]);
        return table;
    }

    /// <summary>Tweens "from" to "to" (float, Vector2 or Vector3); "onupdate" receives the current value.</summary>
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }

    /// <summary>Moves to "x"/"y"/"z" (local when "islocal"), or along "path" (Vector3[]), over "time" or at "speed".</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }

    /// <summary>Scales to "scale" (Vector3) or to "x"/"y"/"z".</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }

    /// <summary>Rotates to the Euler angles "x"/"y"/"z" by the shortest way.</summary>
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }

    /// <summary>Rotates by "x"/"y"/"z" whole turns (each multiplied by 360 degrees).</summary>
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, "rotateby"); }

    /// <summary>Shakes the rotation by up to "x"/"y"/"z" degrees, fading out, and ends where it began.</summary>
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, "shake"); }

    /// <summary>Ends every tween on the object at once, without their oncomplete.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in _tweens.ToArray())
            if (tween != null && tween.gameObject == target)
                tween.Dispose();
    }

    /// <summary>Ends every tween of that "name" at once, without their oncomplete.</summary>
    public static void StopByName(string name)
    {
        foreach (iTween tween in _tweens.ToArray())
            if (tween != null && tween._tweenName == name)
                tween.Dispose();
    }

    /// <summary>
    /// Keys not read here, such as looptype, orienttopath, ignoretimescale or the callback target
    /// keys, are ignored in this stub, so every tween runs once and only moves, scales or turns;
    /// iTween honours them.
    /// </summary>
    private static void Launch(GameObject target, Hashtable args, string type)
    {
        iTween tween = target.AddComponent<iTween>();
        tween._type = type;
        tween._args = args;
        tween._tweenName = args.ContainsKey("name") ? (string)args["name"] : null;
        tween._time = args.ContainsKey("time") ? ToFloat(args["time"]) : 1f;
        tween._delay = args.ContainsKey("delay") ? ToFloat(args["delay"]) : 0f;
        tween._speed = args.ContainsKey("speed") ? ToFloat(args["speed"]) : 0f;
        // Only an EaseType value works here; a string ease name, which iTween parses, throws on
        // this cast.
        tween._ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
        tween._isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween._onStart = args["onstart"] as Action<object>;
        tween._onUpdate = args["onupdate"] as Action<object>;
        tween._onComplete = args["oncomplete"] as Action<object>;
        _tweens.Add(tween);
    }

    private void Update()
    {
        if (_stopped)
            return;
        if (_args == null)
        {
            Dispose();
            return;
        }
        if (!_running)
        {
            _delayElapsed += Time.deltaTime;
            if (_delayElapsed < _delay)
                return;
            TweenStart();
            if (_stopped)
                return;
        }
        if (_percentage < 1f)
        {
            Apply();
            if (_onUpdate != null)
                _onUpdate(_type == "value" ? CurrentValue() : null);
            _runningTime += Time.deltaTime;
            _percentage = _time > 0f ? _runningTime / _time : 1f;
        }
        else
        {
            TweenComplete();
        }
    }

    private void TweenStart()
    {
        if (_onStart != null)
            _onStart(null);
        if (_stopped)
            return;
        ConflictCheck();
        if (_stopped)
            return;
        GenerateTargets();
        _running = true;
    }

    private void TweenComplete()
    {
        _running = false;
        _percentage = 1f;
        Apply();
        if (_type == "value" && _onUpdate != null)
            _onUpdate(CurrentValue());
        if (_onComplete != null)
            _onComplete(null);
        Dispose();
    }

    private void Dispose()
    {
        _stopped = true;
        _tweens.Remove(this);
        Destroy(this);
    }

    private void OnDestroy()
    {
        _stopped = true;
        _tweens.Remove(this);
    }

    /// <summary>A newer tween of the same kind on the same object replaces a running one; an identical one is dropped.</summary>
    private void ConflictCheck()
    {
        if (_type == "value")
            return;
        foreach (iTween other in GetComponents<iTween>())
        {
            if (other == this || other._stopped || !other._running || other._type != _type)
                continue;
            if (SameArgs(other._args, _args))
            {
                Dispose();
                return;
            }
            other.Dispose();
        }
    }

    private static bool SameArgs(Hashtable a, Hashtable b)
    {
        if (a.Count != b.Count)
            return false;
        foreach (DictionaryEntry e in a)
            if (!b.ContainsKey(e.Key) || !Equals(e.Value, b[e.Key]))
                return false;
        return true;
    }

    private void GenerateTargets()
    {
        Transform t = transform;
        switch (_type)
        {
            case "value":
                _fromValue = NormalizeValue(_args["from"]);
                _toValue = NormalizeValue(_args["to"]);
                break;
            case "move":
                _from = _isLocal ? t.localPosition : t.position;
                if (_args.ContainsKey("path"))
                {
                    // Only a Vector3[] path works here; iTween also takes a Transform[] path.
                    Vector3[] points = (Vector3[])_args["path"];
                    List<Vector3> path = new List<Vector3>();
                    if (points.Length == 0 || points[0] != _from)
                        path.Add(_from);
                    path.AddRange(points);
                    _path = path.ToArray();
                    _to = _path[_path.Length - 1];
                }
                else
                {
                    // Without a path only "x"/"y"/"z" are read; iTween's MoveTo also takes a
                    // "position" (a Vector3 or a Transform), which this stub ignores.
                    _to = ReplaceComponents(_from, 1f);
                }
                if (_speed > 0f)
                    _time = PathLength() / _speed;
                break;
            case "scale":
                _from = t.localScale;
                // A Transform given as "scale", which iTween's ScaleTo accepts, throws on this
                // cast.
                _to = _args.ContainsKey("scale") ? (Vector3)_args["scale"] : _from;
                _to = ReplaceComponents(_to, 1f);
                break;
            case "rotate":
                _from = _isLocal ? t.localEulerAngles : t.eulerAngles;
                // A "rotation" key, which iTween's RotateTo reads as a Vector3 or a Transform, is
                // ignored here; only "x"/"y"/"z" count.
                _to = ReplaceComponents(_from, 1f);
                _to = new Vector3(_from.x + DeltaAngle(_from.x, _to.x),
                    _from.y + DeltaAngle(_from.y, _to.y), _from.z + DeltaAngle(_from.z, _to.z));
                break;
            case "rotateby":
                _from = _isLocal ? t.localEulerAngles : t.eulerAngles;
                _to = _from + AmountVector() * 360f;
                break;
            case "shake":
                _from = t.localEulerAngles;
                _to = AmountVector();
                break;
        }
    }

    private Vector3 ReplaceComponents(Vector3 v, float scale)
    {
        if (_args.ContainsKey("x")) v.x = ToFloat(_args["x"]) * scale;
        if (_args.ContainsKey("y")) v.y = ToFloat(_args["y"]) * scale;
        if (_args.ContainsKey("z")) v.z = ToFloat(_args["z"]) * scale;
        return v;
    }

    /// <summary>
    /// An "amount" Vector3, which iTween's RotateBy and ShakeRotation read, is ignored here; only
    /// "x"/"y"/"z" count.
    /// </summary>
    private Vector3 AmountVector()
    {
        return ReplaceComponents(Vector3.zero, 1f);
    }

    private void Apply()
    {
        float e = Ease(_ease, _percentage);
        Transform t = transform;
        switch (_type)
        {
            case "move":
                // This stub walks the path's straight segments, while iTween's MoveTo follows a
                // curved Catmull-Rom spline through the same points.
                Vector3 p = _path != null ? PointOnPath(e) : Lerp(_from, _to, e);
                if (_isLocal) t.localPosition = p; else t.position = p;
                break;
            case "scale":
                t.localScale = Lerp(_from, _to, e);
                break;
            case "rotate":
            case "rotateby":
                if (_isLocal) t.localEulerAngles = Lerp(_from, _to, e); else t.eulerAngles = Lerp(_from, _to, e);
                break;
            case "shake":
                if (_percentage >= 1f)
                {
                    t.localEulerAngles = _from;
                }
                else
                {
                    float left = 1f - _percentage;
                    t.localEulerAngles = _from + new Vector3(_to.x * Shake() * left, _to.y * Shake() * left, _to.z * Shake() * left);
                }
                break;
        }
    }

    private object CurrentValue()
    {
        float e = Ease(_ease, _percentage);
        if (_fromValue is Vector2)
            return (Vector2)Lerp((Vector2)_fromValue, (Vector2)_toValue, e);
        if (_fromValue is Vector3)
            return Lerp((Vector3)_fromValue, (Vector3)_toValue, e);
        float from = (float)_fromValue;
        return from + ((float)_toValue - from) * e;
    }

    private static object NormalizeValue(object v)
    {
        if (v is Vector2 || v is Vector3)
            return v;
        // A Color or a Rect, which iTween's ValueTo also tweens, fails here, because
        // Convert.ToSingle cannot turn either into a float.
        return ToFloat(v);
    }

    private float PathLength()
    {
        if (_path == null)
            return (_to - _from).magnitude;
        float length = 0f;
        for (int i = 1; i < _path.Length; i++)
            length += (_path[i] - _path[i - 1]).magnitude;
        return length;
    }

    /// <summary>The point at that fraction of the path's length, along its straight segments.</summary>
    private Vector3 PointOnPath(float fraction)
    {
        float length = PathLength();
        if (length <= 0f)
            return _path[_path.Length - 1];
        float wanted = fraction * length;
        for (int i = 1; i < _path.Length; i++)
        {
            float segment = (_path[i] - _path[i - 1]).magnitude;
            if (wanted <= segment || i == _path.Length - 1)
                return Lerp(_path[i - 1], _path[i], segment > 0f ? wanted / segment : 1f);
            wanted -= segment;
        }
        return _path[_path.Length - 1];
    }

    private static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
    }

    /// <summary>The shortest signed turn from one angle to another, in degrees.</summary>
    private static float DeltaAngle(float from, float to)
    {
        float d = (to - from) % 360f;
        if (d > 180f) d -= 360f;
        if (d < -180f) d += 360f;
        return d;
    }

    private static float Shake()
    {
        return (float)(_random.NextDouble() * 2.0 - 1.0);
    }

    private static float ToFloat(object v)
    {
        return Convert.ToSingle(v);
    }

    /// <summary>Robert Penner's easing equations on a 0..1 fraction (Back and Elastic overshoot).</summary>
    private static float Ease(EaseType ease, float t)
    {
        const float s = 1.70158f;
        const float halfPi = (float)(Math.PI / 2);
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInSine: return 1f - Mathf.Cos(t * halfPi);
            case EaseType.easeOutSine: return Mathf.Sin(t * halfPi);
            case EaseType.easeInOutSine: return -0.5f * (Mathf.Cos((float)Math.PI * t) - 1f);
            case EaseType.easeInQuint: return t * t * t * t * t;
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
            case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
            case EaseType.easeOutBack:
                t -= 1f;
                return t * t * ((s + 1f) * t + s) + 1f;
            case EaseType.easeInOutBack:
                const float s2 = s * 1.525f;
                t *= 2f;
                if (t < 1f)
                    return 0.5f * (t * t * ((s2 + 1f) * t - s2));
                t -= 2f;
                return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
            case EaseType.easeOutElastic:
                if (t <= 0f) return 0f;
                if (t >= 1f) return 1f;
                const float p = 0.3f;
                return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - p / 4f) * (2f * (float)Math.PI) / p) + 1f;
            default: return t;
        }
    }
}
