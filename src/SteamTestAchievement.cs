/*
 * Test panel for Steam stats and achievements. OnEnable registers the stats-received callback once
 * Steam is initialized, and Update keeps asking Steam for the current stats until a request is
 * accepted; it also ticks the system achievement manager every frame. When stats arrive, the
 * callback copies the stored KatanaKill value into m_KatanaKill. OnGUI draws buttons that set,
 * read, store and reset that stat and one achievement by their API names, and Set calls change
 * only client-side values until Store Stats calls StoreStats.
 */
using Steamworks;
using UnityEngine;

public class SteamTestAchievement : MonoBehaviour
{
    private CGameID m_GameID;

    /// <summary>
    /// m_bRequestedStats becomes true once RequestCurrentStats has been accepted; OnEnable clears
    /// both flags, so re-enabling the component asks for stats again.
    /// </summary>
    private bool m_bRequestedStats;
    private bool m_bStatsValid;

    /// <summary>
    /// Local copy of the KatanaKill stat; it stays 0 until OnUserStatsReceived fills it.
    /// </summary>
    int m_KatanaKill;

    private enum Achievement
    {
        ACH_KILL_KATANA_20,
        ACH_COMPLETE_GAME
    };

    private Achievement_t[] m_Achievements =
    {
        new Achievement_t(Achievement.ACH_KILL_KATANA_20, "KILLER", ""),
        new Achievement_t(Achievement.ACH_COMPLETE_GAME, "WINER", ""),
    };

    protected Callback<UserStatsReceived_t> m_UserStatsReceived;
    protected Callback<UserStatsStored_t> m_UserStatsStored;
    protected Callback<UserAchievementStored_t> m_UserAchievementStored;

    private AchievementKatanaKill testAchiv;

    void OnEnable()
    {
        if (!SteamManager.Initialized)
            return;

        m_GameID = new CGameID(SteamUtils.GetAppID());

        // The handle is kept in a field so the callback stays registered; Steam calls
        // OnUserStatsReceived after a RequestCurrentStats call completes.
        m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);

        m_bRequestedStats = false;
        m_bStatsValid = false;

        // Logs the signed-in user's display name as a quick check that the Steam API responds.
        string name = SteamFriends.GetPersonaName();
        Debug.Log(name);

        testAchiv = new AchievementKatanaKill();
    }

    private void OnUserStatsReceived(UserStatsReceived_t pCallback)
    {
        if (!SteamManager.Initialized)
            return;

        // Copies the stored value into m_KatanaKill, so the add and remove buttons start from
        // Steam's count.
        SteamUserStats.GetStat("KatanaKill", out m_KatanaKill);
    }

    void Start()
    {
    }

    void Update()
    {
        if (!SteamManager.Initialized)
            return;

        // Tries again each frame until RequestCurrentStats returns true.
        if (!m_bRequestedStats)
        {
            // Is Steam Loaded? if no, can't get stats, done
            if (!SteamManager.Initialized)
            {
                m_bRequestedStats = true;
                return;
            }
            // If yes, request our stats

            bool bSuccess = SteamUserStats.RequestCurrentStats();

            // This function should only return false if we weren't logged in, and we already checked that.
            // But handle it being false again anyway, just ask again later.
            m_bRequestedStats = bSuccess;
        }

        // Runs every frame once Steam is up, whether or not stats have arrived.
        SystemAchievementManager.Instance.Update();

        if (!m_bStatsValid)
            return;
    }

    void OnGUI()
    {
        if (!SteamManager.Initialized)
            return;

        // The buttons stack downward in 30-pixel steps from y 10, and each one acts only in the
        // frame it is clicked.
        if (GUI.Button(new Rect(50, 10, 150, 30), "Unlock Achievement"))
        {
            // Sets the achievement by its API name; the change is not saved on Steam until Store
            // Stats is pressed.
            SteamUserStats.SetAchievement("ACH_KILL_KATANA_20");
        }

        if (GUI.Button(new Rect(50, 40, 150, 30), "Get Achivement"))
        {
            bool achievementStatus;

            // GetAchievement returns false for an unknown name or before stats have loaded, and in
            // that case nothing is logged.
            bool achievementValid = SteamUserStats.GetAchievement("ACH_KILL_KATANA_20", out achievementStatus);

            if (achievementValid)
            {
                Debug.Log("Achievement name: " + SteamUserStats.GetAchievementDisplayAttribute("ACH_KILL_KATANA_20", "name"));
                Debug.Log("Achievement description: " + SteamUserStats.GetAchievementDisplayAttribute("ACH_KILL_KATANA_20", "desc"));
                Debug.Log("Achievement achieved: " + achievementStatus);
            }
        }

        if (GUI.Button(new Rect(50, 70, 150, 30), "Store Stats"))
        {
            SteamUserStats.StoreStats();
        }

        if (GUI.Button(new Rect(50, 100, 150, 30), "Reset Stats"))
        {
            // The true argument clears achievements as well as stats.
            SteamUserStats.ResetAllStats(true);
        }

        if (GUI.Button(new Rect(50, 130, 150, 30), "Add Katana Kill"))
        {
            // Changes both the local count and the client-side stat; like the achievement, the new
            // value is kept only after Store Stats.
            m_KatanaKill++;
            SteamUserStats.SetStat("KatanaKill", m_KatanaKill);
        }

        if (GUI.Button(new Rect(50, 160, 150, 30), "Remove Katana Kill"))
        {
            // Nothing bounds the count, so pressing this button repeatedly can take it below zero.
            m_KatanaKill--;
            SteamUserStats.SetStat("KatanaKill", m_KatanaKill);
        }

        if (GUI.Button(new Rect(50, 190, 150, 30), "System Achievements"))
        {
            // Runs the same manager update as Update, once more on demand.
            SystemAchievementManager.Instance.Update();
        }

        if (GUI.Button(new Rect(50, 220, 150, 30), "Report Katana Kill"))
        {
            // Reports one katana kill through the AchievementKatanaKill object created in
            // OnEnable.
            testAchiv.Tick();
        }
    }

    //---------------------------------------------------------------------------------
    // Purpose: Our cached info for an achievement

    private class Achievement_t
    {
        /// <summary>
        /// Pairs an Achievement value with a name and a description, as listed in m_Achievements.
        /// </summary>
        public Achievement m_eAchievementID;
        public string m_strName;
        public string m_strDescription;
        public bool m_bAchieved;

        /// <summary>
        /// Creates an instance of an achievement
        /// </summary>
        /// <param name="achievementID">achievement number (from the Achievement enum)</param>
        /// <param name="name">title of achievement</param>
        /// <param name="desc">description of achievement</param>
        public Achievement_t(Achievement achievementID, string name, string desc)
        {
            m_eAchievementID = achievementID;
            m_strName = name;
            m_strDescription = desc;
            m_bAchieved = false;
        }
    }
}
