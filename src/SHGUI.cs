using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

//the text terminal: a grid of characters with colours (front layer over a back layer), a stack of
//views drawn bottom to top and a queue of views shown one after another; each frame the keys go to
//the top interactable view and the finished grid is written into a Text on this object

public class SHGUI : MonoBehaviour {

	public static SHGUI current;

	public const char NonBreakingSpace = '\u00A0';

	public int resolutionX = 64;
	public int resolutionY = 24;

	//front layer: characters and their colours, one cell per x + y * resolutionX
	public char[] display;
	public char[] color;
	//back layer, seen where the front has nothing
	char[] back;
	char[] backColor;
	//exact colours set over the palette colour of a front cell (alpha 0: none)
	Color[] hiFiColor;

	public List<SHGUIview> views = new List<SHGUIview>();
	public List<SHGUIview> viewQueue = new List<SHGUIview>();
	//the view taken from the queue that holds the rest of it back while it is open
	SHGUIview queuedViewShown;

	public Text forgroundText;
	public Text backgroundText;
	public Image Background;

	//true: the terminal covers the screen, false: it shows on a monitor in the world (a text host
	//prints it either way)
	public bool OnScreen = true;
	public bool RestrictedAccess;
	//frames left during which the views are not drawn and the grid keeps what it holds
	public int DontDrawCounter;

	float queuePopDelay = -1f;

	void Awake()
	{
		current = this;

		int size = resolutionX * resolutionY;
		display = new char[size];
		color = new char[size];
		back = new char[size];
		backColor = new char[size];
		hiFiColor = new Color[size];
		ClearBuffers();

		forgroundText = GetComponent<Text>();
		if (forgroundText == null)
			forgroundText = gameObject.AddComponent<Text>();
		if (backgroundText == null)
			backgroundText = AddChildComponent<Text>("SHGUI background text");
		if (Background == null) {
			Background = AddChildComponent<Image>("SHGUI background");
			Background.enabled = false;
		}
	}

	T AddChildComponent<T>(string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(transform, false);
		return go.AddComponent<T>();
	}

	void Update()
	{
		if (queuePopDelay >= 0f) {
			queuePopDelay -= Time.unscaledDeltaTime;
			if (queuePopDelay < 0f)
				PopViewFromQueue();
		}

		RouteInput();

		List<SHGUIview> list = new List<SHGUIview>(views);
		for (int i = 0; i < list.Count; i++) {
			list[i].FadeUpdate();
			if (!list[i].remove)
				list[i].Update();
		}
		RemoveClosedViews();

		if (DontDrawCounter > 0) {
			DontDrawCounter--;
		} else {
			ClearBuffers();
			for (int i = GetFirstDrawnViewIndex(); i < views.Count; i++) {
				views[i].Redraw(0, 0);
			}
		}
		WriteToText();
	}

	void RouteInput()
	{
		SHGUIview view = GetInteractableView();
		if (view == null)
			return;

		SHGUIinput key = ReadKey();
		if (key != SHGUIinput.none)
			view.ReactToInputKeyboard(key);

		SHGUIinput scroll = SHGUIinput.none;
		if (Input.mouseScrollDelta.y > 0f)
			scroll = SHGUIinput.up;
		else if (Input.mouseScrollDelta.y < 0f)
			scroll = SHGUIinput.down;
		int mouseX = (int)(Input.mousePosition.x / Mathf.Max(1, Screen.width) * resolutionX);
		int mouseY = resolutionY - 1 - (int)(Input.mousePosition.y / Mathf.Max(1, Screen.height) * resolutionY);
		view.ReactToInputMouse(mouseX, mouseY, Input.GetMouseButtonDown(0), scroll);
	}

	SHGUIinput ReadKey()
	{
		if (Input.GetKeyDown(KeyCode.UpArrow))
			return SHGUIinput.up;
		if (Input.GetKeyDown(KeyCode.DownArrow))
			return SHGUIinput.down;
		if (Input.GetKeyDown(KeyCode.LeftArrow))
			return SHGUIinput.left;
		if (Input.GetKeyDown(KeyCode.RightArrow))
			return SHGUIinput.right;
		if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
			return SHGUIinput.enter;
		if (Input.GetKeyDown(KeyCode.Escape))
			return SHGUIinput.esc;
		if (!string.IsNullOrEmpty(Input.inputString))
			return SHGUIinput.any;
		return SHGUIinput.none;
	}

	//a view that has faded out leaves the stack; the next queued view follows when the one that the
	//queue shows has closed or been taken out of it (views opened on top do not move the queue on)
	void RemoveClosedViews()
	{
		views.RemoveAll(v => v.remove);
		if (!QueuedViewOpen && viewQueue.Count > 0)
			ShowNextQueuedView();
	}

	bool QueuedViewOpen {
		get { return queuedViewShown != null && !queuedViewShown.remove; }
	}

	void ShowNextQueuedView()
	{
		queuedViewShown = viewQueue[0];
		viewQueue.RemoveAt(0);
		AddViewOnTop(queuedViewShown);
	}

	int GetFirstDrawnViewIndex()
	{
		for (int i = views.Count - 1; i > 0; i--) {
			SHGUIview v = views[i];
			if (v.dontDrawViewsBelow && !v.hidden && !v.fadingOut && v.fade >= 1f)
				return i;
		}
		return 0;
	}

	void WriteToText()
	{
		if (views.Count == 0) {
			forgroundText.text = string.Empty;
			return;
		}

		StringBuilder sb = new StringBuilder(resolutionX * resolutionY + resolutionY);
		for (int y = 0; y < resolutionY; y++) {
			for (int x = 0; x < resolutionX; x++) {
				int i = x + y * resolutionX;
				char c = display[i];
				if (c == ' ' || c == NonBreakingSpace)
					c = back[i];
				sb.Append(c == NonBreakingSpace ? ' ' : c);
			}
			if (y < resolutionY - 1)
				sb.Append('\n');
		}
		//the back layer is merged into the front text above: a terminal prints one grid
		forgroundText.text = sb.ToString();
	}

	void ClearBuffers()
	{
		for (int i = 0; i < display.Length; i++) {
			display[i] = ' ';
			color[i] = 'w';
			back[i] = ' ';
			backColor[i] = '0';
			hiFiColor[i] = Color.clear;
		}
	}

	#region Views

	public void AddViewToQueue(SHGUIview view)
	{
		viewQueue.Add(view);
	}

	public SHGUIview AddViewOnTop(SHGUIview view)
	{
		views.Add(view);
		view.OnEnter();
		return view;
	}

	public SHGUIview AddViewAtBottom(SHGUIview view)
	{
		views.Insert(0, view);
		view.OnEnter();
		return view;
	}

	//the open view that the queue shows is taken out of it and returned (the caller may close it), so
	//the next queued view follows; with none open, the next queued view shows and null is returned
	public SHGUIview PopViewFromQueue()
	{
		if (QueuedViewOpen) {
			SHGUIview view = queuedViewShown;
			queuedViewShown = null;
			return view;
		}
		if (viewQueue.Count > 0)
			ShowNextQueuedView();
		return null;
	}

	public void SetDelayedQueuePop(float delay)
	{
		queuePopDelay = Mathf.Max(0f, delay);
	}

	//closes the top view that is not closing already
	public void PopView()
	{
		for (int i = views.Count - 1; i >= 0; i--) {
			if (!views[i].fadingOut) {
				views[i].Kill();
				return;
			}
		}
	}

	public SHGUIview GetInteractableView()
	{
		for (int i = views.Count - 1; i >= 0; i--) {
			if (views[i].interactable && !views[i].remove)
				return views[i];
		}
		return null;
	}

	public int VisibleViewCount {
		get { return views.FindAll(v => !v.remove && !v.hidden).Count; }
	}

	public void KillAll()
	{
		for (int i = 0; i < views.Count; i++) {
			views[i].Kill();
		}
	}

	public void KillAllInstant()
	{
		for (int i = 0; i < views.Count; i++) {
			views[i].KillInstant();
		}
	}

	public void ClearAndRemoveAll()
	{
		viewQueue.Clear();
		views.Clear();
		queuedViewShown = null;
		queuePopDelay = -1f;
		ClearBuffers();
	}

	#endregion

	#region Buffers

	bool InBounds(int x, int y)
	{
		return x >= 0 && y >= 0 && x < resolutionX && y < resolutionY;
	}

	public void SetPixelFront(char c, int x, int y, char col = 'w')
	{
		if (!InBounds(x, y))
			return;
		display[x + y * resolutionX] = c;
		color[x + y * resolutionX] = col;
		hiFiColor[x + y * resolutionX] = Color.clear;
	}

	public void SetPixelBack(char c, int x, int y, char col)
	{
		if (!InBounds(x, y))
			return;
		back[x + y * resolutionX] = c;
		backColor[x + y * resolutionX] = col;
	}

	public char GetPixelFront(int x, int y)
	{
		if (!InBounds(x, y))
			return ' ';
		return display[x + y * resolutionX];
	}

	public char GetColorFront(int x, int y)
	{
		if (!InBounds(x, y))
			return '0';
		return color[x + y * resolutionX];
	}

	public void SetHiFiColorFront(Color c, int x, int y)
	{
		if (!InBounds(x, y))
			return;
		hiFiColor[x + y * resolutionX] = c;
	}

	//'0'-'9' and 'A'-'F' are greys from black to white, the letters name colours
	public Color ColorStringToColor(char c)
	{
		if (c >= '0' && c <= '9')
			return Grey((c - '0') / 15f);
		if (c >= 'A' && c <= 'F')
			return Grey((c - 'A' + 10) / 15f);
		switch (c) {
		case 'z': return Grey(0.5f);
		case 'r': return Color.red;
		case 't': return Color.clear;
		default: return Color.white;
		}
	}

	static Color Grey(float v)
	{
		return new Color(v, v, v, 1f);
	}

	public static int ProperMod(int a, int m)
	{
		return ((a % m) + m) % m;
	}

	#endregion

	#region Drawing

	public int GetCenterX(string text)
	{
		return resolutionX / 2 - text.Length / 2;
	}

	public int GetCenterY()
	{
		return resolutionY / 2;
	}

	//text with new lines; each character shows with the chance fade, spaces only with drawSpaces
	public void DrawText(string text, int x, int y, char col, float fade, char backCol = ' ', bool drawSpaces = false, bool front = true)
	{
		int cx = x;
		int cy = y;
		for (int i = 0; i < text.Length; i++) {
			char c = text[i];
			if (c == '\n') {
				cx = x;
				cy++;
				continue;
			}
			if ((c != ' ' || drawSpaces) && (fade >= 1f || UnityEngine.Random.value < fade)) {
				if (front)
					SetPixelFront(c, cx, cy, col);
				else
					SetPixelBack(c, cx, cy, col);
				if (backCol != ' ')
					SetPixelBack('█', cx, cy, backCol);
			}
			cx++;
		}
	}

	//recolours the cells under a string of colour characters laid out like DrawText's text
	public void FillSpaceWithColors(string colors, int x, int y, float fade, bool drawSpaces, bool front)
	{
		int cx = x;
		int cy = y;
		for (int i = 0; i < colors.Length; i++) {
			if (colors[i] == '\n') {
				cx = x;
				cy++;
				continue;
			}
			if (InBounds(cx, cy) && (fade >= 1f || UnityEngine.Random.value < fade)) {
				int index = cx + cy * resolutionX;
				if (front && (drawSpaces || display[index] != ' '))
					color[index] = colors[i];
				else if (!front && (drawSpaces || back[index] != ' '))
					backColor[index] = colors[i];
			}
			cx++;
		}
	}

	//draws the first rows of a text, as many as progress (0..1) of height
	public void DrawTextProgress(string text, int x, int y, char col, float progress, int height)
	{
		int rows = Mathf.CeilToInt(Mathf.Clamp01(progress) * height);
		string[] lines = text.Split('\n');
		for (int i = 0; i < lines.Length && i < rows; i++) {
			DrawText(lines[i], x, y + i, col, 1f, ' ', false, true);
		}
	}

	//style holds the first, middle and last character; fade draws that share of the line from
	//its middle outwards
	public void DrawLine(string style, int start, int end, int pos, bool horizontal, char col, float fade)
	{
		float middle = (start + end) / 2f;
		float half = (end - start) / 2f * Mathf.Clamp01(fade);
		for (int i = start; i <= end; i++) {
			if (Mathf.Abs(i - middle) > half)
				continue;
			char c = (i == start) ? style[0] : (i == end) ? style[2] : style[1];
			if (horizontal)
				SetPixelFront(c, i, pos, col);
			else
				SetPixelFront(c, pos, i, col);
		}
	}

	#endregion

	#region ASCII art

	//art comes from src/Resources/ASCII/<name>.txt; missing art is an empty picture
	public string GetASCIIartByName(string name)
	{
		TextAsset art = Resources.Load<TextAsset>("ASCII/" + name);
		if (art == null || art.bytes == null)
			return string.Empty;
		return art.text.Replace("\r", string.Empty);
	}

	public SHGUItext GetCenteredAsciiArt(string name, int centerX, int centerY)
	{
		string art = GetASCIIartByName(name);
		string[] lines = art.Split('\n');
		int width = 0;
		for (int i = 0; i < lines.Length; i++) {
			width = Mathf.Max(width, lines[i].Length);
		}
		return new SHGUItext(art, centerX - width / 2, centerY - lines.Length / 2, 'w', false);
	}

	//the art centred on the screen as one flat string, resolutionX characters a row (as AppAsciiMorph reads it)
	public string GetPaddedAndCenteredAsciiArtByName(string name)
	{
		string[] lines = GetASCIIartByName(name).Split('\n');
		int width = 0;
		for (int i = 0; i < lines.Length; i++) {
			width = Mathf.Max(width, lines[i].Length);
		}
		int left = Mathf.Max(0, (resolutionX - width) / 2);
		int top = Mathf.Max(0, (resolutionY - lines.Length) / 2);
		StringBuilder sb = new StringBuilder();
		for (int row = 0; row < resolutionY; row++) {
			string line = string.Empty;
			if (row >= top && row - top < lines.Length)
				line = new string(' ', left) + lines[row - top];
			if (line.Length > resolutionX)
				line = line.Substring(0, resolutionX);
			sb.Append(line.PadRight(resolutionX));
		}
		return sb.ToString();
	}

	//figlet fonts come from src/Resources/Figlet/<font>.flf; without the font the text is left as it is
	public string GetASCIIartFromFont(string text, FigletFontType font)
	{
		TextAsset fontFile = Resources.Load<TextAsset>("Figlet/" + font);
		if (fontFile == null || fontFile.bytes == null)
			return text;
		return RenderFiglet(fontFile.text.Replace("\r", string.Empty).Split('\n'), text);
	}

	//a figlet font: header "flf2a<hardblank> <height> ...", comment lines, then the characters
	//from ' ' to '~', each height rows that end in '@'
	static string RenderFiglet(string[] font, string text)
	{
		string[] header = font[0].Split(' ');
		char hardblank = header[0][header[0].Length - 1];
		int height = int.Parse(header[1]);
		int comments = int.Parse(header[5]);

		StringBuilder[] rows = new StringBuilder[height];
		for (int r = 0; r < height; r++) {
			rows[r] = new StringBuilder();
		}
		for (int i = 0; i < text.Length; i++) {
			int code = text[i] - ' ';
			if (code < 0 || code > '~' - ' ')
				continue;
			int first = 1 + comments + code * height;
			for (int r = 0; r < height && first + r < font.Length; r++) {
				rows[r].Append(font[first + r].TrimEnd('@').Replace(hardblank, ' '));
			}
		}
		return string.Join("\n", Array.ConvertAll(rows, row => row.ToString()));
	}

	public void DisplayFiglet(string text, float time, FigletFontType font, bool withOutline = false, SHGUIview parent = null)
	{
		string art = GetASCIIartFromFont(text, font);
		string[] lines = art.Split('\n');
		int width = 0;
		for (int i = 0; i < lines.Length; i++) {
			width = Mathf.Max(width, lines[i].Length);
		}
		int x = resolutionX / 2 - width / 2;
		int y = resolutionY / 2 - lines.Length / 2;

		SHGUItempview view = new SHGUItempview(time);
		view.dontDrawViewsBelow = false;
		view.interactable = false;
		if (withOutline) {
			view.AddSubView(new SHGUItext(art, x + 1, y, '0', false));
			view.AddSubView(new SHGUItext(art, x - 1, y, '0', false));
			view.AddSubView(new SHGUItext(art, x, y + 1, '0', false));
			view.AddSubView(new SHGUItext(art, x, y - 1, '0', false));
		}
		view.AddSubView(new SHGUItext(art, x, y, 'w', false));

		if (parent != null)
			parent.AddSubView(view);
		else
			AddViewOnTop(view);
	}

	//a scroll console that shows the art line by line under its title
	public void ShowArtFile(string title, string artname, bool centered)
	{
		APPscrollconsole console = new APPscrollconsole();
		console.AddTextToQueue(title, 0.1f, 'z', 0);
		console.AddEmptyLine(0.1f);
		string[] lines = GetASCIIartByName(artname).Split('\n');
		int x = centered ? resolutionX / 2 - lines[0].Length / 2 : 0;
		for (int i = 0; i < lines.Length; i++) {
			console.AddTextToQueue(lines[i], 0.05f, 'w', x);
		}
		AddViewOnTop(console);
	}

	public void ShowWiresSchem(string wirname)
	{
		ShowArtFile(wirname, wirname, true);
	}

	#endregion

	#region Launchers

	//the app class named, made with its constructor without arguments
	public SHGUIview LaunchAppByName(string name)
	{
		Type type = Type.GetType(name);
		if (type == null) {
			Debug.LogError("SHGUI: no app called " + name);
			return null;
		}
		SHGUIview app = Activator.CreateInstance(type) as SHGUIview;
		if (app != null)
			AddViewOnTop(app);
		return app;
	}

	//fadeInSpeed sets how fast the launcher covers the screen (float.MaxValue: at once)
	public APPlaunchlevel LaunchLevelViaApp(LevelInfo level, float fadeInSpeed = 1f)
	{
		APPlaunchlevel app = new APPlaunchlevel(level);
		app.overrideFadeInSpeed = fadeInSpeed;
		AddViewOnTop(app);
		return app;
	}

	public APPlaunchlevel LaunchLevelViaApp(string sceneName)
	{
		return LaunchLevelViaApp(LevelSetup.GetLevelInfoBySceneFileName(sceneName, -1));
	}

	//the level loads behind the tunnels going in (or going out, to the menu): the INTERtunnels apps
	public APPlaunchlevel LaunchLevelAppTunnels(LevelInfo level, bool goingIn, bool longVersion)
	{
		string interApp = (goingIn ? "INTERtunnelsIn" : "INTERtunnelsOut") + (longVersion ? "Long" : string.Empty);
		APPlaunchlevel app = new APPlaunchlevel(level, interApp);
		AddViewOnTop(app);
		return app;
	}

	public APPlaunchlevel LaunchLevelAppTunnels(string sceneName, bool goingIn, float fadeInSpeed = 1f)
	{
		APPlaunchlevel app = LaunchLevelAppTunnels(LevelSetup.GetLevelInfoBySceneFileName(sceneName, -1), goingIn, false);
		app.overrideFadeInSpeed = fadeInSpeed;
		return app;
	}

	public void LaunchUserLevel(string bundleURL, string sceneName)
	{
		AddViewOnTop(new APPuserlevel(bundleURL, sceneName));
	}

	public void LaunchLuaAppByScriptName(string scriptName)
	{
		LuaManager lua = new GameObject("lua: " + scriptName).AddComponent<LuaManager>();
		lua.LuaFileToLoad = scriptName;
	}

	public void ShowVideo(string vidname)
	{
		AddViewOnTop(new APPvideo(vidname));
	}

	#endregion

	#region Background and sound

	public void TurnBackgroundOn(bool instant = false)
	{
		Background.enabled = true;
	}

	public void TurnBackgroundOff(bool instant = false)
	{
		Background.enabled = false;
	}

	public void PlaySound(SHGUIsound sound)
	{
		string clip = "piOSLaunch";
		switch (sound) {
		case SHGUIsound.ping: clip = "Sounds/Source/R_Terminal_ping"; break;
		case SHGUIsound.redtick: clip = "Sounds/Source/R_Terminal_redtick"; break;
		case SHGUIsound.incomingmessage: clip = "Sounds/Source/R_Terminal_IncomingMessage"; break;
		case SHGUIsound.noescape: clip = "Sounds/Source/R_Terminal_Error"; break;
		}
		AudioManager.Instance.PlayTerminalClip(AudioManager.AudioClips[clip], 0.2f, AudioManager.Instance.mixerInterfaceSFX);
	}

	//fades the terminal's noise loop
	public void FadeNoiseLoop(float fadeTime, float volume, bool fadeOut, bool destroy)
	{
		AudioManager.Instance.FindObjectAndFade("terminal_loop", fadeTime, volume, fadeOut, destroy);
	}

	#endregion

	public SHGUIchatpositioner GetCenteredChatWindow(string text, int x, int y, bool interactive, int width)
	{
		SHGUIguruchatwindow chat = new SHGUIguruchatwindow();
		chat.SetWidth(width);
		chat.SetContent(text);
		if (interactive)
			chat.SetInteractive();
		SHGUIchatpositioner positioner = new SHGUIchatpositioner(SHGUIchatposition.Center);
		positioner.x = x;
		positioner.y = y;
		positioner.AddChat(chat);
		return positioner;
	}
}
