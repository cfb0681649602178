// Stand-in for the NodeCanvas plug-in: named variables that a graph's tasks share on one object.
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Framework
{
	public class Blackboard : MonoBehaviour
	{
		readonly Dictionary<string, object> variables = new Dictionary<string, object>();

		public void SetValue(string name, object value)
		{
			variables[name] = value;
		}
	}
}
