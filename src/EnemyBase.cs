/*
 * Holds one flag, which reachedToPlayer sets and nothing in this class resets.
 */
using UnityEngine;

public class EnemyBase : MonoBehaviour {

	public bool hasReachedPlayer;

	public void reachedToPlayer() {
		hasReachedPlayer = true;
	}
}
