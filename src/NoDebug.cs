/*
 * Static debugging helpers: a log call that joins any number of objects into one message,
 * cross-shaped locators drawn with Debug.DrawLine, a sampled trajectory drawer and a centred GUI
 * box.
 */
using UnityEngine;

public class NoDebug {
	public static float sTrajectoryTime = 0;
	public static void Log(params object[] inObjects){
		string lStr = string.Empty;
		
		foreach(object lObj in inObjects){
			// Objects are joined with no separator, e.g. Log("x=", 3) prints x=3.
			lStr +=lObj;
		}
		
		Debug.Log( lStr );
	}
	
	public static void DrawLocator(Vector3 inPos, float inSize){
		DrawLocator(inPos,inSize,Color.green);
	}
	
	public static void DrawLocator(Vector3 inPos, float inSize, Color inColor){
		// Draws three lines of length inSize through the point, one along each axis.
		Debug.DrawLine(inPos+new Vector3(0,inSize*0.5f),inPos-new Vector3(0,inSize*0.5f),inColor);
		Debug.DrawLine(inPos+new Vector3(inSize*0.5f,0),inPos+new Vector3(inSize*-0.5f,0),inColor);
		Debug.DrawLine(inPos+new Vector3(0,0,inSize*0.5f),inPos-new Vector3(0,0,inSize*0.5f),inColor);
	}
	
	public static void DrawLocator(Transform inTransform, float inSize, Color inColor){
		DrawLocator(inTransform.position,inSize,inColor);

	}
	
	public static void DrawTrajectory(Vector3 inPos, Vector3 inVel, float inTime, Vector3 inGravity, Color inColor, bool inIsDrawPoint, float inPointTime, Color inPointColor, float inPointSize){
		float lDist = 9999.0f;
		
		float lPointerDist = 0.0f;
		
		Vector3 lLastPos  = inPos;
		
		Vector3 lLastPointerPos=inPos;
		
		// Steps time by 0.01 s in the static counter, which is reset to 0 after the loop; gravity
		// is subtracted, so a downward pull is passed as a positive-y vector.
		while(sTrajectoryTime<inTime){
			sTrajectoryTime+=0.01f;
			Vector3 lC = inPos + inVel * sTrajectoryTime - ( (inGravity*0.5f)*(sTrajectoryTime*sTrajectoryTime));
			
			Debug.DrawLine(lLastPos,lC,inColor );
			
			lDist+=(lC-lLastPos).magnitude;
			lLastPos = lC;
			
			if(inIsDrawPoint){
				Vector3 lPointerC = inPos + (inVel*inPointTime) * sTrajectoryTime - ( (inGravity*0.5f)*(sTrajectoryTime*sTrajectoryTime));
				
				lPointerDist+=(lPointerC-lLastPointerPos).magnitude;
				
				
				if(lPointerDist>inPointSize){
					
					DrawLocator( lPointerC, inPointSize, inPointColor );
					
					lPointerDist-=2;
				}
				
				lLastPointerPos=lPointerC;
			}
			
		}
		
		sTrajectoryTime=0;
		
	}
	
	public static void GuiBox(int inWidth, int inHeight, string inContent){
		// Centres the box, e.g. a 200-wide box on a 1024-wide screen starts at x 412.
		GUI.Box(new Rect( (Screen.width*0.5f) - (inWidth*0.5f), (Screen.height*0.5f) - (inHeight*0.5f), inWidth, inHeight),
		        inContent);
	}
}
