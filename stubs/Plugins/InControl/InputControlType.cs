// Stand-in for the InControl plug-in: the controls the game asks a device for by type.
namespace InControl
{
	public enum InputControlType
	{
		Action2,
		Start,
		Select
	}
}
