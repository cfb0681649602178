// Stand-in for the Rapid Tools runtime graph plug-in: keeps styles, logs and each log's latest values; draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Rapid.Tools
{
	public class GraphLogStyle
	{
		public string Name;
		public Color[] Colors;

		public GraphLogStyle(string name, params Color[] colors)
		{
			Name = name;
			Colors = colors;
		}
	}

	public class Graph
	{
		public static Graph Instance { get; private set; }

		public List<GraphLogStyle> Styles = new List<GraphLogStyle>();
		public Dictionary<string, float[]> Logs = new Dictionary<string, float[]>();
		public Dictionary<string, string> LastEvents = new Dictionary<string, string>();

		public static void Initialize()
		{
			if (Instance != null) return;
			Instance = new Graph();
			Instance.AddStyle(new GraphLogStyle("default", Color.white));
		}

		public static void Dispose()
		{
			Instance = null;
		}

		public static void Log(string name, params float[] values)
		{
			if (Instance != null && Instance.Logs.ContainsKey(name))
				Instance.Logs[name] = values;
		}

		public static void LogEvent(string name, string text, Color color)
		{
			if (Instance != null && Instance.Logs.ContainsKey(name))
				Instance.LastEvents[name] = text;
		}

		public void AddStyle(GraphLogStyle style)
		{
			Styles.Add(style);
		}

		public void CreateLog(string name, string[] valueNames, string styleName)
		{
			Logs[name] = new float[valueNames.Length];
		}
	}
}
