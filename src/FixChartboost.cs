/*
 * On every GUI pass, draws an empty immediate-mode scroll view and keeps its scroll position.
 */
using UnityEngine;

public class FixChartboost : MonoBehaviour {


 public Vector2 scrollPosition = Vector2.zero;
 
 void OnGUI() {
     scrollPosition = GUI.BeginScrollView(new Rect (25,25,10000,100), scrollPosition, new Rect (0,0,400,400));
     GUI.EndScrollView();
   }
	

}
