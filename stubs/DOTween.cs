// Stand-in for DOTween (DG.Tweening): tweens on scaled time, stepped by EngineLoop; the end value is set, then OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only Linear and OutQuad exist in this stub, unlike DOTween's Ease, which offers many more
    /// curves.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    public class Tween
    {
        internal static readonly List<Tween> all = new List<Tween>();
        readonly UnityEngine.Object target;
        readonly float len;
        readonly Action<float> set;
        float dur, el;
        bool fin, speed;
        Ease ease = Ease.OutQuad;
        TweenCallback done;

        internal Tween(UnityEngine.Object target, float duration, float length, Action<float> set)
        {
            this.target = target;
            dur = duration;
            len = length;
            this.set = set;
            all.Add(this);
            if (dur <= 0) End();
        }

        void End() { fin = true; set(1); }

        public Tween SetSpeedBased()
        {
            if (speed || fin) return this;
            speed = true;
            dur = dur > 0 ? len / dur : 0;
            if (dur <= 0) End();
            return this;
        }
        /// <summary>
        /// Here SetEase and OnComplete are instance methods returning Tween, whereas DOTween
        /// defines them as generic extension methods that return the tween's own type.
        /// </summary>
        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween OnComplete(TweenCallback action) { done = action; return this; }

        internal static void UpdateAll(float dt)
        {
            foreach (var t in all.ToArray())
            {
                if (t.target == null) { all.Remove(t); continue; }
                if (!t.fin)
                {
                    t.el += dt;
                    float p = t.el / t.dur;
                    if (p >= 1 - 1e-5f) t.End();
                    else t.set(t.ease == Ease.Linear ? p : p * (2 - p));
                }
                if (!t.fin) continue;
                all.Remove(t);
                try { t.done?.Invoke(); }
                catch (Exception e) { Debug.LogError(e.ToString()); }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOPath(this Transform target, Vector3[] path, float duration)
        {
            var pts = new List<Vector3> { target.position };
            pts.AddRange(path);
            float len = 0;
            for (int i = 1; i < pts.Count; i++) len += Vector3.Distance(pts[i - 1], pts[i]);
            return new Tween(target, duration, len, p =>
            {
                float d = p * len;
                for (int i = 1; i < pts.Count; i++)
                {
                    float s = Vector3.Distance(pts[i - 1], pts[i]);
                    if (d <= s && s > 0 || i == pts.Count - 1)
                    {
                        target.position = pts[i - 1] + (pts[i] - pts[i - 1]) * (s > 0 ? Math.Min(1, d / s) : 1);
                        return;
                    }
                    d -= s;
                }
            });
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var a = target.localScale;
            return new Tween(target, duration, Vector3.Distance(a, endValue), p => target.localScale = a + (endValue - a) * p);
        }

        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            float a = target.color.a;
            return new Tween(target, duration, Math.Abs(endValue - a), p =>
            {
                var c = target.color;
                c.a = a + (endValue - a) * p;
                target.color = c;
            });
        }
    }
}
