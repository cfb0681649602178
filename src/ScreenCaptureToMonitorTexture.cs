/*
 * Registers each instance by Name, where a later Awake with the same name replaces the earlier
 * entry. Each frame it copies the camera image into the global monitor texture. With
 * CaptureWithPostProcesses set, the copy comes from the image-effect source; otherwise it comes
 * from the active target after rendering.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenCaptureToMonitorTexture : MonoBehaviour
{
	public bool CaptureWithPostProcesses = false;
	private static Dictionary<string, ScreenCaptureToMonitorTexture> instances = new Dictionary<string, ScreenCaptureToMonitorTexture>();
	public static ScreenCaptureToMonitorTexture GetInstance(string instanceName = "MonitorCapture")
	{
		// An unregistered name gives null.
		if(instances.ContainsKey(instanceName))
		{
			return instances[instanceName];
		} else {
			return null;
		}
	}

	public string Name = string.Empty;

	public void Awake()
	{
		if(!instances.ContainsKey(Name))
		{
			instances.Add(Name, this);
		} else {
			instances[Name] = this;
		}
	}

	public void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		if(CaptureWithPostProcesses)
		{
			Graphics.Blit(source, GlobalShaderValueControl.Instance.GlobalMonitorTexture);
		}
		Graphics.Blit(source, destination);
	}

	public void OnPostRender()
	{
		if(!CaptureWithPostProcesses)
		{
			Graphics.Blit(RenderTexture.active, GlobalShaderValueControl.Instance.GlobalMonitorTexture);
		}
	}
}
