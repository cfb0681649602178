namespace SHNodeCanvas
{
	/// <summary>
	/// Runs its children in order while they succeed; the first that fails fails the sequence.
	/// </summary>
	public class Sequencer : Selector
	{
		public Sequencer(params Leaf[] nodes)
			: base(true, nodes)
		{
		}
	}
}
