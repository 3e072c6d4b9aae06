/*
 * A platform that crumbles once a player touches it. A trigger from any collider carrying
 * CharacterController2D starts Break, which shows frame[1], then frame[2], and then hides the
 * block.
 */
using UnityEngine;
using System.Collections;

public class StandBlock : MonoBehaviour {

	public Sprite[] frame;
	public float _timeToBreak;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator Break()
	{
		// The block lasts 3 × _timeToBreak after contact, so 0.5 gives 1.5 s. frame needs at least
		// three entries.
		yield return new WaitForSeconds (_timeToBreak);
		GetComponent<SpriteRenderer> ().sprite = frame [1];
		yield return new WaitForSeconds (_timeToBreak);
		GetComponent<SpriteRenderer> ().sprite = frame [2];
		yield return new WaitForSeconds (_timeToBreak);

		gameObject.SetActive(false);
	}

	public virtual void OnTriggerEnter2D(Collider2D collider){
		CharacterController2D player = collider.GetComponent<CharacterController2D> ();

		if (player == null)
			return;

		StartCoroutine (Break ());

	}

}
