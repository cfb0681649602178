/*
 * Startup component that waits for the save data to load, then loads settings, sets the Halloween
 * flag from the local date, applies a language and quality level taken from command-line
 * arguments, and warms up shaders. A static flag makes the asynchronous load and the command-line
 * parsing happen once per process, so later loads of this scene call Init directly. About 0.3
 * seconds of unscaled time after Init finishes, Update loads the SHMenu scene exactly once.
 * GetNistTime reads a time over HTTP and falls back to the local date on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Threading;
using Debug = UnityEngine.Debug;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;

public class SettingsInit : MonoBehaviour
{
    private float timeToStart;

    private bool settingsInitialized = false;

    public string DefaultLanguage = "EN";

    public static bool IsHalloween = false;

    /// <summary>
    /// Static, so it survives scene reloads; Awake uses it to choose between the asynchronous load
    /// and an immediate Init.
    /// </summary>
    static private bool gameInitialized = false;
    private void Awake()
    {
        if (!gameInitialized)
        {
            // Init is passed as the completion callback, so it runs after loading finishes rather
            // than inside Awake.
            SaveManager.Instance.LoadAsync(Init);
        }
        else
        {
            Init();
        }
    }

    void Start()
    { 

    }

    private void Init()
    {
        Settings.Instance.LoadSettings();
        // Runs on every Init, so IsHalloween is recomputed even when the command-line block below
        // is skipped.
        HandlePumpkinsgModifier();

        if (!gameInitialized)
        {
            var cmms = Environment.GetCommandLineArgs();
            string language = DefaultLanguage;
            bool languageNextIteration = false;
            bool highresNextIteration = false;
            // Quality index 1 is used when no highres argument is given; if the value after it is
            // not an integer, TryParse leaves lastIndex at 0.
            int lastIndex = 1;
            // A flag argument arms the next iteration to take the following argument as its value,
            // so "-language DE -highres 3" gives language "DE" and quality 3. Matching uses
            // Contains, and each value is also tested against both flags after it is consumed.
            foreach (var arg in cmms)
            {
                if (languageNextIteration)
                {
                    language = arg;

                    languageNextIteration = false;
                }

                if (highresNextIteration)
                {
                    int.TryParse(arg, out lastIndex);
                    highresNextIteration = false;
                }

                if (arg.Contains("language"))
                {
                    languageNextIteration = true;
                }

                if(arg.Contains("highres"))
                {
                    highresNextIteration = true;
                }
            }

            LocalizationLanguageSelector.CommandLineLanguage(language);
            QualitySettings.SetQualityLevel(lastIndex);
        }

        settingsInitialized = true;
        gameInitialized = true;//it will not init settings if level will be restarted
        // Update compares this deadline against unscaled time, so the 0.3 second delay still
        // elapses while the time scale is zero.
        timeToStart = Time.unscaledTime + 0.3f;
        // WarmupAllShaders function will reduce lag in game
        Shader.WarmupAllShaders();

        if (piOsMenuLauncher.ForceFirstLaunch)
        {
            // With ForceFirstLaunch set, the saved highest finished level is removed and saved
            // straight away, and the current level info is cleared before the menu scene sets it
            // again.
            SaveManager.Instance.SaveData.Remove("highestfinishedLevel");
            SaveManager.Instance.Save();
            LevelSetup.CurrentLevelInfo = null;
        }
    }

    private void Update()
    {
        if (settingsInitialized)
        {
            if (timeToStart < Time.unscaledTime)
            {
                // Cleared before the scene load so this branch runs only once.
                settingsInitialized = false;
                LevelSetup.CurrentLevelInfo = LevelSetup.GetLevelInfoBySceneFileName("SHMenu");
                SceneManager.LoadScene("SHMenu");
            }
        }
    }


    private void HandlePumpkinsgModifier()
    {
        DateTime localDate = GetLocalDate();//Takes care of account for date and time

        // The window runs from seven days before to seven days after 31 October of the current
        // year, bounds included; because localDate is today at midnight, the last day of the
        // window still compares equal and counts.
        DateTime currentYearHalloween = new DateTime(DateTime.Now.Year, 10, 31);
        int comparison = DateTime.Compare(localDate, currentYearHalloween.AddDays(-7));
        int comparison2 = DateTime.Compare(localDate, currentYearHalloween.AddDays(7));
        if (comparison >= 0 && comparison2 <= 0)
        {
            IsHalloween = true;
        }
        else
        {
            IsHalloween = false;
        }

    }
    public DateTime GetNistTime()
    {
        DateTime dateTime = DateTime.MinValue;
        // Requests are sent with a 400 ms timeout and NoCacheNoStore, so a cached response is
        // never used and a slow reply fails quickly.
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://nist.time.gov/actualtime.cgi?lzbc=siqm9b");
        request.Method = "GET";
        request.Accept = "text/html, application/xhtml+xml, */*";
        request.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.1; Trident/6.0)";
        request.ContentType = "application/x-www-form-urlencoded";
        request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
        request.Timeout = 400; //400ms

        HttpWebResponse response;
        try
        {
            response = (HttpWebResponse)request.GetResponse();
        }
        catch (WebException)
        {
            // On a WebException the result is today's local date at midnight, not the current time
            // of day.
            return GetLocalDate();
        }
        if (response.StatusCode == HttpStatusCode.OK)
        {
            StreamReader stream = new StreamReader(response.GetResponseStream());
            string html = stream.ReadToEnd();
            // The lookbehind takes the text between the quotes after time=, stopping at the next
            // quote; the result is empty when there is no match.
            string time = Regex.Match(html, @"(?<=\btime="")[^""]*").Value;
            if (!string.IsNullOrEmpty(time))
            {
                // The value is treated as microseconds since the Unix epoch: 1000000 becomes 1000
                // ms, one second after the epoch.
                double milliseconds = Convert.ToInt64(time) / 1000.0;
                // The epoch DateTime has Unspecified kind, which ToLocalTime treats as UTC before
                // converting to local time.
                dateTime = new DateTime(1970, 1, 1).AddMilliseconds(milliseconds).ToLocalTime();
            }
            else
            {
                dateTime = GetLocalDate();
            }
        }
        else
        {
            dateTime = GetLocalDate();
        }

        return dateTime;
    }
    private DateTime GetLocalDate()
    {
        DateTime dateTime = DateTime.Today;
        return dateTime;

    }
    private bool IsNetworkConnection()
    {
        // A connection counts as present only when a 2xx response's first 80 characters contain
        // the marker text.
        string html = GetHtmlFromUri("http://google.com");
        if (html == string.Empty)
        {
            return false;
        }

        if (!html.Contains("schema.org/WebPage"))
        {
            return false;
        }

        return true;
    }


    /// <summary>
    /// Returns at most the first 80 characters of a 2xx response body, and an empty string for any
    /// other status or for any exception. Status 299 is excluded by the strict upper bound.
    /// </summary>
    private string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        req.Timeout = 400; //400ms
        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                if (isSuccess)
                {
                    using (var reader = new StreamReader(resp.GetResponseStream()))
                    {
                        //We are limiting the array to 80 so we don't have
                        //to parse the entire html document feel free to 
                        //adjust (probably stay under 300)
                        char[] cs = new char[80];
                        // Slots that Read does not fill stay '\0' and are still appended, so a
                        // successful result is always 80 characters long.
                        reader.Read(cs, 0, cs.Length);
                        foreach (char ch in cs)
                        {
                            html += ch;
                        }
                    }
                }
            }
        }
        catch
        {
            return string.Empty;
        }


        return html;
    }

}
