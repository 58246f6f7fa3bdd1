/*
 * Manages one rail segment that recolours itself whenever it is enabled. In game mode 0 it spawns
 * the next segment when the player enters its trigger. That segment comes from a pool in
 * GameManager.me, drawn at random from a band of pool indices that moves up as the distance score
 * grows, or from the tutorial pools while a tutorial runs. A RailMaker trigger disables the
 * segment, which makes it available again to the pool search.
 */
using UnityEngine;

public class RailControl : MonoBehaviour {
    public int tutorialNum;
    private GameManager _gameManager;
    public Transform flagPos;
    public int railNum;
    public SpriteRenderer[] railSprite_0;
    /// <summary>
    /// Subtracting this colour lowers only alpha, by 0.62, so a rail colour with alpha 1 gives
    /// masks at 0.38.
    /// </summary>
    Color alphaColor = new Color(0, 0, 0, 0.62f);
    public SpriteRenderer[] colorMask;
    private void Awake()
    {
        // Looked up by tag once in Awake. OnEnable relies on it already being set.
        _gameManager = GameObject.FindWithTag("GameManager").GetComponent<GameManager>();
    }

    int makeRailNum;
    private void OnEnable()
    {
        // Clearing makeBlock lets each reuse of a pooled segment spawn exactly one new segment.
        makeBlock = false;
        RailColorset();
        if (flagPos != null)
        {
            // Only segments with a flag point register one, so the manager holds the most recently
            // enabled one.
            _gameManager.flagPos = flagPos;
        }
    }

    void RailColorset()
    {
        for (int i = 0; i < railSprite_0.Length; i++)
        {
            railSprite_0[i].color = _gameManager.railColor[_gameManager.railColorNum];
        }
        for (int i = 0; i < colorMask.Length; i++)
        {
            colorMask[i].color = _gameManager.railColor[_gameManager.railColorNum] - alphaColor;
        }
    }
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Player")
        {
            if (_gameManager.gameMode == 0)
            {
                if (!makeBlock)
                {
                    // A tutorial value below 0 means normal play; 0 or above takes the tutorial
                    // branch.
                    if (_gameManager.tutorial < 0)
                    {
                        makeBlock = true;

                        // Each threshold on disScore - 123 moves the index band toward the end of
                        // the pool. For a pool of 30, disScore 200 gives 77, which is over 70, so
                        // the index is drawn from 12 to 20; Random.Range excludes its int upper
                        // bound.
                        if (_gameManager.disScore - 123 > 190)
                        {
                            makeRailNum = Random.Range((int)(GameManager.me.railPool.Length * 0.8f), GameManager.me.railPool.Length);
                        }
                        else if (_gameManager.disScore - 123 > 150)
                        {
                            makeRailNum = Random.Range((int)(GameManager.me.railPool.Length * 0.7f), GameManager.me.railPool.Length);
                        }
                        else if (_gameManager.disScore - 123 > 115)
                        {
                            makeRailNum = Random.Range((int)(GameManager.me.railPool.Length * 0.6f), (int)(GameManager.me.railPool.Length * 0.9f));
                        }
                        else if (_gameManager.disScore - 123 > 95)
                        {
                            makeRailNum = Random.Range((int)(GameManager.me.railPool.Length * 0.5f), (int)(GameManager.me.railPool.Length * 0.8f));
                        }
                        else if (_gameManager.disScore - 123 > 70)
                        {
                            makeRailNum = Random.Range((int)(GameManager.me.railPool.Length * 0.4f), (int)(GameManager.me.railPool.Length * 0.7f));
                        }
                        else if (_gameManager.disScore - 123 > 50)
                        {
                            makeRailNum = Random.Range((int)(GameManager.me.railPool.Length * 0.3f), (int)(GameManager.me.railPool.Length * 0.6f));
                        }
                        else if (_gameManager.disScore - 123 > 25)
                        {
                            makeRailNum = Random.Range((int)(GameManager.me.railPool.Length * 0.2f), (int)(GameManager.me.railPool.Length * 0.5f));
                        }
                        else if (_gameManager.disScore - 123 > 15)
                        {
                            makeRailNum = Random.Range((int)(GameManager.me.railPool.Length * 0.1f), (int)(GameManager.me.railPool.Length * 0.4f));
                        }
                        else if (_gameManager.disScore - 123 > 5)
                        {
                            makeRailNum = Random.Range((int)(GameManager.me.railPool.Length * 0.1f), (int)(GameManager.me.railPool.Length * 0.3f));
                        }
                        else
                        {
                            makeRailNum = Random.Range(0, (int)(GameManager.me.railPool.Length * 0.2f));
                        }
                        // Avoids repeating this segment's own index by stepping to a neighbour: up
                        // when below 22, down from 22 on.
                        if (makeRailNum == railNum)
                        {
                            if (makeRailNum < 22)
                            {
                                makeRailNum++;
                            }
                            else
                            {
                                makeRailNum--;
                            }
                        }
                        // Places the first inactive instance of the chosen type 24 units to the
                        // right. If every instance is active, nothing spawns.
                        for (int i = 0; i < GameManager.me.railPool[makeRailNum].railPool.Count; i++)
                        {
                            if (!GameManager.me.railPool[makeRailNum].railPool[i].activeSelf)
                            {
                                GameManager.me.railPool[makeRailNum].railPool[i].transform.position = transform.position + makeRailPos;
                                GameManager.me.railPool[makeRailNum].railPool[i].SetActive(true);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Tutorial(tutorialNum) runs before the pool index is read, so the pool
                        // follows whatever tutorial value that call leaves.
                        _gameManager.Tutorial(tutorialNum);
                        makeBlock = true;
                        for (int i = 0; i < GameManager.me.tutorialRailPool[_gameManager.tutorial].tutorialRailPool.Count; i++)
                        {
                            if (!GameManager.me.tutorialRailPool[_gameManager.tutorial].tutorialRailPool[i].activeSelf)
                            {
                                GameManager.me.tutorialRailPool[_gameManager.tutorial].tutorialRailPool[i].transform.position = transform.position + makeRailPos;
                                GameManager.me.tutorialRailPool[_gameManager.tutorial].tutorialRailPool[i].SetActive(true);
                                break;
                            }
                        }
                    }
                }
            }
        }
        else if (coll.tag == "RailMaker")
        {
            if (_gameManager.gameMode == 0)
            {
                // Only mode 0 recycles segments this way.
                gameObject.SetActive(false);
            }
        }
    }
    bool makeBlock;
    Vector3 makeRailPos = new Vector3(24, 0, 0);
}
