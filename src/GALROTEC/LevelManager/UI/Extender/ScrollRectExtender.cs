using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace GALROTEC.LevelManager.UI.Extender
{
    /// <summary>
    /// Scrolls a ScrollRect's content so that a point comes to the middle of the view, over
    /// ScrollTime seconds.
    /// </summary>
    [RequireComponent(typeof(ScrollRect))]
    public class ScrollRectExtender : MonoBehaviour
    {
        public float ScrollTime = 0.3f;

        public event Action TweeningFinish;

        /// <summary>
        /// The content position that brings the world point to the middle of the view.
        /// </summary>
        public Vector3 ToContentPosition(Vector2 position)
        {
            Vector3 content = GetComponent<ScrollRect>().content.position;
            return new Vector3(content.x + transform.position.x - position.x, content.y + transform.position.y - position.y, content.z);
        }

        public void Scroll(Vector3 target)
        {
            GetComponent<ScrollRect>().content.DOMove(target, ScrollTime).OnComplete(OnTweeningFinish).Play();
        }

        private void OnTweeningFinish()
        {
            if (TweeningFinish != null)
                TweeningFinish();
        }
    }
}
