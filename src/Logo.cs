/*
 * Keeps a single logo at a fixed camera-space position, moving its letters in or out one at a time
 * and fading a background toward bgValue. Scene scripts call LevelLoaded, MenuLoaded and
 * LevelEnded to switch between showing the logo over a background and hiding it. The delayed
 * follow-ups use unscaled invokes.
 */
using UnityEngine;

[DefaultExecutionOrder(150)]
public class Logo  : MonoBehaviour {

	public static Logo instance;

	Vector3 pos;

	public GameObject[] letters;
	public GameObject backGround;
	Material bgMat;

	float lastTime;

	int actLetter;

	Vector3 offsets;

	float value;

	public float bgValue = 1;
	float trueBGValue = 1;
	
	public bool on = true;

	float camFov = 40;
	
	// Use this for initialization
	void Start () {
		pos = Camera.main.transform.InverseTransformPoint (transform.position);
		bgMat = backGround.GetComponent<Renderer> ().material;
	}
	
	// Update is called once per frame
	void LateUpdate () {


		// Each letter gets its turn after a random delay of up to a third of a second; it gets
		// offset 0 when on and 2 when off.
		if (Time.unscaledTime - lastTime  > Random.value * 0.3333f) {
			letters[actLetter].GetComponent<RandomMovRot>().offset = on ? 0 + 0 : 0 + 2;
			lastTime = Time.unscaledTime;
			actLetter ++;
			if (actLetter >= letters.Length){
				actLetter = 0;
			}
		}

		transform.position = Camera.main.transform.TransformPoint (pos);

		Camera.main.fieldOfView = camFov;

		if (Mathf.Abs (trueBGValue - bgValue) > 0.01) {
			// Moves toward bgValue at 1.5 per unscaled second and snaps once it is within 0.01.
			trueBGValue -= Mathf.Sign( trueBGValue - bgValue) * Time.unscaledDeltaTime * 1.5f;
		} else {
			trueBGValue = bgValue;
		}
		
		bgMat.SetFloat ("_Mod", trueBGValue);

		// The background renderer is hidden once the value is effectively 1.
		if (trueBGValue >= 0.99) {
			backGround.GetComponent<Renderer>().enabled = false;
		} else {
			backGround.GetComponent<Renderer> ().enabled = true;
		}
	}

	public void Activate(){

		if (!on)
			AkSoundEngine.PostEvent ("logoIn", gameObject);

		camFov = 40;
		on = true;
	}

	public void DeActivate(){

		if (on)
			AkSoundEngine.PostEvent ("logoOut", gameObject);
			
		on = false;
	}

	public void LevelLoaded(){
		trueBGValue = 0;
		bgValue = 0;
		DeActivate ();
		this.InvokeUnscaled(LevelLoadedBG, 2);

		camFov = 40;
	}

	void LevelLoadedBG(){
		camFov = 60;
		trueBGValue = 0;
		bgValue = 1;
	}

	public void MenuLoaded(){
		trueBGValue = 1;
		bgValue = 1;
	}

	public void LevelEnded(){
		bgValue = 0;
		this.InvokeUnscaled(Activate, 0.5f);
	}

	void Awake(){
		if (instance == null) {
			instance = this;
		} else {
			DestroyImmediate(gameObject);
		}
	}

}
