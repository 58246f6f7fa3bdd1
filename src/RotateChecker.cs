/*
 * Counts entries into colliders named Coll1. On entering one named Coll2, it passes the running
 * count to PlayerControl.PlusSocre when the count is above zero.
 */
using UnityEngine;

public class RotateChecker : MonoBehaviour {
    public int plusScore;
    public PlayerControl _playerControl;
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.name == "Coll1")
        {
            plusScore++;
        }
        else if (coll.name == "Coll2")
        {
            if (plusScore > 0)
            {
                _playerControl.PlusSocre(plusScore);
            }
        }
    }
}
