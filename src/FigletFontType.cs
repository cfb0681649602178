//figlet fonts, each read from src/Resources/Figlet/<name>.flf when the file is there

public enum FigletFontType {
	Banner3,
	Alphabet
}
