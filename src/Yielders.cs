/*
 * Caches coroutine yield instructions so repeated waits reuse one object instead of allocating a
 * new one on each yield. Get keeps one WaitForSeconds per exact float duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Yielders
{
    private class FloatComparer : IEqualityComparer<float>
    {
        bool IEqualityComparer<float>.Equals(float x, float y)
        {
            return x == y;
        }
        int IEqualityComparer<float>.GetHashCode(float obj)
        {
            return obj.GetHashCode();
        }
    }

    static Dictionary<float, WaitForSeconds> _timeInterval = new Dictionary<float, WaitForSeconds>(100, new FloatComparer());

    static WaitForEndOfFrame _endOfFrame = new WaitForEndOfFrame();

    static WaitForFixedUpdate _fixedUpdate = new WaitForFixedUpdate();

    public static WaitForEndOfFrame EndOfFrame { get { return _endOfFrame; } }

    public static WaitForFixedUpdate FixedUpdate { get { return _fixedUpdate; } }

    public static WaitForSeconds Get(float seconds)
    {
        WaitForSeconds wfs;
        // Keys match by exact float equality, so each distinct duration, such as 0.5f and 0.5001f,
        // gets its own entry, and entries are never removed.
        if (!_timeInterval.TryGetValue(seconds, out wfs))
            _timeInterval.Add(seconds, wfs = new WaitForSeconds(seconds));

        return wfs;
    }
}
