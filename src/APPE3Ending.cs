//the closing words of the demo, typed in the middle of the screen; it stays until the scene moves on

public class APPE3Ending : APPprompterlines {

	public APPE3Ending(string text)
		: base(text)
	{
		endingDelay = float.MaxValue;
	}
}
