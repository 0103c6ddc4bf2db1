// Stand-in for DOTween (Demigiant): the shortcut extensions (Transform, Material, and the UI, Audio and TextMeshPro modules).
using System;
using DG.Tweening.Core;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            return DOTween.Register(new TweenerCore<T>(get, set, end, duration, lerp)).SetTarget(target);
        }

        static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return Make(target, get, set, end, duration, (a, b, t) => a + (b - a) * t);
        }

        static Vector3 V3(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        static Vector2 V2(Vector2 a, Vector2 b, float t) { return a + (b - a) * t; }

        static Color Col(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, s = 1;
            if (dot < 0) { dot = -dot; s = -1; }
            double wa = 1 - t, wb = t;
            if (dot < 0.9995)
            {
                double th = Math.Acos(dot), sin = Math.Sin(th);
                wa = Math.Sin((1 - t) * th) / sin;
                wb = Math.Sin(t * th) / sin;
            }
            wb *= s;
            double x = wa * a.x + wb * b.x, y = wa * a.y + wb * b.y, z = wa * a.z + wb * b.z, w = wa * a.w + wb * b.w;
            double n = Math.Sqrt(x * x + y * y + z * z + w * w);
            return new Quaternion((float)(x / n), (float)(y / n), (float)(z / n), (float)(w / n));
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.position, v => target.position = v, endValue, duration, V3);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.position.y, v => { var p = target.position; target.position = new Vector3(p.x, v, p.z); }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localPosition.y,
                v => { var p = target.localPosition; target.localPosition = new Vector3(p.x, v, p.z); }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, V3);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion start = Quaternion.identity;
            return Float(target, () => { start = target.rotation; return 0f; },
                v => target.rotation = Quaternion.Euler(endValue * v) * start, 1, duration);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Make(target, () => target.rotation, v => target.rotation = v, endValue, duration, Slerp);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return Make(target, () => target.color, v => target.color = v, endValue, duration, Col);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Float(target, () => target.alpha, v => target.alpha = v, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration);
        }

        public static Tweener DOFade(this TextMeshProUGUI target, float endValue, float duration)
        {
            return Float(target, () => target.color.a, v => { var c = target.color; c.a = v; target.color = c; }, endValue, duration);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return Float(target, () => target.volume, v => target.volume = v, endValue, duration);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return Make(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, V2);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            return Float(target, () => target.anchoredPosition.y,
                v => target.anchoredPosition = new Vector2(target.anchoredPosition.x, v), endValue, duration);
        }

        public static Tweener DOAnchorMin(this RectTransform target, Vector2 endValue, float duration)
        {
            return Make(target, () => target.anchorMin, v => target.anchorMin = v, endValue, duration, V2);
        }

        public static Tweener DOAnchorMax(this RectTransform target, Vector2 endValue, float duration)
        {
            return Make(target, () => target.anchorMax, v => target.anchorMax = v, endValue, duration, V2);
        }
    }
}
