//sounds the terminal plays by name (see SHGUI.PlaySound)

public enum SHGUIsound {
	ping,
	redtick,
	incomingmessage,
	noescape,
	piOSLaunch
}
