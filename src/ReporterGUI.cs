/*
 * Forwards each OnGUI pass to the Reporter on this GameObject.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour {
	Reporter reporter ;


	void Awake (){
		reporter = this.gameObject.GetComponent<Reporter>();	
	}

	void OnGUI(){
		reporter.OnGUIDraw();
	}


}
