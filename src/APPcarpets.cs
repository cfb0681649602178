//a glitch view over the server tunnels (AppTunnelsServer keeps a place for one)

public class APPcarpets : SHGUIview {
}
