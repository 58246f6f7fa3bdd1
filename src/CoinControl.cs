/*
 * Flies a pooled coin toward the game manager's goal point each time it is enabled, then credits
 * one coin and deactivates when it meets layer 13.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinControl : MonoBehaviour
{
    private Vector3 direction;
    private Vector3 goalPos;
    public Rigidbody2D _rigidbody;
    private GameManager _gameManager;
    private WaitForSeconds delay = new WaitForSeconds(0.1f);

    private void Awake()
    {
        _gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
    }

    private void OnEnable()
    {
        StopCoroutine("GuideOn");
        _rigidbody.velocity = Vector2.zero;
        goalPos = _gameManager.coinGoalPos.position;
        direction = (goalPos - transform.position).normalized * 1.6f;
        StartCoroutine("GuideOn");
    }

    private IEnumerator GuideOn()
    {
        // Six steps, with i running from 10 down to 5, 0.1 s apart: the speed falls from 16 to 8
        // units per second, and 8 remains after the loop ends.
        for (int i = 10; i > 4; i--)
        {
            _rigidbody.velocity = direction * i;
            yield return delay;
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.layer == 13)
        {
            _gameManager.CoinCollectEffectOn();
            _gameManager.CoinUp(1);
            // Deactivating the object also stops the GuideOn coroutine, which OnEnable restarts.
            gameObject.SetActive(false);
            _gameManager.CoinIntroSoundPlay();
        }
    }
}
