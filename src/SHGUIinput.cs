//a key as the terminal views see it; letters and other keys come as any

public enum SHGUIinput {
	none,
	up,
	down,
	left,
	right,
	enter,
	esc,
	any
}
