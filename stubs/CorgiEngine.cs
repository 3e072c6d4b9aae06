// Stand-in for the Corgi Engine asset: only the character-controller members that src/ uses.
using UnityEngine;

namespace MoreMountains.CorgiEngine {

	public class CorgiController : MonoBehaviour {
		// The character's current velocity.
		public Vector2 Speed;
	}
}

// The character-controller component that StandBlock looks for on the player.
public class CharacterController2D : MonoBehaviour { }
