/// <summary>
/// A time shifter whose modifier is whatever was last assigned, kept until Terminate; subclasses
/// override the setter to smooth it.
/// </summary>
public class InstantTimeShifter : ITimeShifter
{
	private bool _isTerminated = false;

	public InstantTimeShifter ()
	{
	}

	public virtual float CurrentTimeModifier { get; set; }

	public bool IsTerminated
	{
		get
		{
			return _isTerminated;
		}
	}

	public void Terminate()
	{
		_isTerminated = true;
	}

	public virtual void Reset (float v = 0)
	{
		CurrentTimeModifier = v;
	}

}
