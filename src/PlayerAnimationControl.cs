/*
 * Forwards Step calls to the assigned PlayerControl's Step.
 */
using UnityEngine;

public class PlayerAnimationControl : MonoBehaviour {
    public PlayerControl _playerControl;

	public void Step () {
        _playerControl.Step();
	}
}
