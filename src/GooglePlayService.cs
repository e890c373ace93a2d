/*
 * Signs in to Google Play Games and reads and writes cloud saves. Initialize configures and
 * activates the Play Games platform, enabling saved games when asked, and starts one sign-in at a
 * time. OnLogin records success and runs the waiting callbacks, or offers a localized retry dialog
 * on failure. LoadSave and SetSave both open the named save through OpenSavedGame, then read or
 * commit it as UTF-8 text.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using SmartLocalization;

class GooglePlayService : IService
{
	LanguageManager languageManager;
	/// <summary>
	/// Collects the callbacks of every Initialize call made while a sign-in is pending;
	/// _onAuthenticate keeps only the latest one, for the retry.
	/// </summary>
	System.Action<bool> OnAuthenticate;
	private bool isWaitingAuthentication;
	private System.Action<bool> _onAuthenticate;
	bool _isForce;
	bool _isCloudEnabled;
	bool _isGameCenterEnabled;
	/// <summary>
	/// _isCloudInit and _isGameCenterInit become true together on a successful login and are not
	/// reset in this class.
	/// </summary>
	bool _isCloudInit;
	bool _isGameCenterInit;

	public GooglePlayService()
	{
		languageManager = LanguageManager.Instance;
		isWaitingAuthentication = false;
		_isCloudInit = false;
		_isGameCenterInit = false;
	}

	public bool IsStarted()
	{
		if (UnityEngine.Social.Active.localUser != null)
			if (UnityEngine.Social.Active.localUser.authenticated)
				return true;
		return false;
	}

	public void Initialize(bool force, bool cloudEnabled, bool gameServiceEnabled, System.Action<bool> OnAuthenticate)
	{
		// When a user is already signed in, the call does nothing unless force is set.
		if (!IsStarted() || force)
		{
			this.OnAuthenticate += OnAuthenticate;
			_onAuthenticate = OnAuthenticate;
			_isForce = force;
			_isCloudEnabled = cloudEnabled;
			_isGameCenterEnabled = gameServiceEnabled;

			// Only the first call starts a sign-in; later calls just add their callback and update
			// the stored flags.
			if (!isWaitingAuthentication)
			{
				isWaitingAuthentication = true;

				PlayGamesClientConfiguration.Builder builder = new PlayGamesClientConfiguration.Builder();
				if (cloudEnabled)
				{
					builder.EnableSavedGames();
				}

				PlayGamesClientConfiguration config = builder.Build();
				PlayGamesPlatform.InitializeInstance(config);
				PlayGamesPlatform.Activate();

				Social.localUser.Authenticate(OnLogin);
			}
		}
	}

	void OnLogin(bool success)
	{
		isWaitingAuthentication = false;
		// Taking the list and clearing it makes each waiting callback run once; a retry registers
		// only _onAuthenticate again.
		System.Action<bool> callback = OnAuthenticate;
		OnAuthenticate = null;
		if (success)
		{
			_isCloudInit = true;
			_isGameCenterInit = true;
			if (callback != null)
				callback(success);
		}
		else
		{
			MobileNativeDialog dialog = new MobileNativeDialog(languageManager.GetTextValue("errorLoginTitle"), languageManager.GetTextValue("erroLogin"), languageManager.GetTextValue("errorLoginOk"), languageManager.GetTextValue("errorLoginAgain"));
			dialog.OnComplete += result =>
			{
				// Swapping in an empty handler stops a second completion from retrying or calling
				// back again.
				dialog.OnComplete = (a) => { };

				if (result == MNDialogResult.PRIMARY_BTN_TAPPED)
				{
					// Retry passes the cloud flag stored from cloudEnabled.
					Initialize(_isForce, _isCloudEnabled, _isGameCenterEnabled, _onAuthenticate);
				}
				else
				{
					if (callback != null)
						callback(success);
				}
			};
		}
	}

	public bool GameCenterInitialized()
	{
		return _isGameCenterInit;
	}
	public void UnlockAchievement(string achievement, float progress, Action<bool> OnAchievementComplete)
	{
		Social.ReportProgress(achievement, progress, OnAchievementComplete);
	}

	public bool CloudInitialized()
	{
		return _isCloudInit;
	}

	public void LoadSave(string SaveName, Action<string, double> OnLoadComplete)
	{
		OpenSavedGame(SaveName, (status, metadata) =>
		{
			if (status == SavedGameRequestStatus.Success)
			{
				ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
				savedGameClient.ReadBinaryData(metadata, (resultStatus, data) =>
				{
					if (resultStatus == SavedGameRequestStatus.Success)
					{
						// The play time is handed over in milliseconds. Any read or open failure
						// builds a localized error message and passes null and 0.
						OnLoadComplete(System.Text.Encoding.UTF8.GetString(data), metadata.TotalTimePlayed.TotalMilliseconds);
					}
					else
					{
						MobileNativeMessage errorMessage = new MobileNativeMessage(string.Empty, languageManager.GetTextValue("openSaveError"));
						OnLoadComplete(null, 0);
					}
				});
			}
			else
			{
				MobileNativeMessage errorMessage = new MobileNativeMessage(string.Empty, languageManager.GetTextValue("openSaveError"));
				OnLoadComplete(null, 0);
			}
		});
	}

	/// <summary>
	/// TotalPlayingTime is taken as milliseconds, and the description holds the local time of the
	/// save. The callback gets true only when both the open and the commit succeed.
	/// </summary>
	public void SetSave(string SaveName, string SaveData, float TotalPlayingTime, Action<bool> OnSetComplete)
	{
		OpenSavedGame(SaveName, (status, metadata) =>
		{
			if (status == SavedGameRequestStatus.Success)
			{
				ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
				SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
				builder = builder
					.WithUpdatedPlayedTime(TimeSpan.FromMilliseconds(TotalPlayingTime))
					.WithUpdatedDescription("Saved game at " + DateTime.Now);
				SavedGameMetadataUpdate updatedMetadata = builder.Build();
				var savedData = System.Text.Encoding.UTF8.GetBytes(SaveData);

				savedGameClient.CommitUpdate(metadata, updatedMetadata, savedData, (resultStatus, resultMetadata) =>
				{
					if (resultStatus == SavedGameRequestStatus.Success)
					{
						OnSetComplete(true);
					}
					else
					{
						OnSetComplete(false);
					}
				});
			}
			else
			{
				OnSetComplete(false);
			}
		});
	}

	private void OpenSavedGame(string filename, System.Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
	{
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		// A conflict between saves keeps the one with the longest play time, and reads may come
		// from the cache.
		savedGameClient.OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, callback);
	}
}
