/*
 * Starts the endless lab run: after load and fade-in it finds an EndlessControl in the scene and
 * calls StartEndless on it inside a step.
 */
using UnityEngine;
using NodeCanvas.Framework;


	public class LevelTest59_LabEndless2FlowControl : LevelTimeline{

		void Start ()
		{
			Init();


			WaitForLevelLoad();
			
			StandardFadeIn(1f);

			
			// The lookup happens as Start runs, and the null check skips StartEndless when there
			// is none.
			EndlessControl control = GameObject.FindObjectOfType<EndlessControl>();
			
			ExecuteFunction(()=>
			
			
			
			{if (control != null){
			control.StartEndless();                      
			}
			}
			);
			
			
			


		}   
	}
