// Stand-in for the DOTween plug-in (DG.Tweening): moves, turns and fades that run over the frames
// from the moment they are made, and call OnComplete at their end.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        readonly UnityEngine.Object _target;
        readonly Action<float> _apply;
        readonly float _duration;
        float _elapsed;
        TweenCallback _onComplete;

        internal Tweener(UnityEngine.Object target, float duration, Action<float> apply)
        {
            _target = target;
            _duration = duration;
            _apply = apply;
            Player.tickers.Add(Tick);
        }

        public Tweener OnComplete(TweenCallback action)
        {
            _onComplete = action;
            return this;
        }

        /// <summary>
        /// Play does nothing here, because each tweener already runs from the frame it is made; in
        /// DOTween, Play starts or resumes a paused tween, and this stub cannot pause one.
        /// </summary>
        public Tweener Play() { return this; }

        bool Tick()
        {
            if (_target == null)
                return false;
            _elapsed += Time.deltaTime;
            _apply(Math.Min(1, _elapsed / _duration));
            if (_elapsed < _duration)
                return true;
            _onComplete?.Invoke();
            return false;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return new Tweener(target, duration, t => target.position = Vector3.Lerp(start, endValue, t));
        }

        /// <summary>Turns each axis the shorter way round.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.eulerAngles;
            Vector3 turn = new Vector3(Mathf.DeltaAngle(start.x, endValue.x), Mathf.DeltaAngle(start.y, endValue.y), Mathf.DeltaAngle(start.z, endValue.z));
            return new Tweener(target, duration, t => target.eulerAngles = start + turn * t);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float start = target.color.a;
            return new Tweener(target, duration, t => target.color = new Color(target.color.r, target.color.g, target.color.b, start + (endValue - start) * t));
        }
    }
}
