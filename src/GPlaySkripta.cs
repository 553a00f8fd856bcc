/*
 * Connects the game to Google Play Games, with cloud saves that hold only the "BestScore"
 * PlayerPrefs value. One instance survives scene loads; it activates the platform with saved games
 * enabled and signs in automatically on first launch or when an earlier sign-in is remembered in
 * PlayerPrefs. Achievements, score reports and saves act only while the Logovan flag is set. That
 * flag is set by LogovanCallback, by the already-authenticated branch of LogujSe, or by the
 * sign-in prompts in the leaderboard and achievement viewers. Saving and loading both reach
 * SavedGameOpened, where mSaving decides whether the opened slot is written with the score or read
 * back into PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames; // google leaderbaord
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SocialPlatforms;
using System;

public class GPlaySkripta : MonoBehaviour
{ //LeaderBoard
    public static bool mozeDisable = true;

    bool loguje_se;
    /// <summary>
    /// Logovan is this script's own record of a finished sign-in, kept apart from
    /// Social.localUser.authenticated; IzlogujSe clears it.
    /// </summary>
    bool Logovan;

    /// <summary>
    /// Indexed by the leaderBoardID argument; only index 0 exists, so any other index throws
    /// IndexOutOfRangeException.
    /// </summary>
    string[] LeaderBoardIds = new string[]{
         "CgkIr8Tbq4UYEAIQAA"
    };

    /// <summary>
    /// Indexed by the ach argument of OtkljucajAch and PodesiProgress; valid indices are 0 to 7.
    /// </summary>
    string[] AchIDs = new string[]{
        "CgkIr8Tbq4UYEAIQAg",//spoljasnji
        "CgkIr8Tbq4UYEAIQAw",//unutrasnji
        "CgkIr8Tbq4UYEAIQBA",//sve zelene
        "CgkIr8Tbq4UYEAIQBQ",//1000
        "CgkIr8Tbq4UYEAIQBg",//vracanje u igru
        "CgkIr8Tbq4UYEAIQBw",//50 _steps
        "CgkIr8Tbq4UYEAIQCA",//500 _steps
        "CgkIr8Tbq4UYEAIQCQ"//donacija
    };


    //GOOGLE PLAY SAVE
    public static GPlaySkripta gPlayInstance = null;

    private bool loadujIgruPoLoginu;
    /// <summary>
    /// Fixed slot name used by AutoSave, so autosaves reopen the same slot without showing the
    /// picker.
    /// </summary>
    private string mAutoSaveName = "Autosave";


    /// <summary>
    /// Shared by the save and load flows: SaveToCloud sets it and LoadFromCloud clears it before
    /// any async callback runs, and SavedGameSelected and SavedGameOpened read it to decide between
    /// writing and reading.
    /// </summary>
    private bool mSaving = false;

    void Start()
    {

        // The first instance keeps itself; any later copy destroys its own object and returns
        // before it can activate the platform a second time.
        if (gPlayInstance == null)
        {
            gPlayInstance = this;

        }
        else if (gPlayInstance != this)
        { // U slucaju da vec postoji objekat o sa ovom skriptom
            Destroy(gameObject); //destorus taj novi objekat
            return;
        }
        DontDestroyOnLoad(gameObject);

        // Skips platform setup when a sign-in has already finished or is underway on this
        // instance.
        if (Logovan || loguje_se)
        {
            Debug.LogWarning("Ignoring repeated call to Authenticate().");
            return;
        }
        // enable saved games
        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().EnableSavedGames().Build();

        GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
        // recommended for debugging:
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        // Activate the Google Play Games platform 
        GooglePlayGames.PlayGamesPlatform.Activate();

        int ses = PlayerPrefs.GetInt("SesijaGoogle", 0);

        // Automatic sign-in on first launch: both markers are written before LogujSe runs, so this
        // branch fires at most once per install.
        if (!PlayerPrefs.HasKey("LogujSePrviPut") && ses == 0)
        { // ako se igrac prvi put konektovao na aplikaciju
            PlayerPrefs.SetInt("SesijaGoogle", 1); // podesi na 1 za ovu sesiju
            PlayerPrefs.SetString("LogujSePrviPut", "aaa"); // oznaci da se logovao vec
            LogujSe(false);
        }

        // Written on successful sign-in and deleted by IzlogujSe, so its presence brings back the
        // sign-in on later launches.
        if (PlayerPrefs.HasKey("LogovanSaGoogle"))
        { // ako se logovao
            LogujSe(false);
        }
    }

    /// <summary>
    /// Asks the platform directly, unlike JelJeLogovan, which returns the local flag; the two can
    /// differ while a sign-in is still completing.
    /// </summary>
    public bool JelLogovan()
    {
        return UnityEngine.Social.localUser.authenticated;
    }

    public void ProveriSignIn()
    {
        if (JelLogovan() == true)
        {
            LogovanJe();
        }
        else
        {
            NijeLogovan();
        }
        SettingsProvera();
    }

    private void LogovanJe()
    {
        SettingsProvera();
    }

    private void NijeLogovan()
    {


    }

    /// <summary>
    /// When signed in, it fetches the saved-game list from the network only, and FetchCallback2
    /// reduces the result to yes or no; otherwise it reports no saves immediately.
    /// </summary>
    public void SettingsProvera()
    {
        if (Logovan == true)
        {
            Debug.Log("Settings provera");
            ((PlayGamesPlatform)Social.Active).SavedGame.FetchAllSavedGames(GooglePlayGames.BasicApi.DataSource.ReadNetworkOnly, FetchCallback2);
        }
        else
        {
            Debug.Log("Settings provera -> nije logovan -> nema saveove");
            ImaSaveove(false);
        }
    }

    void FetchCallback(SavedGameRequestStatus status, List<ISavedGameMetadata> game)
    {

    }

    void ImaSaveove(bool imasaveove)
    {
        Debug.Log("Application.loadedLevel == 1 GPlaySkripta -> imasaveove : " + imasaveove);
    }

    void FetchCallback2(SavedGameRequestStatus status, List<ISavedGameMetadata> game)
    {
        // A failed fetch is treated the same as an empty list.
        if (status == SavedGameRequestStatus.Success)
        {
            if (game.Count > 0)
            {
                ImaSaveove(true);
            }
            else
            {
                ImaSaveove(false);
            }
        }
        else
        {
            ImaSaveove(false);
        }
    }

    /// <summary>
    /// Clearing the flag and the remembered key stops Start from signing in again on the next
    /// launch.
    /// </summary>
    public void IzlogujSe()
    {
        Logovan = false;
        PlayerPrefs.DeleteKey("LogovanSaGoogle");
        ((PlayGamesPlatform)Social.Active).SignOut();
        Debug.Log("izlogovao se");
    }

    bool izSettingsa;

    bool izMiniGames;

    /// <summary>
    /// When not yet authenticated, sign-in is async and the optional save and analytics event wait
    /// for success; when already authenticated, the same bookkeeping runs at once, without an
    /// analytics event.
    /// </summary>
    public void LogujSe(bool save)
    {

        Debug.Log("krece logovanje");

        if (!UnityEngine.Social.localUser.authenticated)
        {
            UnityEngine.Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    LogovanCallback();
                    // Runs after LogovanCallback because SaveToCloud does nothing unless Logovan
                    // is already true.
                    if (save == true)
                        _SaveToCloud();
                    if (izMiniGames == true)
                    {
                        // Sends the analytics event to the "Komunikacija" object only if that
                        // object exists, naming Mini Games or Settings as the source of the
                        // sign-in.
                        if (GameObject.Find("Komunikacija") != null)
                        {
                            GameObject.Find("Komunikacija").SendMessage("LogujFlurryDogadjaj", "Logovao se iz Mini Games");
                        }
                    }
                    else if (izSettingsa == true && GameObject.Find("Komunikacija") != null)
                    {
                        GameObject.Find("Komunikacija").SendMessage("LogujFlurryDogadjaj", "Logovao se iz Settings");
                    }
                }
                else
                {
                    Debug.Log("greska u logovanju");
                    loguje_se = false;
                    NijeLogovan();
                    // The callback reported failure, so the coroutine keeps checking in case
                    // authentication completes shortly after.
                    StartCoroutine(ProveraLogovanjaKorutina());
                }
                // The source flags are reset after either outcome, so a later sign-in isn't
                // credited to an earlier source.
                izSettingsa = izMiniGames = false;
            });
        }
        else
        {
            Debug.Log("logovao se konacno");
            Logovan = true;
            LogovanJe();
            PlayerPrefs.SetString("LogovanSaGoogle", "aaa");
            loguje_se = false;
            izSettingsa = izMiniGames = false;
            if (save == true)
                _SaveToCloud();
        }
    }

    IEnumerator ProveraLogovanjaKorutina()
    {
        // Up to 10 checks, 0.5 s apart, so about 5 seconds; the first authenticated check runs
        // LogovanCallback and ends the loop.
        for (int i = 0; i < 10; i++)
        {
            if (JelLogovan() == false)
            {
                NijeLogovan();
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                LogovanCallback();
                yield return null;
                break;
            }
        }
    }

    private void LogovanCallback()
    {
        // LogovanJe runs before Logovan is set, so its SettingsProvera call takes the
        // not-signed-in branch; the closing SettingsProvera call is the one that fetches saves.
        LogovanJe();
        Debug.Log("logovao se konacno");
        Logovan = true;
        PlayerPrefs.SetString("LogovanSaGoogle", "aaa");
        Debug.Log("logovao se");
        loguje_se = false;
        SettingsProvera();
    }

    public bool JelJeLogovan()
    {
        return Logovan;
    }

    public void OtkljucajAch(int ach)
    {
        Debug.Log("PozivaFunkciju Otkljucavam ACH " + ach);
        if (Logovan == true)
        {
            Debug.Log("Ako je logovan Otkljucavam ACH " + ach);
            // Reporting 100 percent unlocks the achievement outright; when not signed in, the call
            // is skipped without feedback.
            UnityEngine.Social.ReportProgress(AchIDs[ach], 100d, (bool success) => {
                // handle success or failure
            });
        }

    }

    public void PodesiProgress(int steps, int ach)
    {
        Debug.Log("PozivaFunkciju PodesiProgress ACH " + ach + " za koraka: " + steps);
        if (Logovan == true)
        {
            Debug.Log("achGGG: " + ach + " prog: " + steps);
            ((PlayGamesPlatform)Social.Active).IncrementAchievement(AchIDs[ach], steps, (bool success) => {
                // handle success or failure
            });
        }
    }

    public void PrikaziAchivmente()
    {
        if (Logovan == true)
        {
            ((PlayGamesPlatform)Social.Active).ShowAchievementsUI();
        }
        else
        {
            // Signs in on demand and opens the UI on success; only Logovan is set here, not the
            // remembered PlayerPrefs key.
            UnityEngine.Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    Logovan = true;
                    ((PlayGamesPlatform)Social.Active).ShowAchievementsUI();
                }
                else
                {
                }
            });
        }
        Debug.Log(" Prikazuje se Achivmente ");
    }

    //skorovi      
    public void PublishScore(int leaderBoardID, int Score)
    {
        Debug.Log("GP Publish Score id:" + leaderBoardID + " Score:" + Score);
        // Scores sent while signed out are dropped, not queued.
        if (Logovan == true)
            UnityEngine.Social.ReportScore(Score, LeaderBoardIds[leaderBoardID], (bool success) => {
                Debug.Log("-------Logovan Sam i saljem skor success: " + success);
            });

    }

    public void ShowLeaderBoard(int leaderBoardID)
    {
        Debug.Log("PrikaziLeaderBoard za igricu " + leaderBoardID + " Logovan je: " + Logovan);
        if (Logovan == true)
        {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(LeaderBoardIds[leaderBoardID]);
        }
        else
        {
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    // Logovan is set first because PublishScore checks it; the stored best score
                    // is then pushed to leaderboard 0 before the board opens.
                    Logovan = true;

                    int score = PlayerPrefs.GetInt("BestScore", 0);
                    PublishScore(0, score);
                    ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(LeaderBoardIds[leaderBoardID]);
                }
                else
                {
                }
            });
        }

    }

    //GOOGLE PLAY SAVE

    public void _SaveToCloud()
    {
        // Passing null makes SaveToCloud show the slot picker instead of opening a named slot.
        SaveToCloud(null);
    }
    public void _LoadFromCloud()
    {
        LoadFromCloud();
    }

    public void AutoSave()
    {

        Debug.Log("Pozvana Autosave funkcija");
        if (Logovan == true)
        {
            SaveToCloud(mAutoSaveName);
        }
    }

    private void ProcessCloudData(byte[] cloudData)
    {
        // Reverses GetBytes and parses the text as an integer, so a slot holding the bytes of
        // "250" sets BestScore to 250; int.Parse throws if the text isn't a number.
        PlayerPrefs.SetInt("BestScore", int.Parse(GetString(cloudData)));
    }

    /// <summary>
    /// Not gated by Logovan. The picker shows at most 1 slot, with no create option but with delete
    /// allowed.
    /// </summary>
    public void LoadFromCloud()
    {
        Debug.Log("Loading game progress from the cloud.");
        // reset the processing flag
        mSaving = false;
        ((PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI("Select saved game to load",
                                                                           1, false, true,
                                                                           SavedGameSelected);
    }

    void SaveToCloud(string filename)
    {
        // A null filename opens a picker with up to 4 slots, where new slots can be created and
        // old ones deleted; a given name is opened directly. Conflicts between versions keep the
        // one with the longest playtime.
        if (Logovan == true)
        {
            Debug.Log("Saving progress to the cloud...");
            // set the processing flag
            mSaving = true;

            if (filename == null)
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI("Save game progress",
                                                                                   4, /* allow create new */
                                                                                   true, true, // allow delete
                                                                     SavedGameSelected);
            }
            else
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
                    filename, DataSource.ReadCacheOrNetwork, GooglePlayGames.BasicApi.SavedGame.ConflictResolutionStrategy.UseLongestPlaytime,
                    SavedGameOpened);
            }
        }
    }

    public void SavedGameSelected(GooglePlayGames.BasicApi.SavedGame.SelectUIStatus status, ISavedGameMetadata game)
    {
        if (status == SelectUIStatus.SavedGameSelected)
        {
            string filename = game.Filename;
            Debug.Log("opening saved game:  " + game);
            // A newly created slot comes back without a filename, so one is made from "save" and
            // the binary form of the current time.
            if (mSaving)
            {
                if (filename == null || filename.Length == 0)
                { // generate a filename
                    filename = "save" + DateTime.Now.ToBinary();
                }
            }

            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(
                filename, GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork, GooglePlayGames.BasicApi.SavedGame.ConflictResolutionStrategy.UseLongestPlaytime,
                               SavedGameOpened);
        }
        else
        {
            // A cancelled or failed pick is only logged; no open is attempted.
            Debug.LogWarning("Error selecting save game: " + status);
        }
    }

    public byte[] GetBytes(string str)
    {
        // Copies the raw UTF-16 code units, two bytes per char, so "250" becomes 6 bytes;
        // GetString does the reverse.
        byte[] bytes = new byte[str.Length * sizeof(char)];
        System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }

    public string GetString(byte[] bytes)
    {
        char[] chars = new char[bytes.Length / sizeof(char)];
        System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
        return new string(chars);
    }

    public void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // When saving, the slot is written with the current best score as its data and
            // "BestScore N" as its description; when loading, its bytes are read and go to
            // SavedGameLoaded.
            if (mSaving)
            {
                string bestScore = PlayerPrefs.GetInt("BestScore", 0).ToString();
                SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder().WithUpdatedDescription("BestScore " + bestScore).Build();
                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, update, GetBytes(bestScore), SavedGameWritten);
            }
            else
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoaded);
            }
        }
        else {
            Debug.LogWarning("Error opening game: " + status);
        }
    }


    public void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("SaveGameLoaded, success=" + status);
            // Only a successful read changes PlayerPrefs; any other status is only logged.
            ProcessCloudData(data);
        }
        else {
            Debug.LogWarning("Error reading game: " + status);
        }
    }

    public void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // Logs the description written by SavedGameOpened.
            Debug.Log("Game " + game.Description + " written");
        }
        else {
            Debug.LogWarning("Error saving game: " + status);
        }
    }

    public void LogujSeIzSettings(bool param)
    {
        // The source flag is set before LogujSe so the success callback can name it in the
        // analytics event; param is passed on as the save-after-sign-in choice.
        izSettingsa = true;
        LogujSe(param);
    }

    public void LogujSeIzMiniGames(bool param)
    {
        // Same as LogujSeIzSettings, but marks Mini Games as the source.
        izMiniGames = true;
        LogujSe(param);
    }
}
