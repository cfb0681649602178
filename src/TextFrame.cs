//one recorded frame of the terminal: the colour character of every cell, row by row

public class TextFrame {

	public string color;
}
