/*
 * Spawns one pooled coin here each time it is enabled, and hides its sprite objects at start.
 */
using UnityEngine;

public class CoinMaker : MonoBehaviour
{
    public GameObject[] sprite;

    private void Start()
    {
        for (var a = 0; a < sprite.Length; a++)
        {
            sprite[a].SetActive(false);
        }
    }

    private void OnEnable()
    {
        for (var a = 0; a < GameManager.me.coinPool.Count; a++)
        {
            if (!GameManager.me.coinPool[a].activeSelf)
            {
                GameManager.me.coinPool[a].transform.position = transform.position;
                GameManager.me.coinPool[a].SetActive(true);
                // Only one coin per enable; if every pooled coin is active, none is spawned.
                break;
            }
        }
    }
}
