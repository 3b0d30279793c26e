/*
 * Keeps one in-game logo instance and cycles its letters, setting each letter's offset to 0 when
 * on or 2 when off after a random delay under about 0.033 unscaled seconds. Later duplicates are
 * destroyed in Awake.
 */
using UnityEngine;

public class LogoInGame : MonoBehaviour {

	public static LogoInGame instance;

	public GameObject[] letters;
	float lastTime;
	
	int actLetter;

	Vector3 offsets;
	
	float value;

	public bool on = true;

	void Update () {


		if (Time.unscaledTime - lastTime  > Random.value * 0.03333f) {
			letters[actLetter].GetComponent<RandomMovRot>().offset = on ? 0 + 0 : 0 + 2;
			lastTime = Time.unscaledTime;
			actLetter ++;
			if (actLetter >= letters.Length){
				actLetter = 0;
			}
		}
	}

	public void Activate(){
		on = true;
	}
	
	public void DeActivate(){
		on = false;
	}
	
	void Awake(){
		if (instance == null) {
			instance = this;
		} else {
			DestroyImmediate(gameObject);
		}
	}
}
