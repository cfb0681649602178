/*
 * Builds a terminal-style, two-column file-commander menu from an XML tree and pushes it onto the
 * SHGUI view stack or queue. ForceStart runs only once per component: it loads the FolderStructure
 * and GameData XML through CreateDirectoryStructure, which builds the root view with
 * CreateViewFromNode. A folder button calls CreateViewFromNode again for its own element when
 * activated, so each opened folder becomes a new view built at that moment. Item elements are
 * dispatched on their type attribute to helpers that fill story, endless, challenge and mod lists
 * from LevelSetup and GameData, then lock, scramble or annotate buttons according to SaveManager
 * progress. The two XML documents, the queue flag, the last built view and the flavour text lists
 * loaded in Start are shared by all of these steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Assets.Scripts.Utilities;
using Assets.Scripts.Utilities.Replays;
using UnityEngine;
using Utilities.CameraEffects;

/// <summary>
/// Unity component holding the menu state. Start must run before any level list is built, because
/// the flavour arrays it fills are indexed when buttons are locked or annotated.
/// </summary>
public class piOsMenu : MonoBehaviour
{
	/// <summary>
	/// Loads the localized flavour lists, confines the cursor to the window and plays the
	/// BlackMenuIn camera effect.
	/// </summary>
	private void Start()
	{
		AnalProbe.PushEnvironmentSurvey();
		KillstagramIdManager.Instance.GetCachedKillstagramId();
		CameraEffectsManager.Instance["BlackMenuIn"].Play();
		Cursor.lockState = CursorLockMode.Confined;
		// naggingFlavours, endlessPropositions and lockedFlavours become arrays indexed with
		// Random.Range by the list builders. If a list were built before Start ran, those lookups
		// would read a null array.
		this.naggingFlavours = LocalizationAccessHelperExtensions.ListT("piOsMenu.naggingFlavours.01.WHAT_ARE_YOU_WAITING_FOR___CAN").ToArray();
		this.endlessPropositions = LocalizationAccessHelperExtensions.ListT("piOsMenu.endlessPropositions.02.TRY_THIS_ONE__TRY_NOW__PLAY_NOW").ToArray();
		this.lockedFlavours = LocalizationAccessHelperExtensions.ListT("piOsMenu.lockedFlavours.03.THIS_WOULD_BE_AWESOME_FOR_YOU").ToArray();
		// Kept as a list, unlike the other three. GetRandomEndlessCallToAction draws from it, and
		// its result is passed through T a second time where it is shown.
		this.callToActionEndlessTexts = LocalizationAccessHelperExtensions.ListT("piOsMenu.callToActionEndlessTexts.04.HOW_MANY_CAN_YOU_KILL__YOU_HAVEN");
	}

	/// <summary>
	/// One-shot entry point. A second call returns null without building anything. The tag lists
	/// and download speed go only to the root view. The return value is createdView, which is the
	/// root view, or the settings view when Settings.GoToSettings was set, because that view is
	/// built last.
	/// </summary>
	public SHGUIcommanderview ForceStart(bool addToQueue = false, List<int> allowedTags = null, List<int> downloadedTags = null, float downloadSpeed = 1f)
	{
		if (this.started)
		{
			return null;
		}
		// Must be set before the root view is built. CreateViewFromNode reads the flag to choose
		// between queueing and pushing, then clears it, so only the first view built after this
		// call is affected.
		this.AddToQueueMode = addToQueue;
		this.started = true;
		this.CreateDirectoryStructure(allowedTags, downloadedTags, downloadSpeed);
		// In the editor the save is reloaded before any saved value is read below.
		if (Application.isEditor)
		{
			SaveManager.Instance.Load();
		}
		// menuStartInterpolator is a one-shot request. If it names a camera effect, that effect
		// plays together with the MenuSlowIn clip, and the key is cleared right after so the next
		// menu start does not repeat it.
		string text = SaveManager.Instance.GetValue("menuStartInterpolator", null) as string;
		if (!string.IsNullOrEmpty(text))
		{
			CameraEffectsManager.Instance[text].Play();
			AudioManager.Instance.PlayClip(AudioManager.AudioClips["MenuSlowIn"], null, 0.1f, AudioManager.Instance.mixerInterfaceSFX, 128, true, false, false);
		}
		SaveManager.Instance.SetValue("menuStartInterpolator", null);
		Cursor.lockState = CursorLockMode.Confined;
		// Any challenge still active from gameplay is cleared, so the root menu always starts
		// outside challenge mode.
		if (GameplayModifiers.CurrentChallenge != null)
		{
			GameplayModifiers.ResetChallenge();
		}
		// settingsNode was recorded while the root was built, and only if a root folder label
		// contained "SETTINGS". If no such folder exists, settingsNode is null and this call
		// builds the root view a second time. AddToQueueMode is already false at this point, so
		// this view is pushed on top.
		if (Settings.GoToSettings)
		{
			this.CreateViewFromNode(this.settingsNode, null, null, 1f, false);
		}
		Settings.GoToSettings = false;
		return this.createdView;
	}

	/// <summary>
	/// FolderStructure describes the menu tree and is kept in DATA. GameData holds the Mods,
	/// Challenges and TimePuns sections used by the list builders. Both must be parsed before the
	/// root view is built, because the builders read them.
	/// </summary>
	private void CreateDirectoryStructure(List<int> allowedTags, List<int> downloadedTags, float downloadSpeed = 1f)
	{
		string text = Resources.Load("FolderStructure").ToString();
		this.DATA = XDocument.Parse(text);
		TextAsset textAsset = Resources.Load<TextAsset>("GameData");
		this.GameData = XDocument.Parse(textAsset.text);
		this.CreateViewFromNode(null, allowedTags, downloadedTags, downloadSpeed, false);
	}

	/// <summary>
	/// Untagged nodes are always shown. A tagged node is shown only if its integer tag is in
	/// allowedTags. For example, tag="5" with allowedTags {0,1,5} is shown, and tag="9" is hidden.
	/// int.Parse throws if the attribute is not a number. CreateViewFromNode always fills
	/// allowedTags before it calls this method.
	/// </summary>
	private bool ShouldBeShown(XElement node, List<int> allowedTags)
	{
		XAttribute xattribute = node.Attribute("tag");
		if (xattribute == null)
		{
			return true;
		}
		int folderTag = int.Parse(xattribute.Value);
		for (int i = 0; i < allowedTags.Count; i++)
		{
			if (folderTag == allowedTags[i])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the opposite default from ShouldBeShown: an untagged node is never marked for the
	/// download animation, and a tagged node is marked only when its tag is in downloadedTags.
	/// </summary>
	private bool ShouldBeDownloaded(XElement node, List<int> downloadedTags)
	{
		XAttribute xattribute = node.Attribute("tag");
		if (xattribute == null)
		{
			return false;
		}
		int folderTag = int.Parse(xattribute.Value);
		for (int i = 0; i < downloadedTags.Count; i++)
		{
			if (folderTag == downloadedTags[i])
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Builds one commander view from the direct children of element e, or from DATA.Root when e is
	/// null. Non-"item" children become folder buttons, and "item" children are dispatched on their
	/// type attribute. Folder buttons call this method again with only the node, so sub-views
	/// recompute allowedTags from the save and use no downloaded tags and the default speed.
	/// isChallenge is true only when a challenge's level view is built, and it is passed on to the
	/// storylevels list.
	/// </summary>
	private void CreateViewFromNode(XElement e = null, List<int> allowedTags = null, List<int> downloadedTags = null, float downloadSpeed = 1f, bool isChallenge = false)
	{
		bool isRoot = false;
		if (e == null)
		{
			isRoot = true;
			e = this.DATA.Root;
		}
		// Once the story is finished, the caller's tag list is ignored and replaced by the saved
		// tags plus 0 and 1. Before that, a caller's list is used unchanged. Without one, the list
		// becomes 0, 1 and the saved tags. For example, with saved tags {7} the list is {0,1,7}.
		if ((bool)SaveManager.Instance.GetValue("storyFinished", false))
		{
			allowedTags = SaveManager.Instance.GetTags();
			allowedTags.Add(0);
			allowedTags.Add(1);
		}
		else if (allowedTags == null)
		{
			allowedTags = new List<int>();
			allowedTags.Add(0);
			allowedTags.Add(1);
			List<int> tags = SaveManager.Instance.GetTags();
			if (tags != null)
			{
				for (int i = 0; i < tags.Count; i++)
				{
					allowedTags.Add(tags[i]);
				}
			}
		}
		// An empty list means no tagged node is marked as downloading.
		if (downloadedTags == null)
		{
			downloadedTags = new List<int>();
		}
		SHGUIcommanderview shguicommanderview = new SHGUIcommanderview();
		// Overwritten on every call, so ForceStart returns whichever view was built last during
		// its own run.
		this.createdView = shguicommanderview;
		shguicommanderview.isRoot = isRoot;
		// Reused for the up-folder button and for every button created in the loop. The
		// placeholder and download checks after the type dispatch read whatever it holds at that
		// point.
		SHGUIcommanderbutton shguicommanderbutton = null;
		string description = string.Empty;
		string directoryWord = LocalizationAccessHelperExtensions.T("piOsMenu.directory.01.DIRECTORY");
		string goUpWord = LocalizationAccessHelperExtensions.T("piOsMenu.goUp.02.GO_UP");
		// Each non-root view starts with a "/.." entry, so its button list is never empty. The
		// path is the path of the current interactable commander view plus this element's
		// upper-cased name and a backslash. For example, parent "C:\" and element "games" give
		// "C:\GAMES\".
		if (!isRoot)
		{
			shguicommanderbutton = new SHGUIcommanderbutton("/..         │" + LocalizationAccessHelperExtensions.T("MENU_UPFOL8CHARS"), 'w', delegate(SHGUIcommanderbutton x)
			{
				SHGUI.current.PopView();
				// Leaving a view also clears the active challenge. Backing out of a challenge's
				// level list therefore leaves no challenge set.
				GameplayModifiers.ResetChallenge();
			}).SetListLink(shguicommanderview).SetData(directoryWord + " " + goUpWord);
			shguicommanderview.AddButtonView(shguicommanderbutton);
			SHGUIcommanderview shguicommanderview2 = SHGUI.current.GetInteractableView() as SHGUIcommanderview;
			if (shguicommanderview2 != null)
			{
				shguicommanderview.path = shguicommanderview2.path + e.Name.ToString().ToUpper() + "\\";
			}
		}
		else
		{
			shguicommanderview.path = "C:\\";
		}
		// Only direct children are turned into buttons. Deeper levels are built when their folder
		// is opened.
		using (IEnumerator<XElement> enumerator = e.Elements().GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				XElement node = enumerator.Current;
				string label = string.Empty;
				if (this.ShouldBeShown(node, allowedTags))
				{
					// Folder label: the upper-cased element name padded with spaces to 12
					// characters, a "│" column separator, then the localized folder suffix. For
					// example, "games" becomes "GAMES" plus 7 spaces and the separator. Names
					// longer than 12 characters are not cut here.
					if (node.Name.ToString() != "item")
					{
						label = node.Name.ToString().ToUpper();
						while (label.Length < 12)
						{
							label += " ";
						}
						label += "│";
						label += LocalizationAccessHelperExtensions.T("MENU_FOLDER8CHARS");
						description = directoryWord + label;
						// The match is made against the whole label, including the padding and the
						// suffix, and only while Settings.GoToSettings is set.
						if (global::Settings.GoToSettings && label.Contains("settings".ToUpper()))
						{
							this.settingsNode = node;
						}
						string shownDescription = description;
						// For German, the first space character of the description is removed
						// before it is shown.
						if (Settings.Instance.CurrentLanguage == LocalizationLanguageSelector.AvailableLanguage.DEU)
						{
							shownDescription = description.Remove(description.IndexOf(' '), 1);
						}
						// node is declared inside the loop, so each folder delegate captures its
						// own element rather than the last one.
						shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
						{
							this.CreateViewFromNode(node, null, null, 1f, false);
						}).SetListLink(shguicommanderview).SetData(shownDescription);
						// The ENDLESS folder gets the "new" marker while
						// LevelSetup.newEndlessUnlocked is set. The button is kept so that opening
						// the endless level list can remove its blinking.
						if (node.Name.ToString().ToUpper() == "ENDLESS" && LevelSetup.newEndlessUnlocked)
						{
							shguicommanderbutton.AddDescriptionLikeUpdatedOrNew();
							this.EndlessUpdateButton = shguicommanderbutton;
						}
						if (this.ShouldBeDownloaded(node, downloadedTags))
						{
							this.MarkButtonAsDownloadable(shguicommanderbutton, downloadSpeed);
						}
						shguicommanderview.AddButtonView(shguicommanderbutton);
					}
					else
					{
						// Every item needs "type" and "name" attributes. Reading Value from a
						// missing attribute throws. The label is the localized name padded with
						// spaces to 12 characters, and each branch below adds its own suffix.
						string value = node.Attribute("type").Value;
						label = LocalizationAccessHelperExtensions.T(node.Attribute("name").Value).ToString();
						while (label.Length < 12)
						{
							label += " ";
						}
						// Readme items only display text. The localized element body is scrambled
						// into the right panel and the button has no activation action.
						if (value == "readme")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							description = StringScrambler.GetScrambledSimply(LocalizationAccessHelperExtensions.T(node.Value));
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', null).SetListLink(shguicommanderview).SetData(description);
							// The optional align attribute accepts "left", "center" or "right".
							// Any other value leaves the button's default alignment.
							if (node.Attribute("align") != null)
							{
								if (node.Attribute("align").Value == "left")
								{
									shguicommanderbutton.ContentAlign = SHAlign.Left;
								}
								else if (node.Attribute("align").Value == "center")
								{
									shguicommanderbutton.ContentAlign = SHAlign.Center;
								}
								if (node.Attribute("align").Value == "right")
								{
									shguicommanderbutton.ContentAlign = SHAlign.Right;
								}
							}
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						else if (value == "separator")
						{
							// Separator rows take an optional localized name, which is padded with
							// dashes to 12 characters. For example, "TOOLS" becomes
							// "TOOLS-------│--------". The row is locked so it cannot be
							// activated.
							XAttribute xattribute = node.Attribute("name");
							string text6 = string.Empty;
							if (xattribute != null)
							{
								text6 = LocalizationAccessHelperExtensions.T(xattribute.Value);
							}
							StringBuilder stringBuilder = new StringBuilder();
							stringBuilder.Append(text6);
							while (stringBuilder.Length < 12)
							{
								stringBuilder.Append('-');
							}
							stringBuilder.Append("│--------");
							description = string.Empty;
							shguicommanderbutton = new SHGUIcommanderbutton(stringBuilder.ToString(), 'w', delegate(SHGUIcommanderbutton x)
							{
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderbutton.SetLocked(true);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						else if (value == "level")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							string text7 = LocalizationAccessHelperExtensions.T("piOsMenu.level.03.LEVEL");
							// The description ends with a random number from 0 to 2999, so it
							// differs each time the view is built. This item type has no
							// activation action.
							description = text7 + " " + label + " " + UnityEngine.Random.Range(0, 3000).ToString();
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', null).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						else if (value == "userlevel")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							string text8 = LocalizationAccessHelperExtensions.T("piOsMenu.userlevel.04.USERLEVEL");
							description = text8 + " " + label + " " + UnityEngine.Random.Range(0, 3000).ToString();
							// Launches the level in the given asset bundle and scene. The right
							// panel shows the bundle name rather than the description built above.
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								SHGUI.current.LaunchUserLevel(node.Attribute("bundle").Value, node.Attribute("scene").Value);
							}).SetListLink(shguicommanderview).SetData("launches user level: " + node.Attribute("bundle").Value);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						else if (value == "mod")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							// The localized body is wrapped between two long fillers on each side,
							// and the whole text is scrambled.
							description = StringScrambler.GetScrambledSimply(StringScrambler.longfiller + StringScrambler.longfiller + "\n\n" + LocalizationAccessHelperExtensions.T(node.Value) + StringScrambler.longfiller + StringScrambler.longfiller);
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', null).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						else if (value == "app")
						{
							string text9 = LocalizationAccessHelperExtensions.T("piOsMenu.app.05.APP");
							string appname = node.Attribute("appclass").Value;
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							description = text9 + " " + label + " " + UnityEngine.Random.Range(0, 3000).ToString();
							// Activation first stores a save flag named after the app class plus
							// "unlocked", then launches the app. For example, appclass "APPfoo"
							// writes the key "APPfoounlocked".
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								SaveManager.Instance.SetValue(appname + "unlocked", true);
								SHGUI.current.LaunchAppByName(node.Attribute("appclass").Value);
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderbutton.SetLocked(false);
							shguicommanderview.AddButtonView(shguicommanderbutton);
							// The APPquit app class marks its button as the quit button.
							if (node.Attribute("appclass").Value == "APPquit")
							{
								shguicommanderbutton.IsQuitButton = true;
							}
						}
						else if (value == "lua")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							string text10 = LocalizationAccessHelperExtensions.T("piOsMenu.app.05.APP");
							description = text10 + " " + label + " " + UnityEngine.Random.Range(0, 3000).ToString();
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								SHGUI.current.LaunchLuaAppByScriptName(node.Attribute("luafile").Value);
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						else if (value == "exploit" && !this.dontShowExploit)
						{
							this.exploitExists = true;
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							string text11 = LocalizationAccessHelperExtensions.T("piOsMenu.app.05.APP");
							description = text11 + " " + label + " " + UnityEngine.Random.Range(0, 3000).ToString();
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								// Commander views are removed from the queue before the morph and
								// again when it finishes. After it finishes, everything is killed
								// and the next queued view is popped, so the menu does not return.
								SHGUI.current.viewQueue.RemoveAll((SHGUIview v) => v is SHGUIcommanderview);
								APPmorph appmorph = new APPmorph();
								appmorph.PunchIn(1f);
								appmorph.OnMorphFinished = delegate()
								{
									SHGUI.current.viewQueue.RemoveAll((SHGUIview v) => v is SHGUIcommanderview);
									SHGUI.current.KillAll();
									SHGUI.current.views.RemoveAll((SHGUIview v) => v is SHGUIcommanderview);
									SHGUI.current.PopViewFromQueue();
								};
								SHGUI.current.AddViewOnTop(appmorph);
								SHGUI.current.views.RemoveAll((SHGUIview v) => v is SHGUIcommanderview);
							}).SetListLink(shguicommanderview).SetData(description).SetRightPanelView(this.CreateExploitUpdatingView());
							// The text is rebuilt from the button's prefix plus the item suffix
							// after the right panel has been attached.
							shguicommanderbutton.ButtonText = shguicommanderbutton.prefix + "│" + LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							shguicommanderbutton.RefreshText();
							shguicommanderbutton.AddDescriptionLikeUpdatedOrNew();
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						else if (value == "reboot")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							string text12 = LocalizationAccessHelperExtensions.T("piOsMenu.app.05.APP");
							description = text12 + " " + label + " " + UnityEngine.Random.Range(0, 3000).ToString();
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								// Resets story progress and then launches the FirstLaunch level.
								SaveManager.Instance.ResetStory();
								SHGUI.current.LaunchLevelViaApp("FirstLaunch");
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						else if (value == "endless")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							string text13 = LocalizationAccessHelperExtensions.T("piOsMenu.app.05.APP");
							description = text13 + " " + label + " " + UnityEngine.Random.Range(0, 3000).ToString();
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								// Also resets story progress before launching a fixed endless
								// tunnel level.
								SaveManager.Instance.ResetStory();
								SHGUI.current.LaunchLevelAppTunnels("LevelTest#59 LabEndless2", true, 1f);
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						else if (value == "last")
						{
							// Shown unless dontShowPlayLast and exploitExists are both true.
							if (!this.dontShowPlayLast || !this.exploitExists)
							{
								string text14 = (string)SaveManager.Instance.GetValue("highestfinishedLevel", null);
								if (text14 != null)
								{
									LevelInfo levelInfoByUniqueSHName = LevelSetup.GetLevelInfoByUniqueSHName(text14);
									LevelInfo levelInfoByUniqueSHName2 = LevelSetup.GetLevelInfoByUniqueSHName(LocalizationAccessHelperExtensions.T("GameData.Story.Level.name.HACKERG_LVL"));
									// The item is skipped when the highest finished level's ID is
									// at or past the ID of the level named by the localized
									// HACKERG_LVL key, no exploit item has been built, and the
									// saved tags contain 1337. Because continue is used, the
									// download marking below is skipped as well.
									if (levelInfoByUniqueSHName.ID >= levelInfoByUniqueSHName2.ID && !this.exploitExists && SaveManager.Instance.GetTags().Contains(1337))
									{
										continue;
									}
								}
								// The button is built for LevelSetup.GetNewLevelInfo() under a
								// fixed custom name. Its default activation is then replaced by
								// one that plays a terminal clip and launches that level.
								this.PrepareLevelCommanderButtonForLevel(ref shguicommanderbutton, LevelSetup.GetNewLevelInfo(), shguicommanderview, "superhot.exe", false);
								shguicommanderbutton.ButtonText = shguicommanderbutton.prefix + "│" + LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
								shguicommanderbutton.RefreshText();
								shguicommanderbutton.AddDescriptionLikeUpdatedOrNew();
								shguicommanderbutton.SetOnActivate(delegate(SHGUIcommanderbutton x)
								{
									AudioManager.Instance.PlayTerminalClip(AudioManager.AudioClips["SUPERGOT.EXE"], 0.2f, null, 128, true, false, 1f);
									SHGUI.current.LaunchLevelAppTunnels(LevelSetup.GetNewLevelInfo(), true, false);
								});
								// Outside queue mode the button text reverts to the padded label
								// alone, without the separator and suffix.
								if (!this.AddToQueueMode)
								{
									shguicommanderbutton.ButtonText = label;
								}
								shguicommanderbutton.RefreshText();
								shguicommanderview.AddButtonView(shguicommanderbutton);
							}
						}
						// This chain starts a new if rather than continuing the else-if chain
						// above, so it is tested even when an earlier branch matched. The type
						// values are distinct strings, so at most one branch acts.
						if (value == "vid")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							string text15 = LocalizationAccessHelperExtensions.T("piOsMenu.vid.06.VID");
							description = text15 + " " + label + " " + UnityEngine.Random.Range(0, 3000).ToString();
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								// The video name comes from the vidname attribute, which must be
								// present when the button is activated.
								SHGUI.current.ShowVideo(node.Attribute("vidname").Value);
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						else if (value == "wir")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							string text16 = LocalizationAccessHelperExtensions.T("piOsMenu.wir.07.WIR");
							description = text16 + " " + label + " " + UnityEngine.Random.Range(0, 3000).ToString();
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								SHGUI.current.ShowWiresSchem(node.Attribute("wirname").Value);
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						else if (value == "art")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							string text17 = LocalizationAccessHelperExtensions.T("piOsMenu.app.05.APP");
							description = text17 + " " + label + " " + UnityEngine.Random.Range(0, 3000).ToString();
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								// "art" and "artcent" differ only in the final flag passed to
								// ShowArtFile.
								SHGUI.current.ShowArtFile(LocalizationAccessHelperExtensions.T(node.Attribute("name").Value), node.Attribute("artname").Value, false);
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						else if (value == "artcent")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							string text18 = LocalizationAccessHelperExtensions.T("piOsMenu.app.05.APP");
							description = text18 + " " + label + " " + UnityEngine.Random.Range(0, 3000).ToString();
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								SHGUI.current.ShowArtFile(LocalizationAccessHelperExtensions.T(node.Attribute("name").Value), node.Attribute("artname").Value, true);
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						else if (value == "storylevels")
						{
							// Story levels are appended to this same view. Levels past the saved
							// progress are locked unless the story is finished and no challenge is
							// active, so in challenge mode locking follows the challenge's own
							// progress.
							this.AppendLevelData(shguicommanderview, LevelSetup.Levels, isChallenge);
							if (!(bool)SaveManager.Instance.GetValue("storyFinished", false) || GameplayModifiers.CurrentChallenge != null)
							{
								this.LockUnfinishedLevels();
							}
						}
						else if (value == "endlesslevels")
						{
							// Opening the endless list clears the "new endless" flag and stops the
							// blinking on the ENDLESS folder, if that button was built by this
							// component.
							LevelSetup.newEndlessUnlocked = false;
							if (this.EndlessUpdateButton != null)
							{
								this.EndlessUpdateButton.RemoveBlinkingNewView();
							}
							this.AppendLevelData(shguicommanderview, LevelSetup.EndlessLevels, false);
							// The availability pass runs after the buttons have been added. It
							// reads them back from SHGUI.current.GetInteractableView(), not from
							// this view directly.
							this.CheckEndlessAvaliability(shguicommanderview, LevelSetup.EndlessLevels);
						}
						else if (value == "modslist")
						{
							// First throws if GameData has no Mods element.
							this.AppendGameDataListFromNode(shguicommanderview, this.GameData.Descendants("Mods").First<XElement>());
						}
						else if (value == "challengelist")
						{
							// First throws if GameData has no Challenges element.
							this.PrepareChallengesList(shguicommanderview, this.GameData.Descendants("Challenges").First<XElement>());
						}
						else if (value == "replaylist")
						{
							this.AppendReplayList(shguicommanderview);
						}
						// Deactivate item. Activation finds every button in the current
						// interactable view that has an AssignedModifier, writes false to the save
						// under the modifier's field name, turns the button off and then saves
						// once.
						if (value == "deactivate")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							description = StringScrambler.GetScrambledSimply(LocalizationAccessHelperExtensions.T(node.Value));
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', null).SetListLink(shguicommanderview).SetData(description).SetOnActivate(delegate(SHGUIcommanderbutton x)
							{
								foreach (SHGUIcommanderbutton shguicommanderbutton2 in from c in SHGUI.current.GetInteractableView().children
								where c is SHGUIcommanderbutton && (c as SHGUIcommanderbutton).AssignedModifier != null
								select c as SHGUIcommanderbutton)
								{
									SaveManager.Instance.SaveData[shguicommanderbutton2.AssignedModifier.Name] = false;
									shguicommanderbutton2.SetActive(false);
								}
								SaveManager.Instance.Save();
								shguicommanderbutton.data = LocalizationAccessHelperExtensions.T(node.Value);
								shguicommanderbutton.highlighted = true;
							}).SetOnHighlight(delegate
							{
								// On highlight, the first 12 characters of each active modifier
								// button's text are appended to the data text, one per line.
								// Modifier labels are padded to 12 characters and carry a suffix,
								// so Substring(0, 12) has enough characters.
								using (IEnumerator<SHGUIcommanderbutton> enumerator2 = (from c in SHGUI.current.GetInteractableView().children
								where c is SHGUIcommanderbutton && (c as SHGUIcommanderbutton).AssignedModifier != null && (c as SHGUIcommanderbutton).Active
								select c as SHGUIcommanderbutton).GetEnumerator())
								{
									while (enumerator2.MoveNext())
									{
										SHGUIcommanderbutton shguicommanderbutton2 = enumerator2.Current;
										SHGUIcommanderbutton shguicommanderbutton3 = shguicommanderbutton;
										shguicommanderbutton3.data += shguicommanderbutton2.ButtonText.Substring(0, 12) + "\n";
									}
								}
							}).SetOnDeHighlight(delegate
							{
								// On dehighlight, the data is reset to the localized text, so the
								// list is rebuilt from scratch on each highlight.
								shguicommanderbutton.data = LocalizationAccessHelperExtensions.T(node.Value);
							});
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						if (value == "web")
						{
							// Web items use the localized link word directly as their suffix,
							// without the "│" separator used by other items.
							string text19 = LocalizationAccessHelperExtensions.T("piOsMenu.link.08.LINK");
							label += text19;
							description = StringScrambler.GetScrambledSimply(LocalizationAccessHelperExtensions.T(node.Value));
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', null).SetListLink(shguicommanderview).SetData(description);
							shguicommanderbutton.Url = node.Attribute("url").Value;
							// A "[USER_ID]" placeholder in the url attribute is replaced with the
							// cached Killstagram id. Any other url is stored unchanged.
							if (shguicommanderbutton != null && shguicommanderbutton.Url.Contains("[USER_ID]"))
							{
								shguicommanderbutton.Url = shguicommanderbutton.Url.Replace("[USER_ID]", KillstagramIdManager.Instance.GetCachedKillstagramId());
							}
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						if (value == "softReset")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							description = StringScrambler.GetScrambledSimply(LocalizationAccessHelperExtensions.T(node.Value));
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								SHGUI.current.LaunchAppByName("APPSoftReset");
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						if (value == "hideUI")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							// The initial text reflects the current flag. Activation flips
							// MainDebug.hideUI and rewrites the right panel. For example, a false
							// flag shows OFF, and one activation sets it true and shows ON.
							description = StringScrambler.GetScrambledSimply("Hide UI:" + ((!MainDebug.hideUI) ? " OFF" : " ON"));
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								MainDebug.hideUI = !MainDebug.hideUI;
								x.SetData("Hide UI: " + ((!MainDebug.hideUI) ? "OFF" : "ON"));
								x.RefreshRightPanel();
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						// Controls, Graphics, Physic and Audio use the folder suffix even though
						// each one launches a settings app.
						if (value == "Controls")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_FOLDER8CHARS");
							description = StringScrambler.GetScrambledSimply(LocalizationAccessHelperExtensions.T(node.Value));
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								SHGUI.current.LaunchAppByName("APPControlsSettings");
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						if (value == "Graphics")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_FOLDER8CHARS");
							description = StringScrambler.GetScrambledSimply(LocalizationAccessHelperExtensions.T(node.Value));
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								SHGUI.current.LaunchAppByName("APPGraphicsSettings");
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						if (value == "Physic")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_FOLDER8CHARS");
							description = StringScrambler.GetScrambledSimply(LocalizationAccessHelperExtensions.T(node.Value));
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								SHGUI.current.LaunchAppByName("APPPhysicSettings");
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						if (value == "Audio")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_FOLDER8CHARS");
							description = StringScrambler.GetScrambledSimply(LocalizationAccessHelperExtensions.T(node.Value));
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								SHGUI.current.LaunchAppByName("AppAudioSettings");
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						if (value == "defaultGodmode")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							// Works like hideUI but toggles MainDebug.defaultGodmode.
							description = StringScrambler.GetScrambledSimply("GodMode:" + ((!MainDebug.defaultGodmode) ? " OFF" : " ON"));
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								MainDebug.defaultGodmode = !MainDebug.defaultGodmode;
								x.SetData("GodMode : " + ((!MainDebug.defaultGodmode) ? "OFF" : "ON"));
								x.RefreshRightPanel();
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						if (value == "settingReset")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							description = StringScrambler.GetScrambledSimply(LocalizationAccessHelperExtensions.T(node.Value));
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								SHGUI.current.LaunchAppByName("APPResetStory");
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						if (value == "settingUnlock")
						{
							label += "│";
							label += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
							description = StringScrambler.GetScrambledSimply(LocalizationAccessHelperExtensions.T(node.Value));
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', delegate(SHGUIcommanderbutton x)
							{
								SHGUI.current.LaunchAppByName("APPUnlockEverything");
							}).SetListLink(shguicommanderview).SetData(description);
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						if (value == "attracktMode")
						{
							// Uses the "│>------<" suffix that marks a toggle row, the same suffix
							// mod buttons use.
							label += "│>------<";
							description = StringScrambler.GetScrambledSimply(LocalizationAccessHelperExtensions.T(node.Value));
							shguicommanderbutton = new SHGUIcommanderbutton(label, 'w', null).SetListLink(shguicommanderview).SetData(description);
							// Copied into a variable declared inside the loop, so the toggle
							// delegate keeps this button even after shguicommanderbutton is
							// reassigned by later items.
							SHGUIcommanderbutton lastSHGUIButton = shguicommanderbutton;
							shguicommanderbutton.SetOnActivate(delegate(SHGUIcommanderbutton x)
							{
								// Flips attractBlackBg in SaveData and makes the button's active
								// state match the new value. The initial state is read from the
								// save further down.
								SaveManager.Instance.SaveData["attractBlackBg"] = !(bool)SaveManager.Instance.GetValue("attractBlackBg", false);
								lastSHGUIButton.SetActive((bool)SaveManager.Instance.GetValue("attractBlackBg", false));
							});
							shguicommanderbutton.SetActive((bool)SaveManager.Instance.GetValue("attractBlackBg", false));
							shguicommanderview.AddButtonView(shguicommanderbutton);
						}
						// A "[RANDOM_TIME_PUN]" placeholder in the right-panel text is replaced
						// with a random pun, which is chosen again each time the view is built.
						if (shguicommanderbutton != null && shguicommanderbutton.data.Contains("[RANDOM_TIME_PUN]"))
						{
							shguicommanderbutton.data = shguicommanderbutton.data.Replace("[RANDOM_TIME_PUN]", this.GetRandomTimepun());
						}
						// Separator rows get a fixed 3.5 and 0.0001 download timing. Other rows
						// get the random, speed-scaled timing from MarkButtonAsDownloadable.
						if (shguicommanderbutton != null && this.ShouldBeDownloaded(node, downloadedTags))
						{
							if (value != "separator")
							{
								this.MarkButtonAsDownloadable(shguicommanderbutton, downloadSpeed);
							}
							else
							{
								shguicommanderbutton.MarkAsDownloadable(3.5f, 0.0001f);
							}
						}
					}
				}
			}
		}
		// Runs the highlight handler of the initially selected button, so its dynamic text, such
		// as the active-mod list, shows at once. Non-root views always have at least the "/.."
		// button to index.
		if (shguicommanderview.buttons[shguicommanderview.currentButton].OnHighlight != null && !this.AddToQueueMode)
		{
			shguicommanderview.buttons[shguicommanderview.currentButton].OnHighlight();
		}
		// Outside queue mode the view is pushed on top at once. In queue mode it is queued and the
		// flag is cleared, so views built later, including sub-folders, are pushed normally.
		if (!this.AddToQueueMode)
		{
			SHGUI.current.AddViewOnTop(shguicommanderview);
			return;
		}
		SHGUI.current.AddViewToQueue(shguicommanderview);
		this.AddToQueueMode = false;
	}

	/// <summary>
	/// Null buttons are ignored. Both durations are random and scaled by the multiplier. The first
	/// falls in 0.5–3 and the second in 3–6. With a multiplier of 2 they fall in 1–6 and 6–12.
	/// </summary>
	private void MarkButtonAsDownloadable(SHGUIcommanderbutton b, float downloadSpeedMultiplier = 1f)
	{
		if (b == null)
		{
			return;
		}
		b.MarkAsDownloadable(UnityEngine.Random.Range(0.5f, 3f) * downloadSpeedMultiplier, UnityEngine.Random.Range(3f, 6f) * downloadSpeedMultiplier);
	}

	/// <summary>
	/// Builds a 32x19 right-panel animation with five timeline phases that run in order. Later
	/// phases use the views that earlier phases created through the captured locals, so the phase
	/// order must stay as it is.
	/// </summary>
	private SHGUIFlatView CreateExploitUpdatingView()
	{
		SHGUIFlatView updateView = new SHGUIFlatView(0, 1, 32, 19);
		updateView.UpdateOnlyWhenVisible = true;
		SHGUIanimationtimeline timeline = updateView.AddSubView(new SHGUIanimationtimeline()) as SHGUIanimationtimeline;
		timeline.UpdateOnlyWhenVisible = true;
		SHGUIprogressbar progressView = null;
		SHGUIanimationphase shguianimationphase = timeline.NewPhase();
		shguianimationphase.OnStart(delegate()
		{
			progressView = (timeline.AddSubView(new SHGUIprogressbar(0, 7, 29, LocalizationAccessHelperExtensions.T("DOWNLOADING"), string.Empty)) as SHGUIprogressbar);
			// Set to float.MaxValue, which gives the progress bar an effectively instant fade-in.
			progressView.overrideFadeInSpeed = 3.40282347E+38f;
		}).OnUpdate(delegate()
		{
		}).EndAfter(1f);
		SHGUIanimationphase phase1_ = timeline.NewPhase();
		phase1_.OnStart(delegate()
		{
		}).OnUpdate(delegate()
		{
			// For 10 seconds, the bar follows the phase's own progress from 0 to 1.
			progressView.currentProgress = phase1_.GetProgress();
		}).EndAfter(10f);
		SHGUIanimationphase phase = timeline.NewPhase();
		phase.OnStart(delegate()
		{
			progressView.currentProgress = 1f;
			progressView.labelView.hidden = true;
		}).OnUpdate(delegate()
		{
		}).EndAfter(0.5f);
		SHGUItext updatedViewText = null;
		SHGUIframe updatedViewFrame = null;
		string crackUpdatedText = LocalizationAccessHelperExtensions.T("piOsMenu.01.SUPERHOT_EXE_UPDATED");
		SHGUIanimationphase shguianimationphase2 = timeline.NewPhase();
		// Replaces the bar with a framed message centered on a 32-column panel. For a 20-character
		// message, x = 16 - 10 = 6, and the frame spans x = 5 to 27.
		shguianimationphase2.OnStart(delegate()
		{
			progressView.Kill();
			int num = 16 - crackUpdatedText.Length / 2;
			updatedViewFrame = (timeline.AddSubView(new SHGUIframe(num - 1, 7, num + crackUpdatedText.Length + 1, 9, 'z', null)) as SHGUIframe);
			updatedViewText = (timeline.AddSubView(new SHGUItext(crackUpdatedText, 16 - crackUpdatedText.Length / 2, 8, 'z', false)) as SHGUItext);
			// Marks the panel's drawing as finished before the final readme phase.
			updateView.HasDrawingFinished = true;
		}).OnUpdate(delegate()
		{
		}).EndAfter(2f);
		SHGUItext readmeView = null;
		SHGUIanimationphase shguianimationphase3 = timeline.NewPhase();
		shguianimationphase3.OnStart(delegate()
		{
			progressView.Kill();
			updatedViewFrame.Kill();
			updatedViewText.Kill();
			readmeView = (timeline.AddSubView(new SHGUItext(LocalizationAccessHelperExtensions.T("FolderStructure.Data.item.PROUDLY_PRESENTS___BETA_VERSION"), 0, 0, 'z', false)) as SHGUItext);
			// The final text is centered for a 32-character line, matching the panel width.
			readmeView.CenterTextForLineLength(32);
		}).OnUpdate(delegate()
		{
		}).EndAfter(2f);
		return updateView;
	}

	private void AppendReplayList(SHGUIcommanderview l)
	{
	}

	/// <summary>
	/// Builds a replay entry. The file name is padded or cut to exactly 12 characters. The data
	/// formats the scene name and the file's last access time in UTC into the localized template.
	/// AdditionalComponent holds the localized prefix followed by the file name.
	/// </summary>
	private void PrepareReplayCommanderButton(ref SHGUIcommanderbutton b, FileInfo fileInfo, string sceneName, SHGUIcommanderview l)
	{
		string text = fileInfo.Name;
		while (text.Length < 12)
		{
			text += " ";
		}
		if (text.Length > 12)
		{
			text = text.Substring(0, 12);
		}
		text += "│";
		text += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
		string text2 = LocalizationAccessHelperExtensions.T("piOsMenu.replayOfLevelText.09.REPLAY_OF_LEVEL_N_0_N_NRECORDED");
		string data = string.Format(text2, sceneName, fileInfo.LastAccessTimeUtc);
		b = new SHGUIcommanderbutton(text, 'w', null).SetListLink(l).SetData(data);
		b.LevelToBeLoaded = sceneName;
		string text3 = LocalizationAccessHelperExtensions.T("piOsMenu.rpl.10.RPL");
		b.AdditionalComponent = text3 + fileInfo.Name;
		SHGUIcommanderbutton shguicommanderbutton = b;
		shguicommanderbutton.SetOnActivate(delegate(SHGUIcommanderbutton x)
		{
			// The scene is resolved again at activation time, stored as the current level, and
			// launched.
			LevelInfo levelInfoBySceneFileName = LevelSetup.GetLevelInfoBySceneFileName(sceneName, -1);
			LevelSetup.CurrentLevelInfo = levelInfoBySceneFileName;
			SHGUI.current.LaunchLevelAppTunnels(levelInfoBySceneFileName, true, false);
		});
	}

	/// <summary>
	/// Adds one button per story or endless level. Intermissions are always skipped. During a
	/// challenge, levels marked IgnoreInChallenges, or listing the challenge's ID in
	/// ExcludeFromChallenges, are skipped too.
	/// </summary>
	private void AppendLevelData(SHGUIcommanderview l, List<LevelInfo> levels, bool isChallenge = false)
	{
		SHGUIcommanderbutton b = null;
		foreach (LevelInfo element in levels)
		{
			if (!element.IsIntermission)
			{
				if (GameplayModifiers.CurrentChallenge == null || (!element.IgnoreInChallenges && !element.ExcludeFromChallenges.Contains(GameplayModifiers.CurrentChallenge.ID)))
				{
					this.PrepareLevelCommanderButtonForLevel(ref b, element, l, string.Empty, isChallenge);
					l.AddButtonView(b);
				}
			}
		}
		// The list view is registered in SHGUI.current.views here, before CreateViewFromNode
		// pushes or queues it.
		SHGUI.current.views.Add(l);
	}

	/// <summary>
	/// The button is returned through the ref argument. A level whose scene file name is "foo"
	/// becomes a locked divider row with no description.
	/// </summary>
	private void PrepareLevelCommanderButtonForLevel(ref SHGUIcommanderbutton b, LevelInfo element, SHGUIcommanderview l, string customName = "", bool isChallenge = false)
	{
		if (element.SceneFileName == "foo")
		{
			string data = "------------│--------";
			string text = string.Empty;
			b = new SHGUIcommanderbutton(data, 'w', delegate(SHGUIcommanderbutton x)
			{
			}).SetListLink(l).SetData(text);
			b.SetLocked(true);
			return;
		}
		// The level's unique name is used unless a custom name is given. It is padded or cut to 12
		// characters before the level suffix is added.
		string text2 = (customName == string.Empty) ? element.UniqueSHName : customName;
		while (text2.Length < 12)
		{
			text2 += " ";
		}
		if (text2.Length > 12)
		{
			text2 = text2.Substring(0, 12);
		}
		string str = "│" + LocalizationAccessHelperExtensions.T("MENU_LEVEL8CHARS");
		text2 += str;
		string data2 = this.PrepareLevelDescription(element.Tags.ToList<string>(), element);
		float bTime = -1f;
		// The saved time is loaded only for levels that have a game time par.
		if (element.gameTimePar != -1f)
		{
			bTime = element.LoadLevelTime().gameTime;
		}
		LevelInfo levelInfo = element;
		b = new SHGUIcommanderbutton(text2, 'w', null).SetListLink(l).SetData(data2);
		b.LevelToBeLoaded = levelInfo.SceneFileName;
		b.LevelToBeLoadedName = levelInfo.UniqueSHName;
		string additionalComponent = levelInfo.AdditionalComponent;
		if (additionalComponent != null)
		{
			b.AdditionalComponent = additionalComponent;
		}
		if (!isChallenge)
		{
			// Outside challenges, a "cracked" notification is added only when the level has
			// secrets and all of them have been found.
			if (element.Secrets > 0 && element.SecretsFound() == element.Secrets)
			{
				b.AddScrollingNotification(LocalizationAccessHelperExtensions.T("MENU_CRACKED8CHARS"), false);
			}
		}
		else
		{
			LevelInfo l2 = element;
			// In a challenge, which must already be set in GameplayModifiers.CurrentChallenge, a
			// notification appears only if a time is recorded for this challenge and its par is
			// positive. A time under par adds the red-time notification. Otherwise a random
			// nagging line is added with about 5% chance.
			if (l2.LevelTime.challengesTime.ContainsKey(GameplayModifiers.CurrentChallenge.ID))
			{
				float num = l2.LevelTime.challengesTime[GameplayModifiers.CurrentChallenge.ID];
				float num2 = 0f;
				if (l2.ChallengesTimesPars.ContainsKey(GameplayModifiers.CurrentChallenge.ID))
				{
					num2 = l2.ChallengesTimesPars[GameplayModifiers.CurrentChallenge.ID];
				}
				if (num2 > 0f)
				{
					if (num < num2)
					{
						b.AddScrollingNotification(LocalizationAccessHelperExtensions.T("MENU_REDTIME8CHARS"), false);
					}
					else if (UnityEngine.Random.value > 0.95f)
					{
						b.AddScrollingNotification(this.naggingFlavours[UnityEngine.Random.Range(0, this.naggingFlavours.Length)], true);
					}
				}
			}
		}
		SHGUIcommanderbutton shguicommanderbutton = b;
		shguicommanderbutton.SetOnActivate(delegate(SHGUIcommanderbutton x)
		{
			// The level is looked up by unique name first, with the scene file name as the
			// fallback, then stored as the current level before launch.
			LevelInfo levelInfoByUniqueSHName = LevelSetup.GetLevelInfoByUniqueSHName(element.UniqueSHName);
			if (levelInfoByUniqueSHName == null)
			{
				levelInfoByUniqueSHName = LevelSetup.GetLevelInfoBySceneFileName(element.SceneFileName, -1);
			}
			LevelSetup.CurrentLevelInfo = levelInfoByUniqueSHName;
			SHGUI.current.LaunchLevelAppTunnels(levelInfoByUniqueSHName, true, false);
		});
	}

	/// <summary>
	/// Builds one folder-style button per challenge in GameData. Any active challenge is cleared
	/// first, so progress and unlock checks run outside challenge mode.
	/// </summary>
	private void PrepareChallengesList(SHGUIcommanderview l, XElement baseNode = null)
	{
		if (GameplayModifiers.CurrentChallenge != null)
		{
			GameplayModifiers.ResetChallenge();
		}
		string data = string.Empty;
		SHGUIcommanderbutton b = null;
		foreach (XElement node in baseNode.Elements())
		{
			bool flag = true;
			string text = LocalizationAccessHelperExtensions.T(node.Attribute("name").Value);
			string originalName = text;
			// The PUMPKIN entry, matched against its localized name, is listed only when
			// SettingsInit.IsHalloween is set.
			if (SettingsInit.IsHalloween || !(originalName == "PUMPKIN"))
			{
				int requiredChallenge = -1;
				int num = -1;
				if (node.Attribute("unlockRequirementChallengeID") != null)
				{
					requiredChallenge = int.Parse(node.Attribute("unlockRequirementChallengeID").Value);
				}
				if (node.Attribute("unlockRequirementChallengeProgress") != null)
				{
					num = int.Parse(node.Attribute("unlockRequirementChallengeProgress").Value);
				}
				// A challenge is locked only when both requirement attributes are present. It
				// unlocks once the second progress value of the required challenge reaches the
				// required count. For example, a requirement of 10 is met at progress 10.
				// unlockEverything unlocks every challenge.
				if (requiredChallenge != -1 && num != -1)
				{
					int num2 = -1;
					int num3 = -1;
					GameplayModifiers.AllChallenges.Find((ChallengeInfo c) => c.ID == requiredChallenge).GetChallengeProgress(out num3, out num2);
					flag = (num2 >= num);
				}
				if ((bool)SaveManager.Instance.GetValue("unlockEverything", false))
				{
					flag = true;
				}
				while (text.Length < 12)
				{
					text += " ";
				}
				// A locked challenge's name is scrambled with a fixed character set before being
				// cut to 12 characters.
				if (!flag)
				{
					text = StringScrambler.GetScrambledString(text, 0.9f, "▀▄█▌▐░▒▓■▪01 ");
				}
				if (text.Length > 12)
				{
					text = text.Substring(0, 12);
				}
				int challengeID = int.Parse(node.Attribute("id").Value);
				ChallengeInfo challengeData = GameplayModifiers.AllChallenges.Find((ChallengeInfo c) => c.ID == challengeID);
				int num4 = 0;
				int num5 = 0;
				challengeData.GetChallengeProgress(out num5, out num4);
				int num6 = 0;
				int num7 = 0;
				challengeData.GetChallengeRedTimesProgress(out num7, out num6);
				text += "│";
				text += LocalizationAccessHelperExtensions.T("MENU_FOLDER8CHARS");
				b = new SHGUIcommanderbutton(text, 'w', null).SetListLink(l);
				if (flag)
				{
					data = LocalizationAccessHelperExtensions.T(node.Value);
					string text2 = LocalizationAccessHelperExtensions.T("piOsMenu.finishedLevels.11.FINISHED_LEVELS__0__1");
					data += string.Format("\n\n" + text2 + "\n", num4, num5);
					// The red-time line is omitted when there are no red-time targets and for
					// challenges 7 and 8. Their red times still count toward the percentage.
					if (num7 > 0 && challengeData.ID != 7 && challengeData.ID != 8)
					{
						string text3 = LocalizationAccessHelperExtensions.T("piOsMenu.achievedRedTimes.12.ACHIEVED_RED_TIMES__0__1");
						data += string.Format(text3 + "\n", num6, num7);
					}
					// The completion percentage is the sum of finished levels and red times
					// divided by the sum of their totals, truncated to an integer. For example, 10
					// of 20 levels and 0 of 0 red times give 50.
					float num8 = (float)(num4 + num6) / (float)(num5 + num7) * 100f;
					int num9 = (int)num8;
					string text4 = num9.ToString() + "%";
					// The dashes pad the notification to 8 characters. For example, 5% becomes
					// "----5%->", 50% becomes "---50%->", and 100% becomes "--100%->".
					if (text4.Length == 2)
					{
						b.AddScrollingNotification("----" + text4 + "->", false);
					}
					else if (text4.Length == 3)
					{
						b.AddScrollingNotification("---" + text4 + "->", false);
					}
					else if (text4.Length == 4)
					{
						b.AddScrollingNotification("--" + text4 + "->", false);
					}
					b.SetOnActivate(delegate(SHGUIcommanderbutton x)
					{
						GameplayModifiers.CurrentChallenge = challengeData;
						// Challenge 111 launches a fixed intro scene directly. Every other
						// challenge opens a copy of the story levels node, renamed to the
						// challenge's name so that name appears in the path, and builds it in
						// challenge mode.
						if (GameplayModifiers.CurrentChallenge.ID == 111)
						{
							SHGUI.current.LaunchLevelAppTunnels(LevelSetup.GetLevelInfoBySceneFileName("BeltatixAddictIntro_P", -1), true, false);
						}
						else
						{
							XElement xelement = new XElement(this.GetStoryLevelsNode());
							xelement.Name = originalName;
							this.CreateViewFromNode(xelement, null, null, 1f, true);
						}
					});
				}
				else
				{
					// Locked challenges show the locked suffix, and their data states the required
					// count and the required challenge's name between two glitch strings.
					b.SetLocked(true);
					b.ButtonText = b.prefix + "│" + LocalizationAccessHelperExtensions.T("MENU_LOCKED8CHARS");
					b.RefreshText();
					string text5 = LocalizationAccessHelperExtensions.T("piOsMenu.beatLevelsInChallengeToUnlock.13.BEAT_0_LEVELS_IN_N_T_1_CHALLENGE");
					data = StringScrambler.GetGlitchString(320) + "\n\n\t" + string.Format(text5, num, GameplayModifiers.AllChallenges.Find((ChallengeInfo c) => c.ID == requiredChallenge).Name) + "\n\n" + StringScrambler.GetGlitchString(320);
				}
				b.SetData(data);
				l.AddButtonView(b);
			}
		}
	}

	/// <summary>
	/// Fills a list view from GameData children. "Level" elements become level buttons. "Mod"
	/// elements become toggle buttons tied to a GameplayModifiers bool field. A null baseNode falls
	/// back to DATA.Root.
	/// </summary>
	private void AppendGameDataListFromNode(SHGUIcommanderview l, XElement baseNode = null)
	{
		bool flag = false;
		if (baseNode == null)
		{
			flag = true;
			baseNode = this.DATA.Root;
		}
		string data = string.Empty;
		SHGUIcommanderbutton b = null;
		foreach (XElement element in baseNode.Elements())
		{
			XElement node = element;
			string text = string.Empty;
			if (element.Name.ToString() == "Level")
			{
				// Intermission levels are always skipped. Levels with an ignoreInChallenges
				// attribute are skipped while a challenge is active.
				if (element.Attribute("intermission") != null)
				{
					continue;
				}
				if (GameplayModifiers.CurrentChallenge != null && element.Attribute("ignoreInChallenges") != null)
				{
					continue;
				}
				this.PrepareLevelCommanderButtonForXElement(ref b, element, l, string.Empty);
				l.AddButtonView(b);
			}
			else if (element.Name.ToString() == "Mod")
			{
				text = LocalizationAccessHelperExtensions.T(element.Attribute("name").Value).ToString();
				while (text.Length < 12)
				{
					text += " ";
				}
				if (text.Length > 12)
				{
					text = text.Substring(0, 12);
				}
				FieldInfo[] fields = typeof(GameplayModifiers).GetFields();
				int num = (int)SaveManager.Instance.GetValue("totalKills", 0);
				bool flag2 = false;
				// A mod is unlocked only when totalKills meets its killsRequired and the story is
				// finished. In that case its description is the scrambled header, body and filler.
				if (int.Parse(element.Attribute("killsRequired").Value) <= num && (bool)SaveManager.Instance.GetValue("storyFinished", false))
				{
					string str = "^^^^^^^^^^^^^^^^^^^^^^^^^^\n^^^^^^^^ " + LocalizationAccessHelperExtensions.T(element.Attribute("name").Value).ToUpper() + ".MOD\n^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^\n\n";
					data = StringScrambler.GetScrambledSimply(str) + StringScrambler.GetScrambledSimply(LocalizationAccessHelperExtensions.T(node.Value)) + "\n\n" + StringScrambler.GetScrambledSimply(StringScrambler.longfiller + StringScrambler.longfiller + StringScrambler.longfiller + StringScrambler.longfiller);
				}
				else
				{
					flag2 = true;
					string text2 = string.Empty;
					// A random run of 0 to 9 carets is spliced into the locked text, so its layout
					// changes each time the list is built.
					int num2 = (int)(UnityEngine.Random.value * 10f);
					for (int i = 0; i < num2; i++)
					{
						text2 += "^";
					}
					string text3 = string.Empty;
					// A killsRequired of 0 or less gives the "finish story mode" text. Otherwise
					// the text shows the remaining kill count. For example, 500 required with 320
					// kills shows 180.
					if (int.Parse(element.Attribute("killsRequired").Value) <= 0)
					{
						string text4 = LocalizationAccessHelperExtensions.T("piOsMenu.finishStoryModeToUnlock0.14.LOCKED");
						string str2 = LocalizationAccessHelperExtensions.T("piOsMenu.finishStoryModeToUnlock1.15.FINISH");
						string str3 = LocalizationAccessHelperExtensions.T("piOsMenu.finishStoryModeToUnlock2.16.STORY_MODE");
						string str4 = LocalizationAccessHelperExtensions.T("piOsMenu.finishStoryModeToUnlock3.17.TO_UNLOCK");
						text3 = string.Concat(new string[]
						{
							"^^^^^^^^^^^^^^^^^^^^^",
							text2,
							StringScrambler.filler,
							"^^",
							text4,
							"^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^",
							text2,
							"^^^^^^^^^^^",
							text2,
							string.Empty,
							text2,
							"^^^^^^^",
							text2,
							string.Empty,
							text2,
							"^^^^^^^^^",
							str2,
							" ^^^^^^^",
							text2,
							text2,
							" ",
							str3,
							" ^^^^^^",
							text2,
							"^^^^^",
							StringScrambler.filler,
							"^^^^^^^^^^^^^^^^^^^^ ",
							str4,
							"^^^^^^^^^^^^^^^^^",
							text2,
							string.Empty,
							StringScrambler.filler,
							"^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^"
						});
					}
					else
					{
						string text5 = LocalizationAccessHelperExtensions.T("piOsMenu.finishScoreMoreKillsToUnlock0.18.LOCKED");
						string str5 = LocalizationAccessHelperExtensions.T("piOsMenu.finishScoreMoreKillsToUnlock1.19.SCORE");
						string str6 = LocalizationAccessHelperExtensions.T("piOsMenu.finishScoreMoreKillsToUnlock2.20.MORE_KILLS");
						string str7 = LocalizationAccessHelperExtensions.T("piOsMenu.finishScoreMoreKillsToUnlock3.21.TO_UNLOCK");
						text3 = string.Concat(new object[]
						{
							"^^^^^^^^^^^^^^^^^^^^^",
							text2,
							StringScrambler.filler,
							"^^",
							text5,
							"^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^",
							text2,
							"^^^^^^^^^^^",
							text2,
							string.Empty,
							text2,
							"^^^^^^^",
							text2,
							string.Empty,
							text2,
							"^^^^^^^^^^^^",
							str5,
							" ",
							int.Parse(element.Attribute("killsRequired").Value) - num,
							text2,
							text2,
							" ",
							str6,
							" ^^^^^^",
							text2,
							"^^^^^",
							StringScrambler.filler,
							"^^^^^^^^^^^^^^^^^^^^ ",
							str7,
							"^^^^^^^^^^^^^^^^^",
							text2,
							string.Empty,
							StringScrambler.filler,
							"^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^"
						});
					}
					data = StringScrambler.GetScrambledSimply(text3);
					text = StringScrambler.GetScrambledString(text, 0.9f, "▀▄█▌▐░▒▓■▪01 ");
				}
				text += "│>------<";
				b = new SHGUIcommanderbutton(text, 'w', null).SetListLink(l).SetData(data);
				// boolName must name a public bool field of GameplayModifiers, because the field's
				// Name is read when the button's saved active state is restored.
				b.AssignedModifier = fields.ToList<FieldInfo>().Find((FieldInfo field) => field.FieldType == typeof(bool) && field.Name == element.Attribute("boolName").Value);
				b.SetLocked(flag2);
				b.SetActive((bool)SaveManager.Instance.GetValue(b.AssignedModifier.Name, false));
				l.AddButtonView(b);
			}
		}
		SHGUI.current.views.Add(l);
	}

	private void Update()
	{
	}

	/// <summary>
	/// Level button for a GameData Level element. The localized name, or a custom name, is padded
	/// or cut to 12 characters, and the description is built from the element's comma-separated
	/// keywords.
	/// </summary>
	private void PrepareLevelCommanderButtonForXElement(ref SHGUIcommanderbutton b, XElement element, SHGUIcommanderview l, string customName = "")
	{
		string text = (customName == string.Empty) ? LocalizationAccessHelperExtensions.T(element.Attribute("name").Value) : customName;
		while (text.Length < 12)
		{
			text += " ";
		}
		if (text.Length > 12)
		{
			text = text.Substring(0, 12);
		}
		text += "│";
		text += LocalizationAccessHelperExtensions.T("MENU_ITEM8CHARS");
		string data = this.PrepareLevelDescription(LocalizationAccessHelperExtensions.T(element.Value));
		float gTime = -1f;
		float bTime = -1f;
		// GTime holds the parsed gt attribute, or -1 when it is missing or does not parse. BTime
		// gets the saved game time of the scene's level only when gt parses.
		if (element.Attribute("gt") != null && float.TryParse(element.Attribute("gt").Value, out gTime))
		{
			LevelInfo levelInfoBySceneFileName = LevelSetup.GetLevelInfoBySceneFileName(element.Attribute("scene").Value, -1);
			bTime = levelInfoBySceneFileName.LoadLevelTime().gameTime;
		}
		XElement element2 = element;
		b = new SHGUIcommanderbutton(text, 'w', null).SetListLink(l).SetData(data);
		b.LevelToBeLoaded = element2.Attribute("scene").Value;
		XAttribute xattribute = element2.Attribute("addObject");
		if (xattribute != null)
		{
			b.AdditionalComponent = xattribute.Value;
		}
		b.LevelToBeLoadedName = LocalizationAccessHelperExtensions.T(element.Attribute("name").Value);
		SHGUIcommanderbutton shguicommanderbutton = b;
		shguicommanderbutton.GTime = gTime;
		shguicommanderbutton.BTime = bTime;
		shguicommanderbutton.SetOnActivate(delegate(SHGUIcommanderbutton x)
		{
			// The level is resolved by localized name first, with the scene attribute as the
			// fallback, then stored as the current level and launched.
			LevelInfo levelInfo3 = LevelSetup.GetLevelInfoByUniqueSHName(LocalizationAccessHelperExtensions.T(element2.Attribute("name").Value));
			if (levelInfo3 == null)
			{
				levelInfo3 = LevelSetup.GetLevelInfoBySceneFileName(element2.Attribute("scene").Value, -1);
			}
			LevelSetup.CurrentLevelInfo = levelInfo3;
			SHGUI.current.LaunchLevelAppTunnels(levelInfo3, true, false);
		});
	}

	/// <summary>
	/// The keyword list comes from the level's tags and must not be empty, because random entries
	/// are drawn from it. The localized "&lt;RawName&gt;.desc" text is used only if it exists, is
	/// not empty, and no challenge is active.
	/// </summary>
	private string PrepareLevelDescription(List<string> dictionary, LevelInfo levelInfo)
	{
		bool flag = false;
		string localized = LocalizationManager.Instance.GetLocalized(levelInfo.RawName + ".desc", ref flag);
		if (!flag || localized == string.Empty || GameplayModifiers.CurrentChallenge != null)
		{
			localized = string.Empty;
		}
		levelInfo.LoadLevelTime();
		// A level with no saved time, no secrets, no description and no active challenge gets only
		// a 576-character glitch string with 25 random tags inserted.
		if (!levelInfo.HaveLevelTime() && levelInfo.Secrets <= 0 && !(localized != string.Empty) && GameplayModifiers.CurrentChallenge == null)
		{
			string text = StringScrambler.GetGlitchString(576);
			int num = 25;
			for (int i = 0; i < num; i++)
			{
				text = text.Insert(UnityEngine.Random.Range(0, text.Length - 1), dictionary[UnityEngine.Random.Range(0, dictionary.Count)]);
			}
			return text;
		}
		string text2 = string.Empty;
		// In a challenge the text starts with 32 scrambled carets.
		if (GameplayModifiers.CurrentChallenge != null)
		{
			for (int j = 0; j < 32; j++)
			{
				text2 += "^";
			}
			text2 = StringScrambler.GetScrambledSimply(text2);
		}
		string text8 = "^";
		// Between 33 and 120 carets, with one tag inserted per full 32 of the random count. For
		// example, a count of 100 gives 101 carets and 3 tags. Random.Range with int arguments
		// excludes its upper bound.
		int num5 = UnityEngine.Random.Range(32, 120);
		for (int m = 0; m < num5; m++)
		{
			text8 += "^";
		}
		for (int n = 0; n < num5 / 32; n++)
		{
			text8 = text8.Insert(UnityEngine.Random.Range(0, text8.Length - 1), dictionary[UnityEngine.Random.Range(0, dictionary.Count)]);
		}
		string text3 = "\n\n";
		if (GameplayModifiers.CurrentChallenge != null)
		{
			string text4;
			// If this challenge has a recorded time, the status shows the personal best and, when
			// a par exists, the red time with whether it was achieved. The par comes from the
			// challenge's own table, or else from the level's game time par. For example, best
			// 12.3 and par 15 show 12.30s and 15.00s, achieved.
			if (levelInfo.LevelTime.challengesTime.ContainsKey(GameplayModifiers.CurrentChallenge.ID))
			{
				text4 = text3;
				text3 = text4 + " " + GameplayModifiers.CurrentChallenge.Name + " " + LocalizationAccessHelperExtensions.T("MENU_CHALLENGECOMPLETED") + "\n";
				float num2 = levelInfo.LevelTime.challengesTime[GameplayModifiers.CurrentChallenge.ID];
				float num3 = 0f;
				if (levelInfo.ChallengesTimesPars.ContainsKey(GameplayModifiers.CurrentChallenge.ID))
				{
					num3 = levelInfo.ChallengesTimesPars[GameplayModifiers.CurrentChallenge.ID];
				}
				else if (levelInfo.gameTimePar > 0f)
				{
					num3 = levelInfo.gameTimePar;
				}
				text4 = text3;
				text3 = text4 + " " + LocalizationAccessHelperExtensions.T("MENU_PERSONALBEST") + ": " + num2.ToString(".00") + "s\n";
				if (num3 > 0f)
				{
					if (num2 < num3)
					{
						text4 = text3;
						text3 = text4 + " " + LocalizationAccessHelperExtensions.T("MENU_REDTIME") + ": " + num3.ToString(".00") + "s\n";
						text3 = text3 + " " + LocalizationAccessHelperExtensions.T("MENU_REDTIMEACHIEVED") + "\n\n";
					}
					else
					{
						text4 = text3;
						text3 = text4 + " " + LocalizationAccessHelperExtensions.T("MENU_REDTIME") + ": " + num3.ToString(".00") + "s\n";
						text3 = text3 + " " + LocalizationAccessHelperExtensions.T("MENU_REDTIMENOTACHIEVED") + "\n\n";
					}
				}
				else
				{
					text3 += "\n";
				}
			}
			// text3 still equal to "\n\n" means no time was recorded, so the "not completed" lines
			// are used instead.
			if (text3 == "\n\n")
			{
				text4 = text3;
				text3 = text4 + " " + GameplayModifiers.CurrentChallenge.Name + " " + LocalizationAccessHelperExtensions.T("MENU_CHALLENGENOTCOMPLETED") + "\n";
				text3 = text3 + " " + LocalizationAccessHelperExtensions.T("MENU_CHALLENGENOTCOMPLETED2") + "\n\n";
			}
		}
		string text5 = StringScrambler.GetScrambledSimply(StringScrambler.filler);
		for (int k = 0; k < 10; k++)
		{
			text5 = text5.Insert(UnityEngine.Random.Range(0, text5.Length - 1), dictionary[UnityEngine.Random.Range(0, dictionary.Count)]);
		}
		string text6 = string.Empty;
		// Secrets are reported only outside challenges: "not cracked", or "cracked" once every
		// secret is found. A newline separates this line from a description when one exists.
		if (levelInfo.Secrets > 0 && GameplayModifiers.CurrentChallenge == null)
		{
			if (localized != string.Empty)
			{
				text6 = "\n";
			}
			text6 += LocalizationAccessHelperExtensions.T("MENU_SECRETNOTCRACKED");
			int num4 = levelInfo.SecretsFound();
			if (num4 > 0 && num4 == levelInfo.Secrets)
			{
				text6 = string.Empty;
				if (localized != string.Empty)
				{
					text6 = "\n";
				}
				text6 += LocalizationAccessHelperExtensions.T("MENU_SECRETCRACKED");
			}
		}
		string text7 = StringScrambler.GetScrambledSimply(StringScrambler.longfiller + StringScrambler.longfiller + StringScrambler.longfiller);
		for (int l = 0; l < 15; l++)
		{
			text7 = text7.Insert(UnityEngine.Random.Range(0, text7.Length - 1), dictionary[UnityEngine.Random.Range(0, dictionary.Count)]);
		}
		// An empty challenge status is dropped. The description and secrets line are wrapped in
		// blank lines only when at least one of them is present.
		if (text3 == "\n\n")
		{
			text3 = string.Empty;
		}
		string str = localized + text6;
		if (str.Length > 0)
		{
			str = "\n\n" + str + "\n\n";
		}
		return text2 + StringScrambler.GetScrambledSimply(text8) + text3 + text5 + str + text7;
	}

	/// <summary>
	/// Splits the keywords on commas, for example "gun,run" into two tags, and inserts 25 random
	/// tags into a 576-character glitch string.
	/// </summary>
	private string PrepareLevelDescription(string keywords)
	{
		string glitchString = StringScrambler.GetGlitchString(576);
		List<string> dictionary = keywords.Split(new char[]
		{
			','
		}).ToList<string>();
		int num = 25;
		for (int i = 0; i < num; i++)
		{
			glitchString = glitchString.Insert(UnityEngine.Random.Range(0, glitchString.Length - 1), dictionary[UnityEngine.Random.Range(0, dictionary.Count)]);
		}
		return glitchString;
	}

	/// <summary>
	/// Returns the first "levels" element under DATA's root. Indexing the list throws if there is
	/// none.
	/// </summary>
	private XElement GetStoryLevelsNode()
	{
		List<XElement> list = (from x in this.DATA.Root.Descendants("levels")
		select x).ToList<XElement>();
		return list[0];
	}

	private void FillLevelsList()
	{
		TextAsset textAsset = Resources.Load<TextAsset>("GameData");
		XDocument xdocument = XDocument.Parse(textAsset.text);
		xdocument.Descendants("Story").Descendants("Level");
	}

	/// <summary>
	/// Parses the GameData resource again on each call instead of using the GameData field. It
	/// picks a random TimePuns/pun, localizes it, and turns "|" into newlines, so "A|B" becomes two
	/// lines.
	/// </summary>
	private string GetRandomTimepun()
	{
		TextAsset textAsset = Resources.Load<TextAsset>("GameData");
		XDocument xdocument = XDocument.Parse(textAsset.text);
		IEnumerable<XElement> enumerable = xdocument.Descendants("TimePuns").Descendants("pun");
		XElement[] array = enumerable as XElement[] ?? enumerable.ToArray<XElement>();
		string text = LocalizationAccessHelperExtensions.T(array[UnityEngine.Random.Range(0, array.Count<XElement>())].Value);
		return text.Replace("|", "\n");
	}

	private string GetRandomEndlessCallToAction()
	{
		return this.callToActionEndlessTexts[UnityEngine.Random.Range(0, this.callToActionEndlessTexts.Count)];
	}

	/// <summary>
	/// Styles the endless level buttons in the current interactable view. It does nothing when
	/// MainDebug.UnlockAllLevels is set. Every button with a level to load is unlocked first, then
	/// each is looked up by its level name plus AdditionalComponent and either locked with its
	/// requirements or given scores and mode text.
	/// </summary>
	public void CheckEndlessAvaliability(SHGUIcommanderview l, List<LevelInfo> element = null)
	{
		if (!MainDebug.UnlockAllLevels)
		{
			IEnumerable<SHGUIcommanderbutton> source = from c in (SHGUI.current.GetInteractableView() as SHGUIcommanderview).buttons
			where c is SHGUIcommanderbutton && c.LevelToBeLoaded != string.Empty
			select c;
			List<SHGUIcommanderbutton> list = source.ToList<SHGUIcommanderbutton>();
			for (int i = 0; i < source.Count<SHGUIcommanderbutton>(); i++)
			{
				list[i].SetLocked(false);
			}
			for (int j = 0; j < list.Count; j++)
			{
				LevelInfo levelInfoByUniqueSHName = LevelSetup.GetLevelInfoByUniqueSHName(list[j].LevelToBeLoadedName + list[j].AdditionalComponent);
				// Locked unless unlockEverything is saved. The prefix is scrambled and the suffix
				// becomes the locked tag.
				if (levelInfoByUniqueSHName.endlessInfo.isLocked && !(bool)SaveManager.Instance.GetValue("unlockEverything", false))
				{
					list[j].SetLocked(true);
					string str = list[j].prefix.ToUpper();
					list[j].prefix = StringScrambler.GetScrambledString(str, 0.9f, "▀▄█▌▐░▒▓■▪01 ");
					list[j].suffix = LocalizationAccessHelperExtensions.T("MENU_LOCKED8CHARS");
					list[j].ButtonText = list[j].prefix + "│" + LocalizationAccessHelperExtensions.T("MENU_LOCKED8CHARS");
					list[j].RefreshText();
					string data;
					if (levelInfoByUniqueSHName.endlessInfo.isPossibleToUnlock)
					{
						string text = string.Empty;
						string text2 = string.Empty;
						string text3 = string.Empty;
						string text4 = string.Empty;
						int num = (int)SaveManager.Instance.GetValue("totalKills", 0);
						string text5 = string.Empty;
						int num2 = (int)(UnityEngine.Random.value * 15f);
						for (int k = 0; k < num2; k++)
						{
							text5 += "^";
						}
						// Requirement lines are added only for conditions still unmet. For
						// example, killsRequired 1000 with 750 total kills shows 250 more. The
						// remaining lines cover a locked previous level, missing kills on a given
						// level, and an unfinished story.
						if (levelInfoByUniqueSHName.endlessInfo.killsRequired > num)
						{
							string text6 = LocalizationAccessHelperExtensions.T("piOsMenu.getMoreKillsTotal.22.GET_0_MORE_KILLS_TOTAL");
							text = string.Format("\n\n " + text6, levelInfoByUniqueSHName.endlessInfo.killsRequired - num);
						}
						if (levelInfoByUniqueSHName.endlessInfo.requirePrevLevel != null && levelInfoByUniqueSHName.endlessInfo.requirePrevLevel.endlessInfo.isLocked)
						{
							string text7 = LocalizationAccessHelperExtensions.T("piOsMenu.unlockLevel.23.UNLOCK_LEVEL_0");
							text3 = string.Format("\n\n " + text7, levelInfoByUniqueSHName.endlessInfo.requirePrevLevel.UniqueSHName);
						}
						if (levelInfoByUniqueSHName.endlessInfo.requiredLevelScore != null)
						{
							int num3 = (int)SaveManager.Instance.GetValue(levelInfoByUniqueSHName.endlessInfo.requiredLevelScore.SceneFileName + "endlessKillCount", 0);
							if (levelInfoByUniqueSHName.endlessInfo.killsOnLevelRequired > num3)
							{
								string text8 = LocalizationAccessHelperExtensions.T("piOsMenu.scoreMoreKillsOn.24.SCORE_0_MORE_KILLS_ON_N_1");
								text2 = string.Format("\n\n " + text8, levelInfoByUniqueSHName.endlessInfo.killsOnLevelRequired - num3, levelInfoByUniqueSHName.endlessInfo.requiredLevelScore.UniqueSHName);
							}
						}
						if (levelInfoByUniqueSHName.endlessInfo.storyFinishedRequired)
						{
							string text9 = LocalizationAccessHelperExtensions.T("piOsMenu.finishStory.25.FINISH_STORY");
							text4 = "\n\n " + text9;
						}
						string str2 = LocalizationAccessHelperExtensions.T("piOsMenu.endlessLockConditions0.26.LOCKED");
						string str3 = LocalizationAccessHelperExtensions.T("piOsMenu.endlessLockConditions1.27.TO_UNLOCK");
						data = "^^^^^^^^^^^^^^^^^^^^^" + text5 + StringScrambler.filler + "^^\n\n         " + str2 + "\n\n^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^" + text5 + "^^^^^^^^^^^" + text5 + string.Empty + text5 + "^^^^^^^" + text3 + text + text2 + text4 + " " + str3 + " \n\n" + text5 + "^^^^^^^^^^^^^^^^^^^^ ^^^^^^^^^^^^^^^^^" + text5 + string.Empty + StringScrambler.filler + "^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^";
					}
					else
					{
						// Levels that cannot be unlocked get a caret line doubled four times, 16
						// copies, with no requirement text.
						data = "^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^";
						data += data;
						data += data;
						data += data;
						data += data;
					}
					list[j].data = StringScrambler.GetScrambledSimply(data);
					// About 3% of locked buttons also get a random locked flavour line.
					if (UnityEngine.Random.value > 0.97f)
					{
						list[j].AddScrollingNotification(this.lockedFlavours[UnityEngine.Random.Range(0, this.lockedFlavours.Length)], true);
					}
				}
				else
				{
					bool flag = false;
					string localized = LocalizationManager.Instance.GetLocalized(levelInfoByUniqueSHName.RawName + ".desc", ref flag);
					if (!flag || localized == string.Empty)
					{
						localized = string.Empty;
					}
					else
					{
						localized = ":" + localized;
					}
					// Kill records are loaded before the best scores below are read.
					levelInfoByUniqueSHName.LoadLevelKillInfo();
					string text10 = string.Empty;
					int num4 = UnityEngine.Random.Range(20, 50);
					for (int m = 0; m < num4; m++)
					{
						text10 += "^";
					}
					string text11 = StringScrambler.GetScrambledSimply(text10 + StringScrambler.longfiller + text10);
					string text12 = string.Empty;
					string text13 = string.Empty;
					// The header and the 8-character suffix depend on the mode. Arena covers
					// Standard and any unlisted mode. Race mode shows a fixed target of 20 kills.
					// Timed mode picks the real-time or game-time limit text.
					switch (levelInfoByUniqueSHName.Mode)
					{
					case EndlessControl.EndlessMode.Standard:
					default:
						text12 = "\n\n " + LocalizationAccessHelperExtensions.T("MENU_ENDLESSARENA") + localized + "\n";
						text13 = "│" + LocalizationAccessHelperExtensions.T("MENU_ARENA8CHARS");
						break;
					case EndlessControl.EndlessMode.RaceToKillCount:
					{
						string text15 = LocalizationAccessHelperExtensions.T("piOsMenu.scoreKillsAsFastAsPossible.28.SCORE_0_KILLS_N____AS_FAST_AS");
						text12 = "\n\n " + string.Format(text15, 20) + "\n";
						text13 = "│" + LocalizationAccessHelperExtensions.T("MENU_MODE8CHARS");
						break;
					}
					case EndlessControl.EndlessMode.TimedLimited:
						if (levelInfoByUniqueSHName.IsRealTimed)
						{
							text12 = "\n\n " + LocalizationAccessHelperExtensions.T("MENU_REALTIMELIMIT") + "\n";
						}
						else
						{
							text12 = "\n\n " + LocalizationAccessHelperExtensions.T("MENU_TIMELIMIT") + "\n";
						}
						text13 = "│" + LocalizationAccessHelperExtensions.T("MENU_MODE8CHARS");
						break;
					}
					string text16 = string.Empty;
					switch (levelInfoByUniqueSHName.Mode)
					{
					case EndlessControl.EndlessMode.Standard:
					case EndlessControl.EndlessMode.TimedLimited:
					default:
						// Normal and hotswitch bests are listed only when positive. If both are
						// zero, a random call to action is shown instead.
						if (levelInfoByUniqueSHName.endlessInfo.EndlessKillInfo.normalBest > 0)
						{
							string str4 = LocalizationAccessHelperExtensions.T("piOsMenu.personalBest.29.PERSONAL_BEST");
							text16 = text16 + " " + str4 + ": " + levelInfoByUniqueSHName.endlessInfo.EndlessKillInfo.normalBest + "\n\n";
						}
						if (levelInfoByUniqueSHName.endlessInfo.EndlessKillInfo.hotswitchBest > 0)
						{
							string str5 = LocalizationAccessHelperExtensions.T("piOsMenu.bestScoreHotswitch.30.BEST_SCORE_HOTSWITCH");
							text16 = text16 + " " + str5 + LocalizationAccessHelperExtensions.T(": ") + levelInfoByUniqueSHName.endlessInfo.EndlessKillInfo.hotswitchBest + "\n\n";
						}
						if (levelInfoByUniqueSHName.endlessInfo.EndlessKillInfo.normalBest == 0 && levelInfoByUniqueSHName.endlessInfo.EndlessKillInfo.hotswitchBest == 0)
						{
							text16 = text16 + " " + LocalizationAccessHelperExtensions.T(this.GetRandomEndlessCallToAction()) + "\n\n";
						}
						break;
					case EndlessControl.EndlessMode.RaceToKillCount:
						// A race best time counts only when it is above zero and below
						// float.MaxValue. Otherwise a call to action is shown.
						if (levelInfoByUniqueSHName.endlessInfo.EndlessKillInfo.raceToKillBestTime > 0f && levelInfoByUniqueSHName.endlessInfo.EndlessKillInfo.raceToKillBestTime < float.MaxValue)
						{
							text16 = text16 + "\n " + LocalizationAccessHelperExtensions.T("MENU_PERSONALBEST") + LocalizationAccessHelperExtensions.T(": ") + levelInfoByUniqueSHName.endlessInfo.EndlessKillInfo.raceToKillBestTime.ToString("0.00") + "\n";
						}
						else
						{
							text16 = text16 + " " + LocalizationAccessHelperExtensions.T(this.GetRandomEndlessCallToAction()) + "\n\n";
						}
						break;
					}
					string data2 = StringScrambler.GetScrambledSimply(StringScrambler.longfiller + StringScrambler.longfiller + StringScrambler.longfiller + StringScrambler.longfiller);
					if (text13 != string.Empty)
					{
						list[j].suffix = text13;
						list[j].ButtonText = list[j].prefix + text13;
						list[j].RefreshText();
					}
					list[j].data = StringScrambler.GetScrambledSimply(text11 + text12 + text16 + data2);
					// About 5% of unlocked buttons also get a random proposition line.
					if (UnityEngine.Random.value > 0.95f)
					{
						list[j].AddScrollingNotification(this.endlessPropositions[UnityEngine.Random.Range(0, this.endlessPropositions.Length)], true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Locks story level buttons past the player's progress in the current interactable view. It
	/// returns early when MainDebug.UnlockAllLevels is set, for challenges 7 and 8, and for
	/// challenges whose ending has been displayed. "nope" stands for no progress.
	/// </summary>
	public void LockUnfinishedLevels()
	{
		if (MainDebug.UnlockAllLevels)
		{
			return;
		}
		string lastFinishedLevel = "nope";
		if (GameplayModifiers.CurrentChallenge == null)
		{
			lastFinishedLevel = (string)SaveManager.Instance.GetValue("highestfinishedLevel", "nope");
		}
		else
		{
			if (GameplayModifiers.CurrentChallenge.ID == 7 || GameplayModifiers.CurrentChallenge.ID == 8)
			{
				return;
			}
			if (GameplayModifiers.ChallengeProgressData.ContainsKey(GameplayModifiers.CurrentChallenge.ID))
			{
				if (GameplayModifiers.ChallengeProgressData[GameplayModifiers.CurrentChallenge.ID].EndingDisplayed)
				{
					return;
				}
				lastFinishedLevel = GameplayModifiers.ChallengeProgressData[GameplayModifiers.CurrentChallenge.ID].HighestFinishedLevelName;
			}
			else
			{
				lastFinishedLevel = "nope";
			}
		}
		Debug.Log(lastFinishedLevel);
		int num = 0;
		IEnumerable<SHGUIcommanderbutton> source = from c in (SHGUI.current.GetInteractableView() as SHGUIcommanderview).buttons
		where c is SHGUIcommanderbutton && c.LevelToBeLoaded != string.Empty
		select c;
		List<SHGUIcommanderbutton> list = source.ToList<SHGUIcommanderbutton>();
		int levelIndexByName = LevelSetup.GetLevelIndexByName(lastFinishedLevel);
		int num2 = 1;
		if (lastFinishedLevel != "nope")
		{
			foreach (SHGUIcommanderbutton shguicommanderbutton in list)
			{
				int levelIndexByName2 = LevelSetup.GetLevelIndexByName(shguicommanderbutton.LevelToBeLoadedName);
				if (levelIndexByName2 > levelIndexByName)
				{
					if (levelIndexByName2 > levelIndexByName + 1)
					{
						num2 = 0;
						break;
					}
					num2 = 1;
					break;
				}
			}
			// If the last finished level has no button, for example an intermission, the nearest
			// earlier listed level is used instead.
			num = list.FindIndex((SHGUIcommanderbutton btn) => btn.LevelToBeLoadedName == lastFinishedLevel);
			if (num == -1)
			{
				string nameOfLevelBeforeIntermission = this.GetLevelBeforeIntermission(lastFinishedLevel);
				num = list.FindIndex((SHGUIcommanderbutton btn) => btn.LevelToBeLoadedName == nameOfLevelBeforeIntermission);
			}
		}
		else
		{
			num = -1;
		}
		// The buttons up to one past the last finished index are unlocked. For example, last
		// finished at index 4 unlocks 0–5, and "nope" gives -1, which unlocks only index 0.
		for (int i = 0; i <= num + 1 && i < source.Count<SHGUIcommanderbutton>(); i++)
		{
			list[i].SetLocked(false);
		}
		if ((bool)SaveManager.Instance.GetValue("unlockEverything", false))
		{
			return;
		}
		// Unless unlockEverything is saved, every later button is locked, its prefix scrambled and
		// its data filled with 16 copies of a caret line. About 3% also get a locked flavour line.
		for (int j = num + 1 + 1; j < list.Count; j++)
		{
			list[j].SetLocked(true);
			string str = list[j].prefix.ToUpper();
			list[j].prefix = StringScrambler.GetScrambledString(str, 0.9f, "▀▄█▌▐░▒▓■▪01 ");
			str = "^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^^";
			str += str;
			str += str;
			str += str;
			str += str;
			list[j].data = StringScrambler.GetScrambledSimply(str);
			list[j].ButtonText = string.Concat(new string[]
			{
				list[j].prefix,
				"│",
				LocalizationAccessHelperExtensions.T("MENU_LOCKED8CHARS")
			});
			list[j].RefreshText();
			if (UnityEngine.Random.value > 0.97f)
			{
				list[j].AddScrollingNotification(this.lockedFlavours[UnityEngine.Random.Range(0, this.lockedFlavours.Length)], true);
			}
		}
	}

	/// <summary>
	/// Walks forward through LevelSetup.Levels, starting at the named level itself, until a scene
	/// file name matches a listed button. For example, from index 10, if index 11's scene is
	/// listed, that scene is returned. An empty string is returned once the walk passes the end.
	/// </summary>
	public string GetLevelAfterIntermission(string intermissionLevelName)
	{
		int num = 0;
		int num2 = -1;
		string nextLevelName = string.Empty;
		IEnumerable<SHGUIcommanderbutton> source = from c in (SHGUI.current.GetInteractableView() as SHGUIcommanderview).buttons
		where c is SHGUIcommanderbutton && c.LevelToBeLoaded != string.Empty
		select c;
		List<SHGUIcommanderbutton> list = source.ToList<SHGUIcommanderbutton>();
		while (num2 == -1)
		{
			if (LevelSetup.GetLevelIndexByLevelName(intermissionLevelName) + num >= LevelSetup.Levels.Count)
			{
				nextLevelName = string.Empty;
				break;
			}
			nextLevelName = LevelSetup.Levels[LevelSetup.GetLevelIndexByLevelName(intermissionLevelName) + num].SceneFileName;
			num2 = list.FindIndex((SHGUIcommanderbutton btn) => btn.LevelToBeLoaded == nextLevelName);
			num++;
		}
		return nextLevelName;
	}

	/// <summary>
	/// Uses the level's ID as an index into LevelSetup.Levels and walks backward, starting with the
	/// level itself, until a listed button has that unique name. Returns "nope" for an unknown
	/// level or when the walk passes index 0.
	/// </summary>
	public string GetLevelBeforeIntermission(string intermissionLevelName)
	{
		int num = 0;
		int num2 = -1;
		string nextLevelName = string.Empty;
		IEnumerable<SHGUIcommanderbutton> source = from c in (SHGUI.current.GetInteractableView() as SHGUIcommanderview).buttons
		where c is SHGUIcommanderbutton && c.LevelToBeLoaded != string.Empty
		select c;
		List<SHGUIcommanderbutton> list = source.ToList<SHGUIcommanderbutton>();
		LevelInfo levelInfoByUniqueSHName = LevelSetup.GetLevelInfoByUniqueSHName(intermissionLevelName);
		if (levelInfoByUniqueSHName == null)
		{
			return "nope";
		}
		while (num2 == -1)
		{
			if (levelInfoByUniqueSHName.ID + num < 0)
			{
				nextLevelName = "nope";
				break;
			}
			nextLevelName = LevelSetup.Levels[levelInfoByUniqueSHName.ID + num].UniqueSHName;
			num2 = list.FindIndex((SHGUIcommanderbutton btn) => btn.LevelToBeLoadedName == nextLevelName);
			num--;
		}
		return nextLevelName;
	}

	private const bool E3 = false;

	/// <summary>
	/// Set by ForceStart and consumed by the next view CreateViewFromNode builds.
	/// </summary>
	public bool AddToQueueMode;

	/// <summary>
	/// While true, which is the default, exploit items are skipped.
	/// </summary>
	public bool dontShowExploit = true;

	/// <summary>
	/// Guards ForceStart so it runs only once for this component.
	/// </summary>
	private bool started;

	/// <summary>
	/// Hides "last" items only when exploitExists is also true.
	/// </summary>
	public bool dontShowPlayLast;

	public static bool playingTreeDude;

	private SHGUIcommanderview createdView;

	/// <summary>
	/// ENDLESS folder button whose blinking marker is removed when the endless list opens.
	/// </summary>
	private SHGUIcommanderbutton EndlessUpdateButton;

	/// <summary>
	/// Folder to open right after the root when Settings.GoToSettings is set.
	/// </summary>
	private XElement settingsNode;

	/// <summary>
	/// Becomes true once an exploit item is built and is never reset in this class.
	/// </summary>
	private bool exploitExists;

	private string[] naggingFlavours;

	private string[] endlessPropositions;

	private string[] lockedFlavours;

	private List<string> callToActionEndlessTexts;

	/// <summary>
	/// Parsed FolderStructure tree. Its root is the menu's "C:\" view.
	/// </summary>
	public XDocument DATA;

	/// <summary>
	/// Parsed GameData, which supplies the Mods and Challenges sections.
	/// </summary>
	public XDocument GameData;

	public static bool piOSMenuOn = false;
}
