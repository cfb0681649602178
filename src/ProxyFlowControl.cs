/*
 * Sets up an endless run with InitEndless after load and fade-in, then adds KillemAllEnding as the
 * next step.
 */
using UnityEngine;
using NodeCanvas.Framework;

	public class ProxyFlowControl : LevelTimeline{
		void Start () {
			Init();
			
			WaitForLevelLoad();
			
			StandardFadeIn(1f);
			
			InitEndless();
			
			
			KillemAllEnding();
		}
	}
