/*
 * Handles the player's trigger contacts by the other collider's layer: coins on layer 11, boosters
 * on layer 17 and stage markers on layer 18. Each branch reuses pooled objects or calls into
 * _gameManager, and creates nothing.
 */
using UnityEngine;

public class PlayerColliderControl : MonoBehaviour
{

    public Rigidbody2D _rigidbody;
    public GameObject[] coinEffect;
    public GameManager _gameManager;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Takes the first inactive pooled coin. If every pooled coin is active, no coin appears
        // and no sound plays, but the touched coin is still hidden.
        if (coll.gameObject.layer == 11)
        {
            for (int x = 0; x < GameManager.me.introCoinPool.Count; x++)
            {
                if (GameManager.me.introCoinPool[x].activeSelf == false)
                {
                    GameManager.me.introCoinPool[x].transform.position = transform.position;
                    GameManager.me.introCoinPool[x].SetActive(true);
                    _gameManager.CoinSoundPlay();
                    break;
                }
            }
            coll.gameObject.SetActive(false);
            for (int x = 0; x < coinEffect.Length; x++)
            {
                if (coinEffect[x].activeSelf == false)
                {
                    coinEffect[x].SetActive(true);
                    break;
                }
            }
        }
        else if (coll.gameObject.layer == 17)
        {
            // The booster's speed is parsed from its GameObject name, so that name must be a
            // number. The velocity is replaced, not added to.
            _rigidbody.velocity = (Vector2)coll.transform.right * float.Parse(coll.gameObject.name);
            _gameManager.BoosterSoundPlay();
        }
        else if (coll.gameObject.layer == 18)
        {
            // Markers are told apart by exact object name; any other name on this layer does
            // nothing.
            if(coll.name == "CameraStopPos")
            {
                _gameManager._playerControl.CameraFollow(false);
                _gameManager.leftFlag.SetActive(false);
            }
            else if(coll.name == "Goal")
            {
                _gameManager._stageManager.StageClear();
                coll.gameObject.GetComponent<Animator>().SetTrigger("Goal");
            }

        }
    }
}
