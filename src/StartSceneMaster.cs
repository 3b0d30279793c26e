/*
 * Counts launches in PlayerPrefs and, after a one-second wait, loads the training room on the
 * first run and the menu on every later run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class StartSceneMaster : MonoBehaviour {

	void Start ()
	{
		// The counter is raised before the first-run check, so the first launch stores 1.
		PlayerPrefs.SetInt("SESSION_COUNTER", PlayerPrefs.GetInt("SESSION_COUNTER", 0) + 1);
		if (PlayerPrefs.GetInt("FirstRun", 0) == 0)
		{
			PlayerPrefs.SetInt("FirstRun", 1);
			LoadScene("trainRoom");
		}else{
			LoadScene("menu");
		}
	}

	public void LoadScene (string name)
	{
		StartCoroutine(LoadSceneCor(name));
	}

	IEnumerator LoadSceneCor (string name)
	{
		yield return StartCoroutine(CoroutineUtilities.WaitForRealTime(1));
		SceneManager.LoadSceneAsync(name);
	}
}
