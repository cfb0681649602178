using UnityEngine;
using NodeCanvas.Framework;
using NodeCanvas.Framework.Internal;


	/// <summary>
	/// Endless variant: fade in, then endless mode.
	/// </summary>
	public class newMatrixLobbyFlowControlVariantEndless : LevelTimeline{

		void Start ()
		{
			Init();
		
			WaitForLevelLoad();
		
			StandardFadeIn(1f);
		
			InitEndless();
		}
	}
