/*
 * When a scene starts more than ten seconds after launch, tells the persistent logo whether a menu
 * or a level loaded.
 */
using UnityEngine;

public class LogoRemoover : MonoBehaviour {

	public bool menu;

	// Use this for initialization
	void Start () {
		if (Logo.instance != null && Time.time - Time.timeSinceLevelLoad > 10){
			if (menu){
				Logo.instance.MenuLoaded();
			} else {
				Invoke("Remove", 0);
			}
		}
	}
	
	void Remove(){
		Logo.instance.LevelLoaded();
	}
}
