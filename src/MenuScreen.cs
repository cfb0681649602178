/*
 * Builds a vertical, scrolling list of level buttons from the Level entries in the GameData XML
 * resource, then moves the list with keyboard or D-pad input. Start clones ButtonPrototype for
 * each level that is not an intermission and registers every level with LevelSetup. When
 * FillLevelsList is set, Start also locks the levels past the highest finished one, using names
 * read from SaveManager. Update eases the panel toward destX and destY each frame and keeps
 * ActiveButton selected while this is MainMenu's active screen. ActivateScreen and
 * SetFocusOnLastPlayedLevel choose which row is brought into view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

public abstract class MenuScreen : MonoBehaviour {
    public GameObject ButtonPrototype;
    /// <summary>
    /// Row spacing and scroll step; row n is scrolled into view at destY = -214 + n * 328 by the
    /// formula used in Start and ActivateScreen.
    /// </summary>
    public static float ButtonHeight = 328.0f;

    /// <summary>
    /// Counts only the buttons created, so intermissions do not advance it; it sets each button's
    /// row offset and the lower scroll limit.
    /// </summary>
    protected int levelCount;
    /// <summary>
    /// Update moves currentY toward this target, and each arrow press shifts it by one
    /// ButtonHeight.
    /// </summary>
    public float destY = -ButtonHeight/2.0f;
    protected float currentY = -ButtonHeight/2.0f;
    protected GameObject topButton;
    /// <summary>
    /// Eased like Y but with no per-frame clamp; setting destX from outside slides the panel
    /// sideways.
    /// </summary>
    public float destX = 1600.0f;
    protected float currentX = 1600.0f;
    public MenuScreen LeftScreen;
    public MenuScreen RightScreen;
    /// <summary>
    /// Buttons in XML order without intermissions; a button's index here is its row, used for both
    /// selection and scroll position.
    /// </summary>
    public List<Button> ButtonsList;
    public Button ActiveButton;
    public bool FillLevelsList;
    public bool SetFocusOnLastPlayed;
    public string xmlElementsToLoad = String.Empty;

    /// <summary>
    /// Makes ActivateScreen scroll to the active button only on its first call.
    /// </summary>
    private bool firstActivate = true;

    private void Start () {
        currentX = destX;
        currentY = destY;

        // Needs a TextAsset named GameData in Resources; levels are the Level elements under every
        // element named by xmlElementsToLoad.
        var levelDefinitionFile = Resources.Load<TextAsset>("GameData");

        var gameDataXML = XDocument.Parse(levelDefinitionFile.text);
        var levels = gameDataXML.Descendants(xmlElementsToLoad);

        var ParsedLevels = levels.Descendants("Level");

        if (FillLevelsList) {
            LevelSetup.Levels.Clear();
        }

        // ElementAt(0) throws if no Level elements were found, so at least one is required.
        var LastFinishedLevel = (string) SaveManager.Instance.GetValue("lastFinishedLevel", ParsedLevels.ElementAt(0).Attribute("scene").Value);

        foreach (var level in ParsedLevels) {
            var scene = level.Attribute("scene");
            var img = level.Attribute("image");
            var name = level.Attribute("name");

            // Levels with a scene go to the normal list only on a screen that fills it; every
            // other level goes through AddEndlessLevelInfo.
            if (FillLevelsList && scene != null) {
                LevelSetup.AddLevelInfo(level);
            } else {
                LevelSetup.AddEndlessLevelInfo(level);
            }

            // Intermissions are registered with LevelSetup above but get no button, which is why
            // later name lookups can miss them.
            if(level.Attribute("intermission") != null){
                continue;
            }
            var button = Instantiate(ButtonPrototype);
            // Every Level needs a name attribute; LockUnfinishedLevels and
            // SetFocusOnLastPlayedLevel find buttons by the name set here.
            button.name = level.Attribute("name").Value.T();
            if(name != null){
                button.GetComponentInChildren<Text>().text = name.Value;
            }

            button.transform.SetParent(transform, false);
            button.GetComponent<RectTransform>().localScale = Vector3.one;

            var buttonPosition = ButtonPrototype.GetComponent<RectTransform>().localPosition;
            // Example: the third button (levelCount 2) sits 656 units below the prototype.
            buttonPosition.y -= levelCount * ButtonHeight;
            button.GetComponent<RectTransform>().localPosition = buttonPosition;

            if(img != null){
                button.GetComponent<Image>().sprite = Resources.Load<Sprite>(img.Value);
            }

            if(scene != null){
                button.GetComponent<LevelButtonHandler>().levelFilename = scene.Value;
            }

            if(levelCount == 0){
                topButton = button;
            }
            ButtonsList.Add(button.GetComponent<Button>());
            if (FillLevelsList) {
                // Buttons start locked; LockUnfinishedLevels enables the reachable ones after the
                // loop.
                button.GetComponent<Button>().interactable = false;
            }


                levelCount++;
        }

        // Destroying the prototype after cloning means Start cannot build the list a second time.
        Destroy(ButtonPrototype);

        if (FillLevelsList) {
            LockUnfinishedLevels();
            // Selection starts on the last unlocked button, the furthest level that can be
            // reached.
            FindObjectOfType<EventSystem>().firstSelectedGameObject = ButtonsList.FindLast(btn => btn.interactable == true).gameObject;
            ActiveButton = ButtonsList.FindLast(btn => btn.interactable == true);

            if(SetFocusOnLastPlayed){
                SetFocusOnLastPlayedLevel();
            }

            // Sets both values, so the list jumps to the active row with no easing; example: index
            // 3 gives -214 + 984 = 770.
            destY = -1.0f * 107.0f*2+ButtonsList.IndexOf(ActiveButton)*ButtonHeight;
            currentY = destY;

        } else {
            // On a screen that does not fill the list, selection starts at the first row.
            FindObjectOfType<EventSystem>().firstSelectedGameObject = topButton;
            ActiveButton = ButtonsList[0];
        }


    }

    protected void Update () {
        // Moves a share of the remaining distance scaled by unscaled frame time, so the menu still
        // moves when time scale is zero, capped at 100 units per frame; example: 328 left, 0.02 s
        // frame, speed 10 gives 65.6.
        currentY += Mathf.Clamp((destY - currentY) / 1.0f * Time.unscaledDeltaTime * MainMenu.Instance.MenuMovementSpeed, -100, 100);
        currentX += (destX - currentX) / 1.0f * Time.unscaledDeltaTime * MainMenu.Instance.MenuMovementSpeed;

        var localPostiion = GetComponent<RectTransform>().localPosition;
        localPostiion.y = currentY;
        localPostiion.x = currentX;
        GetComponent<RectTransform>().localPosition = localPostiion;

        bool movedUpOrDown = false;

        // Triggered by an arrow key, or by a D-pad press on this frame through InControl; up only
        // moves while destY is above 0.
        if (Input.GetKeyDown(KeyCode.UpArrow) || (InControl.InputManager.ActiveDevice.DPadUp.IsPressed && InControl.InputManager.ActiveDevice.DPadUp.WasPressed))  {
            if (destY > (0.0f) && (MainMenu.Instance.ActiveScreen == this)) {
                movedUpOrDown = true;
                destY -= ButtonHeight;
                ActiveButton = ButtonsList[ButtonsList.IndexOf(ActiveButton)-1];

            }
        }

        if (Input.GetKeyDown(KeyCode.DownArrow) || (InControl.InputManager.ActiveDevice.DPadDown.IsPressed && InControl.InputManager.ActiveDevice.DPadDown.WasPressed))  {
            // Down stops at (levelCount - 2) * ButtonHeight, e.g. 984 for five buttons, and does
            // not move onto a locked button.
            if (destY < (levelCount-2) * ButtonHeight && MainMenu.Instance.ActiveScreen == this && ButtonsList[ButtonsList.IndexOf(ActiveButton)+1].interactable) {
                movedUpOrDown = true;
                destY += ButtonHeight;
                ActiveButton = ButtonsList[ButtonsList.IndexOf(ActiveButton)+1];
            }
        }
        // The double negation uses UnityEngine.Object's bool conversion, so this is false for a
        // null or destroyed button; setting the selection every frame keeps focus on ActiveButton.
        if (!!ActiveButton && MainMenu.Instance.ActiveScreen == this){
            FindObjectOfType<EventSystem>().SetSelectedGameObject(ActiveButton.gameObject);
        }

    }

    public void LockUnfinishedLevels() {
        // "nope" means nothing is finished yet, and then only index 0 is unlocked.
        var lastFinishedLevel = (string) SaveManager.Instance.GetValue("highestfinishedLevel", "nope");
        int indexForLevelThatShouldBeUnlocked = 0;
        Debug.Log(lastFinishedLevel);
        if(lastFinishedLevel != "nope") {
            indexForLevelThatShouldBeUnlocked = ButtonsList.FindIndex(btn => btn.name == lastFinishedLevel);
            // No button under that name means the level is an intermission, so the next level with
            // a button is tried first, then the previous one.
            if(indexForLevelThatShouldBeUnlocked == -1) {
                var nameOfLevelAfterIntermission = GetLevelAfterIntermission(lastFinishedLevel);
                if(nameOfLevelAfterIntermission == string.Empty) {
                    nameOfLevelAfterIntermission = GetLevelBeforeIntermission(lastFinishedLevel);
                }
                indexForLevelThatShouldBeUnlocked = ButtonsList.FindIndex(btn => btn.name == nameOfLevelAfterIntermission);

            }
        }

        Debug.Log(indexForLevelThatShouldBeUnlocked);
        // Unlocks rows 0 through the found index inclusive; example: index 2 enables three
        // buttons, while -1 enables none.
        for(var i = 0; i <= indexForLevelThatShouldBeUnlocked && i < ButtonsList.Count; i++) {
            ButtonsList[i].interactable = true;
        }

        // Drops the link to the right-hand screen while any level is still locked.
        if(ButtonsList.Any(btn => btn.interactable == false)) {
            RightScreen = null;
        }
    }

    /// <summary>
    /// Walks forward from the given level itself to the first level that has a button. Past the end
    /// it returns an empty string.
    /// </summary>
    public string GetLevelAfterIntermission(string intermissionLevelName) {
        int i = 0;
        int indexForLevelThatShouldBeUnlocked = -1;
        var nextLevelName = string.Empty;
        while (indexForLevelThatShouldBeUnlocked == -1) {
            // The index is looked up again on each pass, and offset 0 checks the named level
            // itself, so a level that has a button returns its own name.
            if(LevelSetup.GetLevelIndexByName(intermissionLevelName)+i >= LevelSetup.Levels.Count) {
                nextLevelName = string.Empty;
                break;
            }
            nextLevelName = LevelSetup.Levels[LevelSetup.GetLevelIndexByName(intermissionLevelName)+i].UniqueSHName;
            indexForLevelThatShouldBeUnlocked = ButtonsList.FindIndex(btn => btn.name == nextLevelName);
            i++;
        }
        return nextLevelName;
    }

    public string GetLevelBeforeIntermission(string intermissionLevelName) {
        int i = 0;
        int indexForLevelThatShouldBeUnlocked = -1;
        var nextLevelName = string.Empty;
        while (indexForLevelThatShouldBeUnlocked == -1) {
            // Walks backward from the level itself; running past index 0 gives "nope", which
            // matches no button name.
            if(LevelSetup.GetLevelIndexByName(intermissionLevelName)+i < 0) {
                nextLevelName = "nope";
                break;
            }
            nextLevelName = LevelSetup.Levels[LevelSetup.GetLevelIndexByName(intermissionLevelName)+i].UniqueSHName;
            indexForLevelThatShouldBeUnlocked = ButtonsList.FindIndex(btn => btn.name == nextLevelName);
            i--;
        }
        return nextLevelName;
    }

    /// <summary>
    /// Virtual so subclasses can extend it; the first call sets only destY, so, unlike in Start,
    /// the panel eases over to the active row.
    /// </summary>
    public virtual void ActivateScreen() {
        if (firstActivate) {
            firstActivate = false;
            //Put the list at conatining the Active Button if the active button is in the list
            destY = -1.0f * 107.0f*2+ButtonsList.IndexOf(ActiveButton)*ButtonHeight;
        }
    }

    public virtual void DeactivateScreen() {
    }

    private void deactivateScreenInternal() {
        // Targets row 0, which is -214.
        destY = -1.0f * 107.0f*2+0*ButtonHeight;
    }

    public void SetFocusOnLastPlayedLevel(){
        // The save holds the last played level's LevelInfo; its button bears the level's unique name.
        var lastPlayedLevel = (SaveManager.Instance.GetValue("lastPlayedLevel", null) as LevelInfo)?.UniqueSHName ?? "nope";
        int index = 0;
        Debug.Log(lastPlayedLevel);
        if(lastPlayedLevel != "nope") {
            index = ButtonsList.FindIndex(btn => btn.name == lastPlayedLevel);
            if(index == -1) {
                // An intermission has no button, so focus moves to the level right after it in
                // LevelSetup.Levels.
                var nameOfLevelAfterIntermission = LevelSetup.Levels[LevelSetup.GetLevelIndexByName(lastPlayedLevel)+1].UniqueSHName;
                index = ButtonsList.FindIndex(btn => btn.name == nameOfLevelAfterIntermission);
            }
        } else {
            // With no saved level, ActiveButton stays as Start chose it.
            return;
        }
        ActiveButton = ButtonsList[index];
    }

    /// <summary>
    /// Snaps only Y to its target; X keeps easing in Update.
    /// </summary>
    public void InstantScroll() {
        currentY = destY;
        var localPostiion = GetComponent<RectTransform>().localPosition;
        localPostiion.y = currentY;
        GetComponent<RectTransform>().localPosition = localPostiion;
    }
}
