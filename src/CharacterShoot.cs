/*
 * Spawns bullets at a shoot point, either held back by a timer that advances on each call or fired
 * at once with a sound. Each bullet gets its owner, a right or left direction from the sign of the
 * horizontal scale, and the controller's speed.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

public class CharacterShoot : MonoBehaviour
{
	protected float _fireTimer = 0.0f;
	public float FireRate;
	public Transform shootPosition;
	public GameObject _bullet;
	protected CorgiController _controller;


	protected virtual void Start()
	{	
		// FireProjectile reads the speed from this controller, so Start must run before any shot.
		_controller = GetComponent<CorgiController>();
	}

	public virtual void ShootStart()
	{
		// With FireRate 0.2 at 60 fps, a shot comes about every 13 calls.
		_fireTimer += Time.deltaTime;
		if (_fireTimer > FireRate)
		{
			FireProjectile();
			_fireTimer = 0; 
		}
	}


	public virtual void ShootOnce()
	{
		AudioManager.Instance.PlayCharacterShoot ();
		FireProjectile();
		_fireTimer = 0;
	}


	protected virtual void FireProjectile()
	{
		Vector2 newVector = Vector2.right;
		if (transform.localScale.x > 0) {
			newVector = Vector2.right;
		} else {
			newVector = Vector2.left;
		}
		GameObject bullet = (GameObject)Instantiate (_bullet, shootPosition.position, transform.rotation);
		bullet.GetComponent<Bullet> ().Initialize (gameObject, newVector, _controller.Speed);
	}
}
