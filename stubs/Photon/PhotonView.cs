// Stand-in for Photon PUN classic: PhotonView with RPCs run locally, the Photon behaviour bases, PhotonStream.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>Marks a method that photonView.RPC may call.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute
{
}

public struct PhotonMessageInfo
{
}

/// <summary>A stream that reads back, in order, what was written to it (or the data it was made with).</summary>
public class PhotonStream
{
    readonly bool write;
    readonly List<object> data = new List<object>();
    int currentItem;

    public PhotonStream(bool write, object[] incomingData)
    {
        this.write = write;
        if (incomingData != null) data.AddRange(incomingData);
    }

    public bool isReading { get { return !write; } }

    public void SendNext(object obj) { data.Add(obj); }

    public object ReceiveNext()
    {
        if (currentItem >= data.Count) return null;
        return data[currentItem++];
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    public int ownerId;

    public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }

    public PhotonPlayer owner { get { return ownerId == PhotonNetwork.player.ID ? PhotonNetwork.player : null; } }

    // The local player is alone in the room, so as master it also runs views of owners not present.
    public bool isMine { get { return ownerId == PhotonNetwork.player.ID || PhotonNetwork.isMasterClient; } }

    /// <summary>Runs the [PunRPC] method of that name on this object's behaviours at once when the target includes the local player.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (!PhotonNetwork.connected)
        {
            Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
            return;
        }
        if (parameters == null) parameters = new object[0];
        bool local = target == PhotonTargets.All || (target == PhotonTargets.MasterClient && PhotonNetwork.isMasterClient);
        if (!local) return;

        bool found = false;
        foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
        {
            foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true)) continue;
                object[] args = Fit(m.GetParameters(), parameters);
                if (args == null) continue;
                found = true;
                try { m.Invoke(mb, args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw(); }
                break;
            }
        }
        if (!found)
            Debug.LogError("PhotonView with ownerId " + ownerId + " has no method \"" + methodName + "\" marked with the [PunRPC] property that takes " + parameters.Length + " argument(s).");
    }

    // The call's arguments as the method takes them (an enum parameter accepts its underlying type), or null.
    static object[] Fit(ParameterInfo[] ps, object[] parameters)
    {
        if (ps.Length != parameters.Length) return null;
        object[] args = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            Type t = ps[i].ParameterType;
            object a = parameters[i];
            if (a == null) { if (t.IsValueType) return null; }
            else if (!t.IsInstanceOfType(a))
            {
                if (t.IsEnum && Enum.GetUnderlyingType(t) == a.GetType()) a = Enum.ToObject(t, a);
                else return null;
            }
            args[i] = a;
        }
        return args;
    }
}

/// <summary>PUN utility component showing traffic stats; here it only holds its enabled flag.</summary>
public class PhotonStatsGui : MonoBehaviour
{
}

namespace Photon
{
    public class MonoBehaviour : eSavca.Observer.Unity.EMonoBehaviour
    {
        [NonSerialized]
        private PhotonView pvCache;

        public PhotonView photonView
        {
            get
            {
                if (pvCache == null || pvCache.gameObject != gameObject) pvCache = PhotonView.Get(this);
                return pvCache;
            }
        }
    }

    public class PunBehaviour : MonoBehaviour
    {
    }
}
