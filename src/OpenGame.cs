/*
 * Shows a "LEVEL n READY!!!" banner for the level saved under CurrentLevel. After two seconds it
 * slides the top panel up and the bottom panel down by 500 units together, then deactivates the
 * whole object half a second later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OpenGame : MonoBehaviour {

	public RectTransform _top,_bottom;
	public Text levelText;
	public float _time;

	// Use this for initialization
	void Start () {
		levelText.text = "LEVEL " + PlayerPrefs.GetInt ("CurrentLevel").ToString () + " READY!!!";
		StartCoroutine (Disable ());

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public IEnumerator Disable()
	{
		yield return new WaitForSeconds (2);
		StartCoroutine (MoveObject (_top,_top.position,new Vector3(_top.position.x,_top.position.y + 500,_top.position.z), 0.5f));
		StartCoroutine (MoveObject (_bottom,_bottom.position,new Vector3(_bottom.position.x,_bottom.position.y - 500,_bottom.position.z), 0.5f));

		yield return new WaitForSeconds (0.5f);

		// Deactivating the object also stops any of its coroutines still running.
		gameObject.SetActive (false);
	}

	IEnumerator MoveObject (RectTransform thisTransform, Vector3 startPos, Vector3 endPos, float time) {
		float i = 0.0f;
		// The rate comes from the _time field, not the time argument. With _time 0.5, i gains 2
		// per second and reaches 1 after about 0.5 s.
		float rate = 1.0f / _time;
		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			thisTransform.position = Vector3.Lerp(startPos, endPos, i);
			yield return null;
		}
	}

}
