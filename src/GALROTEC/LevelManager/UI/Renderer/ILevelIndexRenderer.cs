using UnityEngine;
using GALROTEC.LevelManager.Levels;

namespace GALROTEC.LevelManager.UI.Renderer
{
    /// <summary>
    /// Builds the object that shows a level button's number; index is the button's position.
    /// </summary>
    public interface ILevelIndexRenderer
    {
        GameObject BuildRenderObject(Level level, int index);
    }
}
