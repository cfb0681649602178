/// <summary>
/// Three alignments, with Left as the default value (0).
/// </summary>
public enum SHAlign {
	Left,
	Center,
	Right
}
