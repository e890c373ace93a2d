/*
 * Renders a level's number as a new UI Text object showing index plus one, so index 0 shows 1, in
 * bold white 50-point text anchored upper centre; it ignores raycasts so clicks reach whatever
 * lies beneath.
 */
using UnityEngine;
using GALROTEC.LevelManager.Levels;
using UnityEngine.UI;

namespace GALROTEC.LevelManager.UI.Renderer
{
    public class SimpleNumberLevelRenderer : ILevelIndexRenderer
    {
        public GameObject BuildRenderObject(Level level, int index)
        {
			Text levelText = new GameObject().AddComponent<Text>();
			levelText.text = (index+1).ToString();
			levelText.color = Color.white;
			levelText.fontSize = 50;
			levelText.fontStyle = FontStyle.Bold;
			levelText.supportRichText = false;
			levelText.raycastTarget = false;
			levelText.resizeTextForBestFit = false;
			levelText.alignment = TextAnchor.UpperCenter;
			return levelText.gameObject;
        }
    }
}
