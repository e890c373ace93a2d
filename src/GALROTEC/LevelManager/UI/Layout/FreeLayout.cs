/*
 * Level layout that places buttons freely inside a ScrollRect's content and focuses a level by
 * scrolling to it through ScrollRectExtender. Build keeps the positions of buttons that existed
 * before rebuilding, matched by their position in the list.
 */
using UnityEngine;
using System.Linq;
using GALROTEC.LevelManager.Levels;
using System.Collections.Generic;
using GALROTEC.LevelManager.UI.Extender;
using UnityEngine.UI;
using GALROTEC.LevelManager.UI.Components;

namespace GALROTEC.LevelManager.UI.Layout
{
    [RequireComponent(typeof(ScrollRect))]
    [RequireComponent(typeof(ScrollRectExtender))]
    public class FreeLayout : BaseLayout
    {

        private ScrollRectExtender _scrollExtender;
        protected void Awake()
        {
			// The extender is fetched only in play mode, so LookAtLevel depends on Awake having
			// run while playing.
			if (Application.isPlaying)
				this._scrollExtender = GetComponent<ScrollRectExtender> ();
        }

        public override void LookAtLevel(LevelButton level)
        {
            // Converts the button's world position into a content position and scrolls there.
            _scrollExtender.Scroll(_scrollExtender.ToContentPosition(level.GetComponent<RectTransform>().position));
        }

		public override void Build ()
		{
			// Captures the old local positions before base.Build destroys the buttons; destroyed
			// entries map to Vector3.zero, which later means no saved position.
			List<Vector3> buttonPos = (from t in this._buttons select t != null ? t.GetComponent<RectTransform> ().localPosition : Vector3.zero).ToList ();

			base.Build ();

			RectTransform contentScroll = GetComponent<ScrollRect> ().content;
			RectTransform tmp = null;
			Vector3 vetorTmp = new Vector3 (contentScroll.position.x, contentScroll.position.y, contentScroll.position.z);
			for (int i = 0; i < _buttons.Count; i++)
			{
				tmp = _buttons [i].GetComponent<RectTransform> ();
				// Seta o pai
				tmp.SetParent(contentScroll, false);
                
                // A saved position is reused only for the same list index and only when it is
                // non-zero; otherwise buttons stack upward from the content's position, so
                // 100-high buttons land at y, y+200 and y+400.
                if (buttonPos.Count > i && buttonPos[i] != Vector3.zero)
					tmp.localPosition = buttonPos [i];
				else {
					tmp.localPosition = new Vector3 (vetorTmp.x, vetorTmp.y, vetorTmp.z);
					vetorTmp.y += tmp.sizeDelta.y * 2;
				}
			}
		}
    }
}
