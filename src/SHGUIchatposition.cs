//where SHGUIchatpositioner keeps its chat window; the lower-case names are the same places

public enum SHGUIchatposition {
	Left,
	Center,
	Right,
	CenterOnlyX,
	left = Left,
	center = Center
}
