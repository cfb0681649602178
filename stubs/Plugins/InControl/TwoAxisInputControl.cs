// Stand-in for the InControl plug-in: a stick or direction pad as two axes.
namespace InControl
{
	public class TwoAxisInputControl
	{
		readonly InputControl x;
		readonly InputControl y;

		internal TwoAxisInputControl(InputControl x, InputControl y)
		{
			this.x = x;
			this.y = y;
		}

		public float X
		{
			get { return x.Value; }
		}

		public float Y
		{
			get { return y.Value; }
		}
	}
}
