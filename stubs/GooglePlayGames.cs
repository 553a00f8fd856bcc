// Stand-in for the Google Play Games plug-in, a sign-in service that can't run here: signs the local
// user in and out, keeps scores, achievements and saved-game slots in memory for this run, and prints
// what its screens would show.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = !PlayGamesPlatform.SignInFails;
			Console.WriteLine("Google Play Games: sign-in " + (authenticated ? "succeeded" : "failed"));
			callback(authenticated);
		}
	}

	public class PlayGamesPlatform : ISocialPlatform
	{
		public static bool DebugLogEnabled;
		public static bool SignInFails; // only a test sets it
		static PlayGamesPlatform instance;

		readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();
		readonly HashSet<string> unlocked = new HashSet<string>();
		readonly Dictionary<string, int> steps = new Dictionary<string, int>();

		public ILocalUser localUser { get; } = new PlayGamesLocalUser();
		public SavedGameClient SavedGame { get; } = new SavedGameClient();

		public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance = new PlayGamesPlatform(); }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = instance;
			return instance;
		}

		public void SignOut()
		{
			((PlayGamesLocalUser)localUser).authenticated = false;
			Console.WriteLine("Google Play Games: signed out");
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (localUser.authenticated)
			{
				if (!scores.ContainsKey(board)) scores[board] = new List<long>();
				scores[board].Add(score);
			}
			callback(localUser.authenticated);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (localUser.authenticated && progress >= 100) unlocked.Add(achievementID);
			callback(localUser.authenticated);
		}

		public void IncrementAchievement(string achievementID, int count, Action<bool> callback)
		{
			if (localUser.authenticated) steps[achievementID] = steps.GetValueOrDefault(achievementID) + count;
			callback(localUser.authenticated);
		}

		public void ShowLeaderboardUI(string board)
		{
			Console.WriteLine("Google Play Games: leaderboard " + board + ": " + string.Join(", ", scores.GetValueOrDefault(board, new List<long>()).OrderDescending()));
		}

		public void ShowAchievementsUI()
		{
			Console.WriteLine("Google Play Games: achievements: " + string.Join(", ", unlocked.Select(a => a + " unlocked").Concat(steps.Select(s => s.Key + " " + s.Value + " steps"))));
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }

	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			/// <summary>
			/// Records nothing in this stub, whereas the plug-in's builder turns saved games on in
			/// the configuration it builds.
			/// </summary>
			public Builder EnableSavedGames() => this;

			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	/// <summary>
	/// Only Success exists here, and every saved-game call in this stub reports it; the plug-in
	/// also has failure statuses.
	/// </summary>
	public enum SavedGameRequestStatus { Success }

	public enum SelectUIStatus { SavedGameSelected, UserClosedUI, AuthenticationError }

	public enum ConflictResolutionStrategy { UseLongestPlaytime }

	public interface ISavedGameMetadata
	{
		string Filename { get; }
		string Description { get; }
	}

	class Slot : ISavedGameMetadata
	{
		public string Filename { get; set; }
		public string Description { get; set; }
		public byte[] data = new byte[0];

		public override string ToString() => Filename;
	}

	public class SavedGameMetadataUpdate
	{
		internal string description;

		public class Builder
		{
			readonly SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();

			public Builder WithUpdatedDescription(string description)
			{
				update.description = description;
				return this;
			}

			public SavedGameMetadataUpdate Build() => update;
		}
	}

	public class SavedGameClient
	{
		readonly List<Slot> slots = new List<Slot>(); // the last written is last

		public void FetchAllSavedGames(DataSource source, Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback)
		{
			callback(SavedGameRequestStatus.Success, slots.ToList<ISavedGameMetadata>());
		}

		// No screen here: picks the newest slot, else a new one where creating is allowed.
		public void ShowSelectSavedGameUI(string title, uint maxDisplayed, bool allowCreate, bool allowDelete, Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			Console.WriteLine("Google Play Games: " + title);
			if (!Social.localUser.authenticated) callback(SelectUIStatus.AuthenticationError, null);
			else if (slots.Count > 0) callback(SelectUIStatus.SavedGameSelected, slots[slots.Count - 1]);
			else if (allowCreate) callback(SelectUIStatus.SavedGameSelected, new Slot { Filename = "" });
			else callback(SelectUIStatus.UserClosedUI, null);
		}

		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy strategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			Slot slot = slots.Find(s => s.Filename == filename);
			if (slot == null) slots.Add(slot = new Slot { Filename = filename });
			Console.WriteLine("Google Play Games: slot " + filename + " opened");
			callback(SavedGameRequestStatus.Success, slot);
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate update, byte[] data, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			Slot slot = (Slot)metadata;
			slot.Description = update.description;
			slot.data = data;
			slots.Remove(slot);
			slots.Add(slot);
			callback(SavedGameRequestStatus.Success, slot);
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> callback)
		{
			callback(SavedGameRequestStatus.Success, ((Slot)metadata).data);
		}
	}
}
