// Stand-in for the usfxr sound synthesiser plug-in: keeps its settings; no sound is generated or played.
public class SfxrParams
{
	public string settings = string.Empty;
	public float masterVolume = 0.5f;

	public void SetSettingsString(string settings)
	{
		this.settings = settings;
	}
}

public class SfxrSynth
{
	public SfxrParams parameters = new SfxrParams();
	public int mutationCount;
	public float mutationAmount;

	public void CacheMutations(int count, float amount)
	{
		mutationCount = count;
		mutationAmount = amount;
	}

	public void Play()
	{
	}
}
