/*
 * The tests start the game through Igra.Launch, once or several times on the same folder, and feed
 * it the start's typed commands. Actions placed between the lines run inside the game's input
 * loop. Each test checks the printed output, the PlayerPrefs.txt left in the folder, or a static
 * field read by reflection from the assembly of the last launch. Count and Lines are the two ways
 * output is matched: counting a substring, or finding a whole line.
 */
using System;
using System.IO;
using Xunit;

/// <summary>One test a job of shared/JOBS.md, each through the start's scene and typed commands.</summary>
public class PosloviTests
{
	/// <summary>
	/// Splitting on the text gives one more piece than there are matches. For example, "a: active
	/// b: active" split on ": active" gives three pieces, so the count is 2. Overlapping matches
	/// are not counted.
	/// </summary>
	static int Count(string output, string text) => output.Split(text).Length - 1;

	/// <summary>
	/// Matching a whole line keeps "leaderboard X: 120" from matching inside the line "leaderboard
	/// X: 300, 120".
	/// </summary>
	static string[] Lines(string output) => output.Split(Environment.NewLine);

	[Fact]
	public void LaunchCountsSessionsAndKeepsStoredChoices()
	{
		string d = Igra.Folder();
		// The empty folder makes this a first launch with nothing stored.
		Assert.Contains("Android: LogujFlurryDogadjaj(PokrenutaIgrica)", Igra.Launch(d));
		string prefs = Igra.Prefs(d);
		Assert.Contains("Sesija\t1", prefs);
		Assert.Contains("soundOn\t1", prefs);
		Assert.Contains("notifOn\t1", prefs);
		// Flips both stored choices to 0 in the file, so the second launch starts from sound and
		// reminders off.
		File.WriteAllText(Path.Combine(d, "PlayerPrefs.txt"), prefs.Replace("soundOn\t1", "soundOn\t0").Replace("notifOn\t1", "notifOn\t0"));
		string o = Igra.Launch(d, "pause");
		Assert.Contains("AudioListener.volume = 0", o);
		// The static is read from the second launch's freshly loaded assembly, so false here can
		// only come from the stored choice.
		Assert.False((bool)Igra.Static("SettingsSetup", "notif"));
		Assert.DoesNotContain("NotifikacijaStandardna", o);
		Assert.Contains("Sesija\t2", Igra.Prefs(d));
	}

	[Fact]
	public void AndroidSetsLanguageAndStore()
	{
		string d = Igra.Folder();
		// Only active objects can receive "send", and FirstScene must end up active after the
		// language is set.
		string o = Igra.Launch(d, "send Komunikacija SetStore Samsung", "send Komunikacija PodesiJezik Srpski", "look FirstScene");
		Assert.Contains("FirstScene: active", o);
		Assert.Contains("jezik\tSrpski", Igra.Prefs(d));
		Assert.True((bool)Igra.Static("ExternalCommunication", "isSamsungStore"));
		Assert.False((bool)Igra.Static("ExternalCommunication", "isAmazonStore"));
	}

	[Fact]
	public void AdsReachAndroidAndAShownAdTakesTheBackKey()
	{
		string o = Igra.Launch(Igra.Folder(), "send Komunikacija Reklame Interstitial", "send Komunikacija ReturnIsAdmobReady",
			"send Komunikacija PodesiJezik Engleski", "show Settings", "show GameOver", "send Komunikacija ChartboostPrikazan x",
			"key Escape", "look FirstScene", "look Settings", "look GameOver", "send Komunikacija ChartboostSklonjen x");
		Assert.Contains("Android: Reklame(Interstitial)", o);
		Assert.Contains("returned False", o);
		// Three closing calls are expected for one ad shown and then the back key and the hide
		// message.
		Assert.Equal(3, Count(o, "Android: SkloniChartboost(ss)"));
		Assert.DoesNotContain("Application.Quit", o);
		// All three looks must report active, so the back key pressed while the ad was shown
		// closed no menu.
		Assert.Equal(3, Count(o, ": active"));
		Assert.False((bool)Igra.Static("ExternalCommunication", "Chartboost"));
		// A launch on a folder whose stored prefs already hold BlokirajReklame must not pass the
		// ad request on to Android.
		Assert.DoesNotContain("Android: Reklame", Igra.Launch(Igra.Folder("BlokirajReklame\taaa"), "send Komunikacija Reklame Interstitial"));
	}

	[Fact]
	public void ShareSendsTheScore()
	{
		// The score command sets currentScore, and clicking Share must put that 42 into the text.
		string o = Igra.Launch(Igra.Folder(), "score 42", "show GameOver", "send Share OnClicked");
		Assert.Contains("Android: CallShareGame(I scored 42 in Math Challenge. Can You Beat me? http://smarturl.it/mathchallenge)", o);
	}

	[Fact]
	public void LinksGoThroughAndroidWithTheLanguage()
	{
		string d = Igra.Folder();
		string o = Igra.Launch(d, "send Komunikacija RazneFunkcije TurnOnBanner", "send Komunikacija RazneFunkcije Nepoznato",
			"send Komunikacija PodesiJezik Srpski", "send Facebook OnClicked", "send Privacy OnClicked", "send MoreGames OnClicked",
			"show RateDialog", "send RateUs OnClicked", "look RateUs");
		Assert.Contains("Android: RazneFunkcije(TurnOnBanner, Engleski)", o);
		foreach (string link in new[] { "CallFBLikeCompany", "PrivacyPolicy", "MoreGames", "RateUS" })
			Assert.Contains("Android: RazneFunkcije(" + link + ", Srpski)", o);
		// Five calls are expected: TurnOnBanner plus the four links. The unknown Nepoznato must
		// reach Android nowhere.
		Assert.Equal(5, Count(o, "Android: RazneFunkcije("));
		Assert.Contains("RateUs: inactive", o);
		Assert.Contains("Rejtovao", Igra.Prefs(d));
	}

	[Fact]
	public void GoingToBackgroundSchedulesTheReminder()
	{
		string o = Igra.Launch(Igra.Folder(), "pause", "resume", "send Komunikacija OtkaziNotifikacije");
		// Exactly one reminder: pausing schedules it, and resuming must not schedule a second one.
		Assert.Equal(1, Count(o, "Android: NotifikacijaStandardna(Time for your daily math workout!, 100, 86400)"));
		Assert.Contains("Android: BrisiSveNotifikacije(sss)", o);
	}

	[Fact]
	public void SoundToggleIsKeptAtTheNextLaunch()
	{
		string d = Igra.Folder();
		string o = Igra.Launch(d, "show Settings", "send SoundOn OnClicked", "look SoundOn", "look SoundOff");
		Assert.Contains("AudioListener.volume = 0", o);
		Assert.Contains("SoundOn: inactive", o);
		Assert.Contains("SoundOff: active", o);
		o = Igra.Launch(d, "show Settings", "look SoundOn", "look SoundOff", "send SoundOff OnClicked");
		// The first volume line printed is 0, so the stored choice from the first launch is
		// applied before the click sets it back to 1.
		Assert.StartsWith("AudioListener.volume = 0", o.Substring(o.IndexOf("AudioListener")));
		Assert.Contains("SoundOn: inactive", o);
		Assert.Contains("SoundOff: active", o);
		Assert.Contains("AudioListener.volume = 1", o);
		Assert.Contains("soundOn\t1", Igra.Prefs(d));
	}

	[Fact]
	public void ReminderToggleIsKeptAtTheNextLaunch()
	{
		string d = Igra.Folder();
		// Turning reminders off deletes the scheduled ones, and the later pause must then schedule
		// none.
		string o = Igra.Launch(d, "show Settings", "send NotifOn OnClicked", "look NotifOff", "pause");
		Assert.Contains("Android: BrisiSveNotifikacije(sss)", o);
		Assert.Contains("NotifOff: active", o);
		Assert.DoesNotContain("NotifikacijaStandardna", o);
		o = Igra.Launch(d, "show Settings", "look NotifOff", "pause", "send NotifOff OnClicked", "pause");
		Assert.Contains("NotifOff: active", o);
		// One scheduled reminder in all: the first pause comes while reminders are still off, and
		// the second comes after the click turns them on.
		Assert.Equal(1, Count(o, "Android: NotifikacijaStandardna("));
		Assert.Contains("notifOn\t1", Igra.Prefs(d));
	}

	[Fact]
	public void RateDialogOnceOnTheFourthLaunchAndBackKeyQuits()
	{
		// A stored count of 3 makes the next launch the fourth.
		string d = Igra.Folder("Sesija\t3");
		Assert.Contains("RateDialog: active", Igra.Launch(d, "send Komunikacija PodesiJezik Engleski", "look RateDialog"));
		// After that launch the stored count must read 5. The next launch on this folder must then
		// not show the dialog.
		Assert.Contains("Sesija\t5", Igra.Prefs(d));
		Assert.Contains("RateDialog: inactive", Igra.Launch(d, "send Komunikacija PodesiJezik Engleski", "look RateDialog"));
		// A stored Rejtovao keeps the dialog hidden even on the fourth launch.
		Assert.Contains("RateDialog: inactive", Igra.Launch(Igra.Folder("Sesija\t3", "Rejtovao\taaa"), "send Komunikacija PodesiJezik Engleski", "look RateDialog"));
		string o = Igra.Launch(d, "send Komunikacija PodesiJezik Engleski", "key Escape", "look FirstScene");
		Assert.Contains("Application.Quit", o);
		// Application.Quit stops the start's input loop, so "look FirstScene" is never run and
		// prints nothing.
		Assert.DoesNotContain("FirstScene:", o);
	}

	[Fact]
	public void CloseSettingsByClickOrBackKey()
	{
		string o = Igra.Launch(Igra.Folder(), "show Settings", "send CloseSettings OnClicked", "look Settings", "show Settings", "key Escape", "look Settings");
		// Once by the button and once by the back key: two looks, two inactive.
		Assert.Equal(2, Count(o, "Settings: inactive"));
	}

	[Fact]
	public void CloseGameOverByClickOrBackKeyShowsTheFirstMenu()
	{
		string o = Igra.Launch(Igra.Folder(), "show GameOver", "send CloseGameOver OnClicked", "look GameOver", "look FirstScene",
			"hide FirstScene", "show GameOver", "key Escape", "look GameOver", "look FirstScene");
		Assert.Equal(2, Count(o, "GameOver: inactive"));
		// FirstScene is hidden by hand before the back key, so the second active report can only
		// come from closing GameOver.
		Assert.Equal(2, Count(o, "FirstScene: active"));
		Assert.True((bool)Igra.Static("TalroDor.MathGame.MenuLogic", "openFirstMenu"));
	}

	[Fact]
	public void SignInFirstLaunchThenAsStoredAndFromSettingsOrMiniGames()
	{
		string d = Igra.Folder();
		string o = Igra.Launch(d, "send GPlay ProveriSignIn", "send GPlay IzlogujSe", "send GPlay LogujSeIzSettings false",
			"send GPlay IzlogujSe", "send GPlay LogujSeIzMiniGames false", "send GPlay IzlogujSe");
		// The first Google Play line of the run must be a successful sign-in, which comes from
		// ProveriSignIn on a folder with nothing stored.
		Assert.StartsWith("Google Play Games: sign-in succeeded", o.Substring(o.IndexOf("Google Play Games")));
		Assert.Contains("imasaveove : False", o);
		Assert.Contains("Android: LogujFlurryDogadjaj(Logovao se iz Settings)", o);
		Assert.Contains("Android: LogujFlurryDogadjaj(Logovao se iz Mini Games)", o);
		// A launch after the last sign-out must not try to sign in by itself.
		Assert.DoesNotContain("sign-in", Igra.Launch(d));
		Igra.Launch(d, "send GPlay LogujSe false");
		// Signing in through LogujSe must make the following launch sign in again.
		Assert.Contains("sign-in succeeded", Igra.Launch(d));
	}

	[Fact]
	public void FailedSignInIsPolledTenTimesHalfASecondApart()
	{
		// Igra.game points to the running launch's assembly by the time the typed lines are read.
		// That is why setting the static from an action reaches this run's platform class.
		Action fail = () => Igra.game.GetType("GooglePlayGames.PlayGamesPlatform").GetField("SignInFails").SetValue(null, true);
		Action lateSignIn = () =>
		{
			object user = Igra.game.GetType("UnityEngine.Social").GetProperty("localUser").GetValue(null);
			user.GetType().GetProperty("authenticated").SetValue(user, true);
		};
		// Each command is followed by a 1/64 s frame. A sign-in set after waiting 4.3 s must still
		// be picked up, and one set after 4.7 s must not, so polling has to end between those two
		// points.
		string caught = Igra.Launch(Igra.Folder(), "send GPlay IzlogujSe", fail, "send GPlay LogujSe false", "wait 4.3", lateSignIn, "wait 0.5");
		string missed = Igra.Launch(Igra.Folder(), "send GPlay IzlogujSe", fail, "send GPlay LogujSe false", "wait 4.7", lateSignIn, "wait 1");
		Assert.Contains("sign-in failed", missed);
		// Counting starts at the sign-out message, so only the polls after the forced failure
		// count.
		Assert.Equal(1, Count(caught.Substring(caught.IndexOf("izlogovao se")), "logovao se konacno"));
		Assert.Equal(0, Count(missed.Substring(missed.IndexOf("izlogovao se")), "logovao se konacno"));
	}

	[Fact]
	public void LeaderboardShowsScoresAndSignsInFirstIfNeeded()
	{
		string o = Igra.Launch(Igra.Folder(), "send GPlay PublishScore 0 120", "send Komunikacija PodesiJezik Engleski", "send Leaderboard OnClicked",
			"score 300", "send GPlay IzlogujSe", "send GPlay PublishScore 0 50", "send Leaderboard OnClicked");
		Assert.Contains("Google Play Games: leaderboard CgkIr8Tbq4UYEAIQAA: 120", Lines(o));
		// Score 50 is reported after the sign-out, and it must be missing from the second listing.
		Assert.Contains("Google Play Games: leaderboard CgkIr8Tbq4UYEAIQAA: 300, 120", Lines(o));
	}

	[Fact]
	public void AchievementsUnlockAndIncrementOnlyWhenSignedIn()
	{
		string o = Igra.Launch(Igra.Folder(), "send GPlay OtkljucajAch 2", "send GPlay PodesiProgress 5 6", "send GPlay PodesiProgress 5 6",
			"send GPlay PrikaziAchivmente", "send GPlay IzlogujSe", "send GPlay OtkljucajAch 0", "send GPlay PrikaziAchivmente");
		// Both listings must be identical: the unlock tried after the sign-out adds nothing, and
		// the two progress calls add up to 10 steps.
		Assert.Equal(2, Count(o, "Google Play Games: achievements: CgkIr8Tbq4UYEAIQBA unlocked, CgkIr8Tbq4UYEAIQCA 10 steps" + Environment.NewLine));
		Assert.Equal(2, Count(o, "sign-in succeeded"));
	}

	[Fact]
	public void CloudSaveWritesTheBestScoreAndLoadPutsItBack()
	{
		string d = Igra.Folder();
		string o = Igra.Launch(d, "send GPlay _LoadFromCloud", "score 90", "send GPlay _SaveToCloud", "send GPlay ProveriSignIn",
			"score 120", "send GPlay _LoadFromCloud", "send GPlay AutoSave");
		// The first load comes before any slot exists. With creating not allowed, the stub's
		// select screen answers UserClosedUI.
		Assert.Contains("Warning: Error selecting save game: UserClosedUI", o);
		Assert.Matches("slot save-?[0-9]+ opened", o);
		Assert.Contains("imasaveove : True", o);
		Assert.Contains("Google Play Games: slot Autosave opened", o);
		// Both the explicit save and AutoSave must write 90. Loading after "score 120" must put 90
		// back as the stored best score.
		Assert.Equal(2, Count(o, "Game BestScore 90 written"));
		Assert.Contains("BestScore\t90", Igra.Prefs(d));
	}

	[Fact]
	public void TitleIsPlacedForTheScreen()
	{
		string o = Igra.Launch(new[] { "-screen-width", "1200", "-screen-height", "1600" }, Igra.Folder(),
			"send Komunikacija PodesiJezik Engleski", "look Title", "wait 0.1", "look Title");
		// The title starts at the origin and moves to y = -200 within 0.1 s on a 1200 by 1600
		// screen.
		Assert.Contains("Title: active, position (0.00, 0.00, 0.00)", o);
		Assert.Contains("Title: active, position (0.00, -200.00, 0.00)", o);
	}

	[Fact]
	public void ToastIsGoneAfterThreeSeconds()
	{
		string o = Igra.Launch(Igra.Folder(), "look Toast", "wait 3", "look Toast");
		Assert.Contains("Toast: active", o);
		// The destroyed toast is dropped from the object list at the end of its frame, so Named
		// finds nothing.
		Assert.Contains("no object Toast", o);
	}

	[Fact]
	public void SpinnerRotationResetsWhenShown()
	{
		string o = Igra.Launch(Igra.Folder(), "look Spinner", "show Spinner", "look Spinner");
		// The 90-degree turn set at build time is kept while the spinner is hidden. Showing it
		// must bring the rotation back to identity.
		Assert.Contains("Spinner: inactive, position (0.00, 0.00, 0.00), rotation (0.00, 0.00, 0.71, 0.71)", o);
		Assert.Contains("Spinner: active, position (0.00, 0.00, 0.00), rotation (0.00, 0.00, 0.00, 1.00)", o);
	}
}
