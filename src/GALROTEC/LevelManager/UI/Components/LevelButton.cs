/*
 * A UI button that shows one level's locked and completed state and loads that level when clicked.
 * SetLevel assigns the level and audio source and toggles the optional lock and complete images.
 * It also runs from Awake, which with ExecuteInEditMode runs in the editor too, so the images
 * follow the serialized level there. The click handler is attached only in play mode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using GALROTEC.LevelManager.Levels;

namespace GALROTEC.LevelManager.UI.Components
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Button))]
    public class LevelButton : MonoBehaviour
    {
        [HideInInspector]
        [SerializeField]
        protected Level _level;
        protected Button _button;

        public GameObject LockImage;
        public GameObject CompleteImage;

        protected AudioSource _audio;
        public AudioClip LockSelectAudio;
        public AudioClip UnlockSelectAudio;

        public RectTransform LevelNumberPosition;

        private GameObject LevelNumber;

        public Level Level
        {
            get
            {
                return _level;
            }
        }

        protected virtual void Awake()
        {
            SetLevel(_level, _audio);

            if (!Application.isPlaying)
                return;

            _button = GetComponent<Button>();
            _button.onClick.AddListener(OnButtonClick);
        }

        public virtual void SetLevel(Level level, AudioSource audio)
        {
            // A null level leaves the button's current level, audio and images unchanged.
            if (level == null)
                return;

            _audio = audio;
            _level = level;

            if (LockImage != null)
                LockImage.SetActive(_level.Lock);

            if (CompleteImage != null)
                CompleteImage.SetActive(_level.IsComplete);
        }

        public virtual void SetLevelNumber(GameObject levelNumber)
        {
            // Throws rather than leaving the number without a parent.
            if (LevelNumberPosition == null)
                throw new UnityException("The level button " + this.gameObject.name + "has no leve number position transform.");

            LevelNumber = levelNumber;

            var transformC = levelNumber.GetComponent<Transform>();
            // Parents the number under the anchor, keeping its local values, then centers it and
            // gives it the button's size.
            transformC.SetParent(LevelNumberPosition, false);
            transformC.localPosition = Vector3.zero;
            transformC.GetComponent<RectTransform>().sizeDelta = GetComponent<RectTransform>().sizeDelta;
        }

        protected virtual void OnButtonClick()
        {
            if (_level == null)
                return;

            // Unlocked levels play the unlock clip, if set, and start an async load; locked ones
            // only play the lock clip.
            if (!_level.Lock)
            {
                if (UnlockSelectAudio)
                    _audio.PlayOneShot(UnlockSelectAudio);

                LevelManager.Instance.LoadLevelAsync(_level);
            }
            else if (LockSelectAudio)
                _audio.PlayOneShot(LockSelectAudio);
        }
    }
}
