// Stand-in for the NodeCanvas plug-in: the result of a node or task run.
namespace NodeCanvas
{
	public enum Status
	{
		Failure,
		Success,
		Running,
		Error
	}
}
