/*
 * Base for level-selection screens that show one button per level. Build clears the old buttons
 * and creates new ones from the groups and level types chosen by two bitmasks, giving each button
 * a number object made by a renderer type chosen by name. At Start, the serialized buttons are
 * rebound to the matching levels of the active configuration, and the view then focuses a level
 * chosen by LookType. Subclasses decide how focusing works by implementing LookAtLevel. The shared
 * _buttons list must be non-null, which OnEnable ensures.
 */
using GALROTEC.LevelManager.Levels;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using GALROTEC.LevelManager.UI.Renderer;
using GALROTEC.LevelManager.UI.Components;

namespace GALROTEC.LevelManager.UI.Layout
{
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(AudioSource))]
    public abstract class BaseLayout : MonoBehaviour
    {
        public enum LookLevelType
        {
            FIRST, // Primeiro level
            lAST_COMPLETE, // Ultimo level completo
            LAST_UNLOCK, // Ultimo level desbloqueado
            LAST_PLAYED, // Ultimo level jogado
            LAST // Ultimo level do grupo
        };

		public LevelConfig Config;

        /// <summary>
        /// Bitmask over Config.Groups where bit i selects the group at index i, so 5 (binary 101)
        /// selects groups 0 and 2; zero makes Build throw.
        /// </summary>
        public int Groups;

        /// <summary>
        /// Bitmask over level types: a level is kept when the bit at the position of its Type cast
        /// to int is set, so 1 keeps only type 0 and 6 keeps types 1 and 2.
        /// </summary>
        public int LevelType;

		public GameObject ButtonPrefab;

        public LookLevelType LookType;

		/// <summary>
		/// Type name handed to Type.GetType to create the index renderer; it needs the
		/// assembly-qualified form unless the type lives in the calling assembly or mscorlib.
		/// </summary>
		[SerializeField]
		private string _levelRenderAssemblyName;

        private ILevelIndexRenderer _levelIndexRenderInstance;
		public ILevelIndexRenderer LevelIndexRender {
			get {
				if (_levelIndexRenderInstance == null) {
					// Created once on first access and then cached; an unresolvable name makes
					// Type.GetType return null and this creation throw, and the type needs a
					// public parameterless constructor.
					_levelIndexRenderInstance = (ILevelIndexRenderer)Activator.CreateInstance (Type.GetType(this._levelRenderAssemblyName));
				}
				return _levelIndexRenderInstance;
			}
		}

		/// <summary>
		/// Kept serialized so the buttons made by Build are still listed when Start runs.
		/// </summary>
		[SerializeField]
		protected List<LevelButton> _buttons;

        protected AudioSource _audioSource;

        protected virtual void OnEnable()
        {
            // Ensures the list exists before Build or Start iterates it.
            if (_buttons == null)
			{
				_buttons = new List<LevelButton>();
			}
            _audioSource = GetComponent<AudioSource>();
        }

        protected virtual  void Start()
        {
            _audioSource = GetComponent<AudioSource>();
            // Caso o layout seja do current config
            if (Config != null && LevelManager.Config != null && Config.ID == LevelManager.Config.ID)
            {
                // Swaps the serialized config for the active one so that each button is rebound,
                // by its stored level ID, to that configuration's Level object before focusing.
                Config = LevelManager.Config;
				foreach (LevelButton btn in _buttons) {
					btn.SetLevel(this.Config.FindLevelByID(btn.Level.ID), this._audioSource);
				}

				StartLayoutLook ();
            }
            else
            {
                throw new UnityException("This layout configuration do not correpond to the active configuration.");
            }
        }

        public void StartLayoutLook()
        {
            // Dispatches to the focusing method for LookType; when nothing fits, LookAtLastUnlock
            // logs a warning and returns, while the other methods throw.
            switch (LookType)
            {
                case LookLevelType.FIRST:
                    LookAtFirstLevel();
                    break;
                case LookLevelType.lAST_COMPLETE:
                    LookAtLastCompleted();
                    break;
                case LookLevelType.LAST_UNLOCK:
                    LookAtLastUnlock();
                    break;
                case LookLevelType.LAST_PLAYED:
                    LookAtLastPlayed();
                    break;
                case LookLevelType.LAST:
                    LookAtLastLevel();
                    break;
            }
        }

        public virtual void LookAtFirstLevel()
        {
            if (this._buttons == null)
            {
                throw new UnityException("The layout has no levels.");
            }
            // A non-null but empty list makes this index access throw ArgumentOutOfRangeException,
            // and LookAtLastLevel behaves the same way.
            LookAtLevel(this._buttons[0]);
        }

        /// <summary>
        /// Implemented by each layout to bring the given button into view.
        /// </summary>
        public abstract void LookAtLevel(LevelButton level);

        public virtual void LookAtLastLevel()
        {
            if (this._buttons == null)
            {
                throw new UnityException("The layout has no levels.");
            }
            LookAtLevel(this._buttons[this._buttons.Count - 1]);
        }

        public virtual void LookAtLastPlayed()
        {
            if (this._buttons == null)
            {
                throw new UnityException("The layout has no levels.");
            }

            if (LevelManager.LevelProgress.ConfigData.LastPlayedLevel == null)
            {
                throw new UnityException("There is no level played yet.");
            }

            // Matches by level ID and takes the first button whose level has the last played ID;
            // no match yields null.
            LevelButton levelTmp = this._buttons.FirstOrDefault(b => b.Level.ID == LevelManager.LevelProgress.ConfigData.LastPlayedLevel.ID);
            if (levelTmp == null)
            {
                throw new UnityException("It was not possible to find the last played level.");
            }

            LookAtLevel(levelTmp);
        }

        public virtual void LookAtLastCompleted()
        {
            if (this._buttons == null)
            {
                throw new UnityException("The layout has no levels.");
            }

            if (LevelManager.LevelProgress.ConfigData.LastCompleteLevel == null)
            {
                throw new UnityException("There is no level completed yet.");
            }
                
            LevelButton levelTmp = this._buttons.FirstOrDefault(b => b.Level.ID == LevelManager.LevelProgress.ConfigData.LastCompleteLevel.ID);

            if (levelTmp == null)
            {
                throw new UnityException("It was not possible to find the last completed level.");
            }

            LookAtLevel(levelTmp);
        }

        public virtual void LookAtLastUnlock()
        {
            if (this._buttons == null)
            {
            	Debug.LogWarning("The layout has no levels.");
				return;
            }

			if (LevelManager.LevelProgress.ConfigData.LastUnlockLevel == null)
			{
				Debug.LogWarning("There is no level unlocked yet.");
				return;
			}

			if (LevelManager.LevelProgress.ConfigData.LastUnlockLevel != null) {
				LevelButton levelTmp = this._buttons.FirstOrDefault (b => b.Level.ID == LevelManager.LevelProgress.ConfigData.LastUnlockLevel.ID);
				if (levelTmp == null) {
					Debug.LogWarning("It was not possible to find the last unlocked level.");
					return;
				}

				LookAtLevel (levelTmp);
			}
        }

        public virtual LevelButton FindButtonOfLevel(Level level)
        {
            // Returns null when no button has the level's ID; a null level throws.
            return this._buttons.FirstOrDefault(t => t.Level.ID == level.ID);
        }

		public virtual void Build()
		{
			// Zero would select no group, so an empty build is refused.
			if (Groups == 0)
			{
				throw new UnityException("There is no groups to this layout.");
			}
			if (ButtonPrefab == null)
			{
				throw new UnityException("Select one prefab to the buttons.");
			}

			// Clean all childs
			foreach (LevelButton childObj in _buttons)
			{
				// Skips entries that are already destroyed or missing; DestroyImmediate removes
				// the objects at once rather than at the end of the frame.
				if (childObj != null)
					DestroyImmediate(childObj.gameObject);
			}

			// Inicializa a lista de botões
			_buttons = new List<LevelButton>();

			// Busca nome dos grupos
			List<string> groupNames = new List<string>();

			List<Level> levels = null;
			// Running count of buttons actually added across all groups, passed to the renderer so
			// numbering is continuous: two levels kept from group 0 and one from group 2 get
			// indices 0, 1 and 2.
			int bIndex = 0;

			// Percorrendo todos os grupos
			for (int i = 0; i < Config.Groups.Count; i++)
			{
				// Caso esteja habilitado nas opções o grupo
				if ((Groups & (1<<i)) == 1<<i)
				{
					// Reassigned for each selected group; j below indexes within this group's
					// list.
					levels = Config.Groups [i].Levels;
					// Percorrendo todos os levels
					for (int j = 0; j < levels.Count; j++)
					{
						// Caso esteja habilitado nas opções o level
						if ((LevelType & (1<<(int)(levels [j].Type))) == (1<<(int)(levels [j].Type)))
						{
							// Armazena o level
							_buttons.Add(this.BuildLevelButton(levels [j], ButtonPrefab, bIndex));
							// Appends the group and level indices from the config, so level 3 of
							// group 1 gets a name ending in _1-3.
							_buttons.Last().name = _buttons.Last().name + "_" + i + "-" + j;
							bIndex++;
						}
					}
				}
			}
		}

		/// <summary>
		/// Instantiates the prefab without a parent; FreeLayout places the buttons after base.Build
		/// returns.
		/// </summary>
		protected virtual LevelButton BuildLevelButton(Level level, GameObject prefab, int index) {
			// Local da imagem Thumb
			GameObject btnObj = GameObject.Instantiate(prefab);

			LevelButton btnLevel = btnObj.GetComponent<LevelButton>();
			// The prefab must carry LevelButton on its root object, since GetComponent looks only
			// there.
			if (btnLevel == null) {
				throw new UnityException("The Level Button can't be created because the prefab not contains a 'LevelButton' component.");
			}

			// Set the level data
			btnLevel.SetLevel(level, this._audioSource);
			// index is the running button count, not the level's own index, so the shown number
			// follows build order.
			btnLevel.SetLevelNumber(LevelIndexRender.BuildRenderObject(level, index));
			return btnLevel;
		}
    }
}
