// A small working replacement for the LeanTween library: value tweens of a float or a Color on
// a GameObject, in scaled time, run by the engine's frame after LateUpdate.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType { linear, easeOutQuart, pingPong }

public class LTDescr
{
    internal GameObject m_Object;
    internal Action<float> m_OnUpdate;
    internal float m_From, m_To, m_Time;
    float m_Passed, m_Delay;
    int m_Leg, m_Legs = 1;
    LeanTweenType m_Ease;
    Action m_OnComplete;

    public LTDescr setEase(LeanTweenType a_Ease) { m_Ease = a_Ease; return this; }
    /// <summary>There and back a_Loops times.</summary>
    public LTDescr setLoopPingPong(int a_Loops) { m_Legs = 2 * a_Loops; return this; }
    public LTDescr setOnComplete(Action a_OnComplete) { m_OnComplete = a_OnComplete; return this; }
    public LTDescr setDelay(float a_Delay) { m_Delay = a_Delay; return this; }

    /// <summary>True once the tween has ended.</summary>
    internal bool update(float a_DeltaTime)
    {
        if (m_Delay > 0)
        {
            m_Delay -= a_DeltaTime;
            return false;
        }
        m_Passed += a_DeltaTime;
        float ratio = m_Time <= 0 ? 1 : Math.Min(1, m_Passed / m_Time);
        float eased = m_Ease == LeanTweenType.easeOutQuart ? 1 - (float)Math.Pow(1 - ratio, 4) : ratio;
        m_OnUpdate(m_From + (m_To - m_From) * (m_Leg % 2 == 1 ? 1 - eased : eased));
        if (ratio < 1)
            return false;
        if (++m_Leg < m_Legs)
        {
            m_Passed = 0;
            return false;
        }
        if (m_OnComplete != null)
            m_OnComplete();
        return true;
    }
}

public static class LeanTween
{
    static List<LTDescr> s_Tweens = new List<LTDescr>();

    public static LTDescr value(GameObject a_Object, Action<float> a_OnUpdate, float a_From, float a_To, float a_Time)
    {
        LTDescr tween = new LTDescr { m_Object = a_Object, m_OnUpdate = a_OnUpdate, m_From = a_From, m_To = a_To, m_Time = a_Time };
        s_Tweens.Add(tween);
        return tween;
    }

    public static LTDescr value(GameObject a_Object, Action<Color> a_OnUpdate, Color a_From, Color a_To, float a_Time)
    {
        return value(a_Object, t => a_OnUpdate(new Color(a_From.r + (a_To.r - a_From.r) * t, a_From.g + (a_To.g - a_From.g) * t,
                                                         a_From.b + (a_To.b - a_From.b) * t, a_From.a + (a_To.a - a_From.a) * t)), 0, 1, a_Time);
    }

    /// <summary>Drops every tween of the object; none of them completes.</summary>
    public static void cancel(GameObject a_Object)
    {
        s_Tweens.RemoveAll(t => t.m_Object == a_Object);
    }

    /// <summary>The engine's frame runs this; tweens of objects that are gone are dropped.</summary>
    internal static void update()
    {
        foreach (LTDescr tween in s_Tweens.ToArray())
        {
            bool ended = true;
            if (s_Tweens.Contains(tween) && tween.m_Object.activeInHierarchy)
                Engine.Guard(() => ended = tween.update(Time.deltaTime));
            if (ended)
                s_Tweens.Remove(tween);
        }
    }
}
