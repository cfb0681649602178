using System.Text;
using UnityEngine;

//glitch characters for transitions; in a scrambled-simply text every '^' stands for a glitch
//character and the rest stays readable

public static class StringScrambler {

	const string glitchChars = "▀▄█▌▐░▒▓■▪";

	public static string filler = new string('^', 16);
	public static string longfiller = new string('^', 64);

	public static char GetGlitchChar()
	{
		return glitchChars[Random.Range(0, glitchChars.Length)];
	}

	public static string GetGlitchString(int length)
	{
		StringBuilder sb = new StringBuilder(length);
		for (int i = 0; i < length; i++) {
			sb.Append(GetGlitchChar());
		}
		return sb.ToString();
	}

	public static string GetScrambledSimply(string text)
	{
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++) {
			sb.Append(text[i] == '^' ? GetGlitchChar() : text[i]);
		}
		return sb.ToString();
	}

	//each visible character becomes one of chars with the chance amount (0..1)
	public static string GetScrambledString(string text, float amount, string chars)
	{
		StringBuilder sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++) {
			char c = text[i];
			if (c != ' ' && c != '\n' && Random.value < amount)
				c = chars[Random.Range(0, chars.Length)];
			sb.Append(c);
		}
		return sb.ToString();
	}
}
