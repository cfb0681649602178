using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The words on screen. Sits on the "_TextOverlay" object and owns its text children: the main
/// text in the middle (words shown one after another, each for its own time), the subtitle below
/// and the uptitle above (each fed from a queue that may loop), the static subtitle, uptitle and
/// timer, and a second subtitle line (each of them may blink). All timing is real time, so the words run
/// while game time stands still.
/// In a note, '|' separates the words shown one after another and ';' breaks a word into lines.
/// </summary>
public class TextManager : MonoBehaviour
{
    public delegate void OnCompleteFunction();

    public static TextManager THIS;
    public static Font[] fonts;

    /// <summary>
    /// How long each queued subtitle or uptitle stays before the next one.
    /// </summary>
    public float QueuedTitleTime = 2f;
    public float BaseFontSize = 64f;

    public Text MainText;
    public Text Subtitle1;
    public Text Subtitle2;
    public Text Uptitle;
    public Text StaticSubtitle;
    public Text StaticUptitle;
    public Text StaticTimer;

    /// <summary>
    /// When false nothing of this manager is shown.
    /// </summary>
    public bool Active = true;
    /// <summary>
    /// When false new main-text words are refused.
    /// </summary>
    public bool AllowTextDisplay = true;
    public bool LoopSubtitles = false;
    public bool LoopUptitles = false;
    /// <summary>
    /// When false the static subtitle and uptitle keep the visibility that Hide/Unhide gave them.
    /// </summary>
    public bool UpdateSubUpTitlesVisibility = true;
    public float currentAlpha = 1f;

    private Queue<OverlayWord> words = new Queue<OverlayWord>();
    private OverlayWord currentWord;
    private float wordTimer;
    private Dictionary<OverlayWord, OnCompleteFunction> completions = new Dictionary<OverlayWord, OnCompleteFunction>();

    private float targetAlpha = 1f;
    private float fadeSpeed;
    private bool clearAfterFade;

    private Queue<string> subtitleQueue = new Queue<string>();
    private Queue<string> uptitleQueue = new Queue<string>();
    private float subtitleTimer;
    private float uptitleTimer;
    private bool subtitleFromQueue;
    private bool uptitleFromQueue;

    private bool staticSubtitleBlink;
    private bool staticUptitleBlink;
    private bool staticTimerBlink;
    private bool subtitle2Blink;
    private bool staticHidden;

    private SHGUIview shguiTextView;
    private SHGUItext shguiMainText;
    private SHGUItext shguiSubtitle;
    private string shguiSubtitleText = string.Empty;

    void Awake()
    {
        THIS = this;
        LoadFonts();
        MainText = FindOrCreateText("MainText");
        Subtitle1 = FindOrCreateText("Subtitle1");
        Subtitle2 = FindOrCreateText("Subtitle2");
        Uptitle = FindOrCreateText("Uptitle");
        StaticSubtitle = FindOrCreateText("StaticSubtitle");
        StaticUptitle = FindOrCreateText("StaticUptitle");
        StaticTimer = FindOrCreateText("StaticTimer");
    }

    void Update()
    {
        UpdateFade();
        UpdateWords();
        UpdateQueue(subtitleQueue, Subtitle1, LoopSubtitles, ref subtitleTimer, ref subtitleFromQueue);
        UpdateQueue(uptitleQueue, Uptitle, LoopUptitles, ref uptitleTimer, ref uptitleFromQueue);
        UpdateVisibility();
        UpdateSHGUITextView();
    }

    private static void LoadFonts()
    {
        fonts = new Font[Enum.GetNames(typeof(TextOverlayFonts)).Length];
        fonts[(int)TextOverlayFonts.RobotoBlack] = Resources.Load<Font>("Fonts/Roboto-Black");
        fonts[(int)TextOverlayFonts.RobotoBold] = Resources.Load<Font>("Fonts/Roboto-Bold");
        fonts[(int)TextOverlayFonts.RobotoLight] = Resources.Load<Font>("Fonts/Roboto-Light");
        fonts[(int)TextOverlayFonts.RobotoMedium] = Resources.Load<Font>("Fonts/Roboto-Medium");
        fonts[(int)TextOverlayFonts.RobotoRegular] = Resources.Load<Font>("Fonts/Roboto-Regular");
        fonts[(int)TextOverlayFonts.RobotoThin] = Resources.Load<Font>("Fonts/Roboto-Thin");
    }

    private Text FindOrCreateText(string childName)
    {
        Transform child = transform.Find(childName);
        if (child == null)
        {
            child = new GameObject(childName).transform;
            child.parent = transform;
        }
        Text text = child.GetComponent<Text>() ?? child.gameObject.AddComponent<Text>();
        text.text = string.Empty;
        return text;
    }

    /*
     * Main text: words in the middle of the screen.
     */

    public static void Display(OverlayWord[] words, OnCompleteFunction onComplete = null)
    {
        THIS.DisplayWords(words, onComplete);
    }

    public static void DisplayQuick(string text, float delay = 0.4f)
    {
        DisplayQuick(text, false, delay);
    }

    public static void DisplayQuick(string text, bool silent, float delay)
    {
        DisplayQuick(text.Split('|'), silent, delay);
    }

    /// <summary>
    /// Shows the notes one after another, each for delay seconds, each with the shutter sound
    /// unless silent.
    /// </summary>
    public static void DisplayQuick(string[] notes, bool silent = false, float delay = 0.4f)
    {
        OverlayWord[] quickWords = new OverlayWord[notes.Length];
        for (int i = 0; i < notes.Length; i++)
        {
            quickWords[i] = new OverlayWord(notes[i]).SetAnimationType(TextOverlayAnimationTypes.NoEffect, delay).SetAudio(silent ? null : AudioManager.AudioClips["Sounds/Source/R_Migawka"]);
        }
        Display(quickWords);
    }

    /// <summary>
    /// The two title words with their sounds, count times over.
    /// </summary>
    public static void DisplaySUPERHOTBatch(int count)
    {
        List<OverlayWord> batch = new List<OverlayWord>();
        for (int i = 0; i < count; i++)
        {
            batch.Add(new OverlayWord("SUPER").SetAnimationType(TextOverlayAnimationTypes.NoEffect, 2f).SetFont(TextOverlayFonts.RobotoThin).SetAudio(AudioManager.AudioClips["Sounds/Source/super2"]));
            batch.Add(new OverlayWord("HOT").SetAnimationType(TextOverlayAnimationTypes.NoEffect, 2f).SetFont(TextOverlayFonts.RobotoBold).SetAudio(AudioManager.AudioClips["Sounds/Source/hot2"]));
        }
        Display(batch.ToArray());
    }

    /// <summary>
    /// New words wait behind the ones already shown or waiting; onCompleteFunction runs once the
    /// last of them has gone.
    /// </summary>
    private void DisplayWords(OverlayWord[] newWords, OnCompleteFunction onCompleteFunction)
    {
        if (!AllowTextDisplay || newWords == null || newWords.Length == 0)
        {
            return;
        }
        foreach (OverlayWord word in newWords)
        {
            words.Enqueue(word);
        }
        if (onCompleteFunction != null)
        {
            completions[newWords[newWords.Length - 1]] = onCompleteFunction;
        }
        if (currentWord == null)
        {
            NextWord();
        }
    }

    private void NextWord()
    {
        OnCompleteFunction callback;
        if (currentWord != null && completions.TryGetValue(currentWord, out callback))
        {
            completions.Remove(currentWord);
            callback();
        }
        if (words.Count == 0)
        {
            currentWord = null;
            MainText.text = string.Empty;
            return;
        }
        currentWord = words.Dequeue();
        wordTimer = currentWord.Duration;
        MainText.text = currentWord.text.Replace(';', '\n');
        MainText.font = fonts[(int)currentWord.font];
        MainText.fontSize = (int)(BaseFontSize * currentWord.sizeScale);
        if (currentWord.audio != null)
        {
            AudioManager.Instance.PlayClip(currentWord.audio, null, 1f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, false);
        }
    }

    private void UpdateWords()
    {
        if (currentWord == null)
        {
            return;
        }
        wordTimer -= Time.unscaledDeltaTime;
        if (wordTimer <= 0f)
        {
            NextWord();
        }
    }

    private void UpdateFade()
    {
        if (currentAlpha == targetAlpha)
        {
            return;
        }
        currentAlpha = fadeSpeed <= 0f ? targetAlpha : Mathf.MoveTowards(currentAlpha, targetAlpha, fadeSpeed * Time.unscaledDeltaTime);
        if (currentAlpha == 0f && clearAfterFade)
        {
            clearAfterFade = false;
            ClearOnlyMainText();
        }
    }

    public void FadeOutMainText(float time, bool clear = true)
    {
        targetAlpha = 0f;
        fadeSpeed = time > 0f ? 1f / time : 0f;
        clearAfterFade = clear;
    }

    public void FadeInMainText(float time)
    {
        targetAlpha = 1f;
        fadeSpeed = time > 0f ? 1f / time : 0f;
        clearAfterFade = false;
    }

    /// <summary>
    /// True when no word is shown or waiting.
    /// </summary>
    public bool IsClean()
    {
        return currentWord == null && words.Count == 0;
    }

    public bool IsQueueEmpty()
    {
        return words.Count == 0;
    }

    public void ClearOnlyMainText()
    {
        words.Clear();
        completions.Clear();
        currentWord = null;
        MainText.text = string.Empty;
    }

    /// <summary>
    /// Clears the words, the subtitle and uptitle and their queues; the static texts stay.
    /// </summary>
    public void Clear()
    {
        ClearOnlyMainText();
        subtitleQueue.Clear();
        uptitleQueue.Clear();
        Subtitle1.text = string.Empty;
        Subtitle2.text = string.Empty;
        Uptitle.text = string.Empty;
    }

    /*
     * Subtitle and uptitle, set at once or fed from their queues.
     */

    public void ShowSubtitle(string text)
    {
        SetSubtitle(LocalizationManager.Instance.GetLocalized(text), true, true);
    }

    /// <summary>
    /// Shows the text now, or queues it when immediate is false.
    /// </summary>
    public static void SetSubtitle(string text, bool immediate = true, bool clearQueue = false)
    {
        SetTitle(THIS.subtitleQueue, THIS.Subtitle1, ref THIS.subtitleTimer, ref THIS.subtitleFromQueue, text, immediate, clearQueue);
    }

    public static void SetSubtitle1(string text, Vector3 position, bool clearQueue)
    {
        SetSubtitle(text, true, clearQueue);
        THIS.Subtitle1.transform.position = position;
    }

    public static void SetSubtitle2(string text, bool blink)
    {
        THIS.Subtitle2.text = text;
        THIS.subtitle2Blink = blink;
    }

    public static void SetUptitle(string text, bool immediate = true, bool clearQueue = false, bool clearStatic = false)
    {
        SetTitle(THIS.uptitleQueue, THIS.Uptitle, ref THIS.uptitleTimer, ref THIS.uptitleFromQueue, text, immediate, clearQueue);
        if (clearStatic)
        {
            ClearStaticUptitle();
        }
    }

    public static void SetUptitleColor(Color color)
    {
        THIS.Uptitle.color = color;
    }

    public static void AddSubtitleToQueue(string text)
    {
        THIS.subtitleQueue.Enqueue(text);
    }

    public static void AddUptitleToQueue(string text)
    {
        THIS.uptitleQueue.Enqueue(text);
    }

    public static void ClearSubtitleQueue()
    {
        THIS.subtitleQueue.Clear();
    }

    public static int SubtitleQueueLength()
    {
        return THIS.subtitleQueue.Count;
    }

    private static void SetTitle(Queue<string> queue, Text title, ref float timer, ref bool fromQueue, string text, bool immediate, bool clearQueue)
    {
        if (clearQueue)
        {
            queue.Clear();
        }
        if (!immediate)
        {
            queue.Enqueue(text);
            return;
        }
        title.text = text;
        timer = THIS.QueuedTitleTime;
        fromQueue = false;
    }

    /// <summary>
    /// The next queued title replaces the shown one once its time is up; a looping queue puts each
    /// shown title back at its end. A queued title with nothing after it goes when its time is up,
    /// while one set directly stays until it is changed.
    /// </summary>
    private void UpdateQueue(Queue<string> queue, Text title, bool loop, ref float timer, ref bool fromQueue)
    {
        timer -= Time.unscaledDeltaTime;
        if (timer > 0f)
        {
            return;
        }
        if (queue.Count == 0)
        {
            if (fromQueue)
            {
                title.text = string.Empty;
                fromQueue = false;
            }
            return;
        }
        fromQueue = true;
        string text = queue.Dequeue();
        if (loop)
        {
            queue.Enqueue(text);
        }
        title.text = text;
        timer = QueuedTitleTime;
    }

    /*
     * Static texts, kept until changed; they may blink.
     */

    public static void SetStaticSubtitle(string text, bool blink)
    {
        THIS.StaticSubtitle.text = text;
        THIS.staticSubtitleBlink = blink;
    }

    public static void SetStaticUptitle(string text, bool blink)
    {
        THIS.StaticUptitle.text = text;
        THIS.staticUptitleBlink = blink;
    }

    public static void SetStaticTimer(string text, bool blink)
    {
        THIS.StaticTimer.text = text;
        THIS.staticTimerBlink = blink;
    }

    public static void DisplayStatic(string text, bool blink)
    {
        SetStaticSubtitle(text.Replace(';', '\n'), blink);
    }

    public static void CleartaticSubtitle()
    {
        SetStaticSubtitle(string.Empty, false);
    }

    public static void ClearStaticUptitle()
    {
        SetStaticUptitle(string.Empty, false);
    }

    public static void ClearStatic()
    {
        CleartaticSubtitle();
        ClearStaticUptitle();
        SetStaticTimer(string.Empty, false);
    }

    public void HideStaticSubUptitles()
    {
        staticHidden = true;
        StaticSubtitle.enabled = false;
        StaticUptitle.enabled = false;
    }

    public void UnhideStaticSubUptitles()
    {
        staticHidden = false;
        StaticSubtitle.enabled = Active;
        StaticUptitle.enabled = Active;
    }

    private void UpdateVisibility()
    {
        bool blinkOn = Mathf.Repeat(Time.unscaledTime, 1f) < 0.5f;
        MainText.enabled = Active;
        Color color = currentWord != null ? currentWord.color : MainText.color;
        if (currentWord != null && currentWord.blackFading && currentWord.Duration > 0f)
        {
            color = Color.Lerp(color, Color.black, 1f - wordTimer / currentWord.Duration);
        }
        color.a = currentAlpha;
        MainText.color = color;
        Subtitle1.enabled = Active;
        Subtitle2.enabled = Active && (!subtitle2Blink || blinkOn);
        Uptitle.enabled = Active;
        StaticTimer.enabled = Active && (!staticTimerBlink || blinkOn);
        if (UpdateSubUpTitlesVisibility)
        {
            StaticSubtitle.enabled = Active && !staticHidden && (!staticSubtitleBlink || blinkOn);
            StaticUptitle.enabled = Active && !staticHidden && (!staticUptitleBlink || blinkOn);
        }
    }

    /*
     * The same words on the terminal, for scenes where the terminal covers the screen.
     */

    public void CreateSHGUITextView()
    {
        shguiTextView = new SHGUIview();
        shguiTextView.dontDrawViewsBelow = false;
        // Shows words only: the view below it keeps the keys.
        shguiTextView.interactable = false;
        shguiMainText = shguiTextView.AddSubView(new SHGUItext(string.Empty, 0, SHGUI.current.GetCenterY(), 'w', false)) as SHGUItext;
        shguiSubtitle = shguiTextView.AddSubView(new SHGUItext(string.Empty, 0, SHGUI.current.resolutionY - 2, 'w', false)) as SHGUItext;
        SHGUI.current.AddViewOnTop(shguiTextView);
    }

    public static void SetSHGUISubtitle(string text, bool clearQueue)
    {
        THIS.shguiSubtitleText = text;
    }

    public static void ClearSubtitleSHGUIQueue()
    {
        THIS.shguiSubtitleText = string.Empty;
    }

    private void UpdateSHGUITextView()
    {
        if (shguiTextView == null)
        {
            return;
        }
        string main = Active && currentWord != null ? currentWord.text.Replace(';', ' ') : string.Empty;
        shguiMainText.text = main;
        shguiMainText.x = SHGUI.current.GetCenterX(main);
        shguiSubtitle.text = Active ? shguiSubtitleText : string.Empty;
        shguiSubtitle.x = SHGUI.current.GetCenterX(shguiSubtitle.text);
    }
}
