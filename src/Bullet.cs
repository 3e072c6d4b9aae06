using UnityEngine;

public class Bullet : MonoBehaviour {

	public float Speed;
	Vector2 _direction, _ownerSpeed;

	/// <summary>
	/// Sets the bullet going along direction at its own Speed plus the speed of the one who fired it.
	/// </summary>
	public virtual void Initialize (GameObject owner, Vector2 direction, Vector2 ownerSpeed) {
		_direction = direction;
		_ownerSpeed = ownerSpeed;
	}

	// Update is called once per frame
	void Update () {
		transform.position += (_direction * Speed + _ownerSpeed) * Time.deltaTime;
	}
}
