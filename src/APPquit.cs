//the menu's quit.exe (FolderStructure names it): quits the game

public class APPquit : APPinstantquit {
}
