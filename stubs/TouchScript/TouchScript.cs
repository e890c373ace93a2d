// Stand-in for the TouchScript plug-in: the gestures that the game listens to, the 2D camera layer,
// and TouchInput, through which the host's taps, drags and flicks at a world point reach them.
using System;
using System.Linq;
using TouchScript.Gestures;
using TouchScript.Layers;
using UnityEngine;

namespace TouchScript.Gestures
{
    public abstract class Gesture : MonoBehaviour { }

    public class TapGesture : Gesture
    {
        public event EventHandler<EventArgs> Tapped;

        internal void Raise() { Tapped?.Invoke(this, EventArgs.Empty); }
    }

    public class TransformGesture : Gesture
    {
        public event EventHandler<EventArgs> TransformStarted;
        public event EventHandler<EventArgs> Transformed;
        public event EventHandler<EventArgs> TransformCompleted;

        public Vector3 DeltaPosition { get; private set; }
        public Vector2 ScreenPosition { get; private set; }

        internal void Raise(int phase, Vector2 position, Vector3 delta)
        {
            ScreenPosition = position;
            DeltaPosition = delta;
            (phase == 0 ? TransformStarted : phase == 1 ? Transformed : TransformCompleted)?.Invoke(this, EventArgs.Empty);
        }
    }

    public class FlickGesture : Gesture
    {
        public event EventHandler<EventArgs> Flicked;

        public Vector2 ScreenFlickVector { get; private set; }

        internal void Raise(Vector2 vector)
        {
            ScreenFlickVector = vector;
            Flicked?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace TouchScript.Layers
{
    public class CameraLayer2D : MonoBehaviour { }
}

namespace TouchScript
{
    public static class TouchInput
    {
        /// <summary>How far a drag moves in one frame.</summary>
        const float DragStep = 0.5f;

        public static void Tap(Vector2 point)
        {
            Hit<TapGesture>(point)?.Raise();
        }

        public static void Flick(Vector2 point, Vector2 vector)
        {
            Hit<FlickGesture>(point)?.Raise(vector);
        }

        /// <summary>Moves the pointer from one point to the other in small steps, a frame each.</summary>
        public static void Drag(Vector2 from, Vector2 to)
        {
            TransformGesture gesture = Hit<TransformGesture>(from);
            if (gesture == null)
                return;
            gesture.Raise(0, from, Vector3.zero);
            Vector2 position = from;
            while (gesture.isActiveAndEnabled && Vector2.Distance(position, to) > 0)
            {
                Player.Frame(Player.FrameTime);
                Vector2 left = to - position;
                Vector2 step = left.magnitude > DragStep ? left * (DragStep / left.magnitude) : left;
                position = position + step;
                gesture.Raise(1, position, step);
            }
            if (gesture.isActiveAndEnabled)
                gesture.Raise(2, position, Vector3.zero);
        }

        /// <summary>The gesture of the front-most collider at the point that has one, while it is
        /// enabled and an enabled 2D camera layer is in the scene.</summary>
        static T Hit<T>(Vector2 point) where T : Gesture
        {
            if (!UnityEngine.Object.FindObjectsOfType<CameraLayer2D>().Any(l => l.enabled))
                return null;
            T gesture = UnityEngine.Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.Holds(point) && c.GetComponent<T>() != null)
                .OrderBy(c => c.transform.position.z).Select(c => c.GetComponent<T>()).FirstOrDefault();
            return gesture != null && gesture.isActiveAndEnabled ? gesture : null;
        }
    }
}
