/*
 * Calls PlayerControl.Die when a layer 10 collider enters this trigger, only while gameStart is
 * true.
 */
using UnityEngine;

/// <summary>
/// 죽음체크함.
/// </summary>
public class DieChecker : MonoBehaviour
{
    public PlayerControl _playerControl;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.layer == 10 && _playerControl._gameManager.gameStart)
        {
            Debug.Log("Die");
            _playerControl.Die();
        }
    }
}
