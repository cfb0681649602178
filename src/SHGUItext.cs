using System.Text;
using UnityEngine;

//a block of text (lines split by '\n') drawn from x,y; while fading, each character shows with the
//chance fade

public class SHGUItext : SHGUIview {

	public string text;

	//spaces overwrite what is below them too
	public bool DrawSpaces;
	//when not ' ', the back layer under the characters gets this colour
	public char backColor = ' ';

	//draws the text to the left of x instead of to the right
	bool fromRight;

	public SHGUItext(string Text, int X = 0, int Y = 0, char Col = 'w', bool stringformatting = true)
	{
		Init();

		// formatted texts come from data files, where a new line is written as "\n"
		if (stringformatting && Text != null)
			Text = Text.Replace("\\n", "\n");

		text = Text;
		x = X;
		y = Y;
		SetColor(Col);
	}

	public SHGUItext GoFromRight()
	{
		fromRight = true;
		return this;
	}

	public override void Redraw(int offx, int offy)
	{
		if (hidden)
			return;

		string[] lines = text.Split('\n');
		for (int j = 0; j < lines.Length; j++) {
			int startX = fromRight ? x - lines[j].Length : x;
			for (int i = 0; i < lines[j].Length; i++) {
				char c = lines[j][i];
				if ((c == ' ' && !DrawSpaces) || (fade < 1f && Random.value >= fade))
					continue;
				SHGUI.current.SetPixelFront(c, startX + offx + i, y + offy + j, color);
				if (backColor != ' ')
					SHGUI.current.SetPixelBack('█', startX + offx + i, y + offy + j, backColor);
			}
		}

		base.Redraw(offx, offy);
	}

	public int CountLines()
	{
		return text.Split('\n').Length;
	}

	//length of the first line
	public int GetLineLength()
	{
		return text.Split('\n')[0].Length;
	}

	public int GetLongestLineLength()
	{
		string[] lines = text.Split('\n');
		int longest = 0;
		for (int i = 0; i < lines.Length; i++) {
			longest = Mathf.Max(longest, lines[i].Length);
		}
		return longest;
	}

	//wraps the text at spaces so no line is longer than length; longer words are cut
	public SHGUItext BreakTextForLineLength(int length)
	{
		StringBuilder sb = new StringBuilder();
		string[] lines = text.Split('\n');
		for (int j = 0; j < lines.Length; j++) {
			if (j > 0)
				sb.Append('\n');
			int lineLength = 0;
			string[] words = lines[j].Split(' ');
			for (int i = 0; i < words.Length; i++) {
				string word = words[i];
				if (lineLength > 0 && lineLength + 1 + word.Length > length) {
					sb.Append('\n');
					lineLength = 0;
				} else if (i > 0) {
					sb.Append(' ');
					lineLength++;
				}
				while (word.Length > length) {
					sb.Append(word.Substring(0, length)).Append('\n');
					word = word.Substring(length);
				}
				sb.Append(word);
				lineLength += word.Length;
			}
		}
		text = sb.ToString();
		return this;
	}

	public SHGUItext CutTextForLineLength(int length)
	{
		string[] lines = text.Split('\n');
		for (int i = 0; i < lines.Length; i++) {
			if (lines[i].Length > length)
				lines[i] = lines[i].Substring(0, length);
		}
		text = string.Join("\n", lines);
		return this;
	}

	public SHGUItext CutTextForMaxLines(int maxLines)
	{
		string[] lines = text.Split('\n');
		if (lines.Length > maxLines)
			text = string.Join("\n", lines, 0, maxLines);
		return this;
	}

	//wraps the text to width and keeps the first height lines
	public SHGUItext BreakCut(int width, int height)
	{
		return BreakTextForLineLength(width).CutTextForMaxLines(height);
	}

	//pads every line so it sits in the middle of a line of the given length
	public SHGUItext CenterTextForLineLength(int length)
	{
		string[] lines = text.Split('\n');
		for (int i = 0; i < lines.Length; i++) {
			string line = lines[i].Trim();
			lines[i] = new string(' ', Mathf.Max(0, (length - line.Length) / 2)) + line;
		}
		text = string.Join("\n", lines);
		return this;
	}
}
