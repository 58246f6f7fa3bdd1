/*
 * Drives a 2D skateboarder with Unity physics and reports scores and deaths to the game manager.
 * FixedUpdate turns the held-input flag set by Move into torque and force, and the land flag
 * decides whether ground or air handling applies. Rail collisions set land through LandTrue and
 * clear it through the delayed LandFalse coroutine. While airborne, a RotateChecker counts trigger
 * hits and reports them through PlusSocre; on landing, LandTrue banks that count, doubled when
 * LandScoreCheck's reflected ray finds the landing checker. Die swaps in the diePlayer copy,
 * Revive and Reset restore the live body, and the sprite setters dress five renderer sets alike.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerControl : MonoBehaviour {
    public Rigidbody2D _rigidbody;
    public GameManager _gameManager;
    public float speed;
    public float maxSpeed;
    public float landForce;
    /// <summary>
    /// Each bonus array is read at indices 0 and 1, and both values are added to the matching base
    /// value, so each array needs at least two entries. PlayerBoardSet and PlayerAccessoriSet fill
    /// slot 0 from the shop ratings.
    /// </summary>
    public float[] bonusSpeed;
    public float[] bonusMaxSpeed;
    public float[] bonusRotateSpeed;
    public float[] bonusRotateMaxSpeed;
    public float[] bonusAirRotateSpeed;
    public float airSpeed;
    public float airMaxSpeed;
    public float rotateSpeed;
    public float airRotateSpeed;
    public int rotateMaxSpeed;
    /// <summary>
    /// True while touching a rail. LandTrue sets it, LandFalse clears it, and FixedUpdate reads it
    /// to choose ground or air handling.
    /// </summary>
    public bool land;
    public AudioSource boardSound;
    public Animator _animator;
    public Image touchImage;
    /// <summary>
    /// Held-input flag written by Move. It only changes while gameStart is true.
    /// </summary>
    public bool goStop;
    public Transform cameraPos;
    public Animator cameraPos_y_Animator;
    /// <summary>
    /// X position of the last scored landing. PlusSocre ignores reports until the player is right
    /// of it, and Reset puts it back at -0.7.
    /// </summary>
    float plusScorePos_x;
    public Animator cameraPosAnimator;
    public Transform camerapos_y;
    public RotateChecker _rotateChecker;
    public Text plusScoreLabel;
    public Text landPlusScoreLabel;
    /// <summary>
    /// Count handed over by RotateChecker through PlusSocre and banked by LandTrue on the next
    /// landing.
    /// </summary>
    public int plusScore;
    Vector2 reflVec;
    bool landScorePlus;
    public GameObject landEffect;
    public GameObject diePlayer;
    public Rigidbody2D[] diePlayerRigidgody;
    /// <summary>
    /// Reset poses each diePlayerBodys entry from the diePlayerBodysTransform entry at the same
    /// index, so the reference array must be at least as long.
    /// </summary>
    public Transform[] diePlayerBodys;
    public Transform[] diePlayerBodysTransform;
    public GameObject boardEffect;
    /// <summary>
    /// Respawn point used by Revive. It is refreshed each time the player enters a RailMaker
    /// trigger.
    /// </summary>
    public Vector2 revivePos;
    int testNum;
    /// <summary>
    /// All five renderer arrays share one slot layout: 0 hair, 1-5 top, 6-7 bottom, 8-11 lower
    /// bottom pieces and shoes, 12 board. Each array needs at least 13 entries.
    /// </summary>
    public SpriteRenderer[] playerSpriteRenderer;
    public SpriteRenderer[] diePlayerSpriteRenderer;
    public SpriteRenderer[] playerMaskSpriteRenderer;
    public SpriteRenderer[] diePlayerMaskSpriteRenderer;
    public SpriteRenderer[] playerPreviewSpriteRenderer;
    public Sprite[] hairSprite;
    public Sprite[] topSprite_0;
    public Sprite[] topSprite_1;
    public Sprite[] topSprite_2;
    public Sprite[] topSprite_3;
    public Sprite[] topSprite_4;
    public Sprite[] bottomSprite_0;
    public Sprite[] bottomSprite_1;
    public Sprite[] bottomSprite_2;
    public Sprite[] bottomSprite_3;
    public Sprite[] shoesSprite_0;
    public Sprite[] shoesSprite_1;
    public Sprite[] boardSprite;
    /// <summary>
    /// Per-star multipliers, applied to the shop ratings minus one in PlayerBoardSet and
    /// PlayerAccessoriSet.
    /// </summary>
    public float speedStarValue;
    public float speedStarRotateValue;
    public float rotateStarValue;
	void Awake ()
    {
        // The loop is started by name and keeps refreshing the animator while this object stays
        // active.
        StartCoroutine("LateUpdateCoroutine");
    }
    IEnumerator LateUpdateCoroutine()
    {
        while(true)
        {
            if (_gameManager.gameStart)
            {
                // Playback speed rises with velocity: at 9 units per second the animator runs at
                // 2x, at 18 at 3x. It is refreshed every 0.1 s, not every frame.
                _animator.speed = 1 + _rigidbody.velocity.magnitude / 9;
                _animator.SetFloat("Speed", _rigidbody.velocity.magnitude);
            }
            yield return lateUpdateDelay;
        }
    }
    /// <summary>
    /// Cached, so each loop pass reuses one wait object.
    /// </summary>
    WaitForSeconds lateUpdateDelay = new WaitForSeconds(0.1f);
    void FixedUpdate()
    {
        // Holding input fills the touch gauge and drives forward push on the rail or spin in the
        // air. Releasing it drains the gauge and levels the board while airborne.
        if (goStop)
        {
            // The gauge fills by 0.1 per physics step, so it goes from empty to full in ten steps.
            // It drains by 0.08, which takes thirteen steps from full.
            if (touchImage.fillAmount < 1)
            {
                touchImage.fillAmount += 0.1f;
            }

            if (land)
            {
                if (_rigidbody.velocity.magnitude < 0.5f)
                {
                    // This reads the quaternion's z component, not an angle. For a pure z
                    // rotation, z is the sine of half the angle, so 0.26 is about 30 degrees of
                    // counterclockwise tilt. Below that, a nearly stopped board gets a small
                    // counterclockwise torque.
                    if (transform.rotation.z < 0.26f)
                    {
                        _rigidbody.AddTorque(5);
                    }
                }
                
                // Force is added only below the combined speed cap. It runs along the board's
                // facing, plus landForce pressing toward the surface below the board.
                if (_rigidbody.velocity.magnitude < maxSpeed + bonusMaxSpeed[0] + bonusMaxSpeed[1])
                {
                    _rigidbody.AddForce(transform.right * (speed + bonusSpeed[0] + bonusSpeed[1]) + -transform.up * landForce); //속도 증가
                }
            }
            else
            {
                
                // angularVelocity is signed, so this caps only counterclockwise spin, matching the
                // positive torque added.
                if (_rigidbody.angularVelocity < rotateMaxSpeed + bonusRotateMaxSpeed[0] + bonusRotateMaxSpeed[1])
                {
                    _rigidbody.AddTorque(rotateSpeed + bonusRotateSpeed[0] + bonusRotateSpeed[1]);
                }
            }
        }
        else
        {
            if (touchImage.fillAmount > 0)
            {
                touchImage.fillAmount -= 0.08f;
            }
            if (!land)
            {
                // transform.right.y above 0.1 means the nose points up, so clockwise torque is
                // added; below -0.1 the torque is reversed. Between the two limits no torque is
                // added, which leaves a dead zone.
                if (transform.right.y > 0.1f)
                {
                    _rigidbody.AddTorque(-airRotateSpeed - bonusAirRotateSpeed[0] - bonusAirRotateSpeed[1]);
                }
                else if (transform.right.y < -0.1f)
                {
                    _rigidbody.AddTorque(airRotateSpeed + bonusAirRotateSpeed[0] + bonusAirRotateSpeed[1]);
                }
            }
        }

        if (!land)
        {
            // The air push caps only horizontal velocity and applies whether or not input is held.
            if (_rigidbody.velocity.x < airMaxSpeed)
            {
                _rigidbody.AddForce(Vector2.right * airSpeed);
            }

            // Each airborne step lowers the volume by 0.03 and raises the pitch by 0.2. Both
            // values are overwritten from speed once land is true again.
            boardSound.volume -= 0.03f;
            boardSound.pitch += 0.2f;
        }
        else
        {
            // On the rail the sound follows speed: at 12 units per second the volume is 0.2 and
            // the pitch 2.2.
            boardSound.volume = _rigidbody.velocity.magnitude / 60;
            boardSound.pitch = 1 + _rigidbody.velocity.magnitude / 10;
        }
    }
    public void Move(bool move)
    {
        // Input is ignored while gameStart is false, for example after Die clears it.
        if (_gameManager.gameStart)
        {
            goStop = move;

            _animator.SetBool("Move", move);
        }
    }
    private void OnCollisionStay2D(Collision2D coll)
    {
        // Continued contact cancels any pending LandFalse and keeps land true, so a separation
        // shorter than LandFalse's waits never counts as leaving the rail.
        if (coll.gameObject.tag == "Rail")
        {
            StopCoroutine("LandFalse");
            LandTrue();
        }
    }
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Rail")
        {
            StopCoroutine("LandFalse");
            LandTrue();
            // First contact also clears the checker's count and hides the checker. LandTrue runs
            // before this, so it has already banked plusScore.
            _rotateChecker.plusScore = 0;
            _rotateChecker.gameObject.SetActive(false);
        }
    }
    private void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Rail")
        {
            // Stopping before starting leaves at most one pending LandFalse. Leaving the rail
            // therefore takes effect a fixed time after the last exit.
            StopCoroutine("LandFalse");
            StartCoroutine("LandFalse");
        }
    }
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "RailMaker")
        {
            // The respawn point sits at a fixed offset of (7.5, -1.9) from the RailMaker trigger's
            // position.
            revivePos = coll.transform.position + revivePosValue;
        }
    }
    Vector3 revivePosValue = new Vector3(7.5f, -1.9f, 0);
    /// <summary>
    /// Leaves the rail in two steps. After 0.01 s both counts are zeroed and the RotateChecker is
    /// enabled. After another 0.02 s, land turns false and the centre of mass moves to its jump
    /// value. Any rail contact during either wait stops the coroutine before land changes.
    /// </summary>
    IEnumerator LandFalse()
    {
        yield return landDelay0;
        
        _rotateChecker.plusScore = 0;
        plusScore = 0;
        _rotateChecker.gameObject.SetActive(true);
        yield return landDelay1;

        cameraPos_y_Animator.SetBool("Jump", true);
        _rigidbody.centerOfMass = jumpCenterOfMass;
        land = false;
        _animator.SetBool("Land", land);
    }
    WaitForSeconds landDelay0 = new WaitForSeconds(0.01f);
    WaitForSeconds landDelay1 = new WaitForSeconds(0.02f);
    /// <summary>
    /// The centre of mass sits lower on the rail (-0.17) than in the air (-0.03). LandTrue and
    /// LandFalse switch between the two values.
    /// </summary>
    Vector2 jumpCenterOfMass = new Vector2(0, -0.03f);
    Vector2 landCenterOfMass = new Vector2(0, -0.17f);
    void LandTrue()
    {
        // The land guard means repeated Enter and Stay calls bank a score only once per landing.
        if (!land)
        {
            _rigidbody.centerOfMass = landCenterOfMass;
            
            cameraPos_y_Animator.SetBool("Jump", false);
            land = true;
            _animator.SetBool("Land", land);

            // A matching landing adds double: 3 counts give 6 points and sound index 5, and from 5
            // counts upward the sound is fixed at 7. Any other landing adds the raw count.
            if (plusScore > 0)
            {
                // Recording the landing x here makes PlusSocre reject reports until the player
                // moves past this point.
                plusScorePos_x = transform.position.x;

                LandScoreCheck();
                if (landScorePlus)
                {
                    _gameManager.PlusSocre(plusScore * 2);
                    if (plusScore < 5)
                    {
                        _gameManager.PlusScoreSoundPlay((plusScore * 2) - 1);
                    }
                    else
                    {
                        _gameManager.PlusScoreSoundPlay(7);
                    }
                    _gameManager.LandSoundPlay();
                }
                else
                {
                    _gameManager.PlusSocre(plusScore);
                }
                plusScore = 0;
            }
        }
    }
    Vector2 cameraPosVector = new Vector2(-4, 0);
    /// <summary>
    /// Attaching parents the camera anchor to camerapos_y at local (-4, 0) and lets its animator
    /// run. Detaching moves the anchor under objectBox with the animator off, keeping its world
    /// position, so it stays where the player left it.
    /// </summary>
    public void CameraFollow(bool OnOff)
    {
        if (OnOff)
        {
            cameraPos.SetParent(camerapos_y);
            cameraPos.localPosition = cameraPosVector;
            cameraPosAnimator.enabled = true;
        }
        else
        {
            cameraPosAnimator.enabled = false;
            cameraPos.SetParent(_gameManager.objectBox);
        }
    }
    public void PlusSocre(int num)
    {
        // RotateChecker passes its running count, so each call replaces plusScore rather than
        // adding to it; reports of 1 then 2 leave 2. The sound index is num - 1, held at 7 from 9
        // upward.
        if (transform.position.x > plusScorePos_x)
        {
            plusScore = num;
            plusScoreLabel.text = "+" + num.ToString();
            // Turning the label off and on again makes any OnEnable behaviour on it run again for
            // each new count.
            plusScoreLabel.gameObject.SetActive(false);
            plusScoreLabel.gameObject.SetActive(true);
            
            if (num < 9)
            {
                _gameManager.PlusScoreSoundPlay(num - 1);
            }
            else
            {
                _gameManager.PlusScoreSoundPlay(7);
            }
        }
    }

    int layermask = 1 << 10; // Rail 레이어에 대해서만 충돌 판정
    int layermaskPlayer = 1 << 16;

    RaycastHit2D[] hit = new RaycastHit2D[2];
    void LandScoreCheck()
    {
        // Starts false, so a miss on either ray leaves a plain landing.
        landScorePlus = false;

        // Casts up to 100 units below the board, against the rail layer only.
        hit[0] = Physics2D.Raycast(transform.position, -transform.up, 100, layermask);
        Debug.DrawRay(transform.position, -transform.up, Color.red);
        if (hit[0].collider != null)
        {
            // 입사벡터를 충돌시킨 콜라이더에 대한 수직벡터로 투영하여 반사벡터를 구한다.
            reflVec = Vector2.Reflect(-transform.up, hit[0].normal); 
                                                                           
            // The reflected ray starts at the hit point and uses the layer-16 mask. On a level
            // rail the normal points straight up, so the reflection points back up toward the
            // player. The bonus requires the first collider it meets to be named LandScoreChecker.
            hit[1] = Physics2D.Raycast(hit[0].point, reflVec.normalized, 100, layermaskPlayer);

            if (hit[1].collider != null)
            {
                if (hit[1].collider.name == "LandScoreChecker")
                {
                    // Shows the doubled value before LandTrue adds it, and hides the plain count
                    // label.
                    landPlusScoreLabel.text = "+" + (plusScore * 2);
                    plusScoreLabel.gameObject.SetActive(false);
                    landPlusScoreLabel.gameObject.SetActive(false);
                    landPlusScoreLabel.gameObject.SetActive(true);
                    landScorePlus = true;
                    landEffect.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Restores the live player after a death. It restarts the board effect, poses each diePlayer
    /// part from its reference transform, hides the diePlayer copy at the animator's position and
    /// shows the animated body. plusScorePos_x returns to -0.7, so reports count again anywhere
    /// right of that point.
    /// </summary>
    public void Reset()
    {
        touchImage.fillAmount = 0;

        _animator.speed = 1;

        boardEffect.SetActive(false);
        boardEffect.SetActive(true);

        for (int i = 0; i < diePlayerBodys.Length; i++)
        {
            diePlayerBodys[i].localPosition = diePlayerBodysTransform[i].localPosition;
            diePlayerBodys[i].localRotation = diePlayerBodysTransform[i].localRotation;
        }
        diePlayer.gameObject.SetActive(false);
        diePlayer.transform.position = _animator.transform.position;
        diePlayer.transform.localRotation = diePlayerBodysTransform[0].localRotation;
        _animator.gameObject.SetActive(true);

        _animator.SetFloat("Speed", 0);

        plusScorePos_x = -0.7f;
    }
    public void Die()
    {
        // Does nothing unless the game is running, so a hit after death is ignored. Every branch
        // hides the live body, shows the diePlayer copy in its place with 60% of the player's
        // velocity on each part, and freezes the rigidbody; the branches differ in the follow-up.
        if (_gameManager.gameStart)
        {
            if (_gameManager.gameMode == 0)
            {
                // In mode 0, a tutorial value above 0 runs the tutorial failure flow. A value of 0
                // or below ends the run through GameOver and mutes the music.
                if (_gameManager.tutorial > 0)
                {
                    touchImage.fillAmount = 0;
                    _gameManager._uiManager.OpenWindowSet(-1);
                    _gameManager.moveButton.SetActive(false);
                    _gameManager.gameStart = false;
                    _gameManager._cameraControl.Shake();
                    _gameManager.DieSoundPlay();
                    _animator.gameObject.SetActive(false);
                    diePlayer.transform.position = _animator.transform.position;
                    diePlayer.transform.rotation = transform.rotation;
                    diePlayer.SetActive(true);
                    for (int i = 0; i < diePlayerRigidgody.Length; i++)
                    {
                        diePlayerRigidgody[i].velocity = _rigidbody.velocity.x * 0.6f * Vector2.right + _rigidbody.velocity.y * 0.6f * Vector2.up;
                    }
                    _rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;

                    //튜토리얼실패 로직.
                    StartCoroutine("TutorialDieCoroutine");
                }
                else
                {
                    touchImage.fillAmount = 0;
                    _gameManager._uiManager.OpenWindowSet(-1);
                    _gameManager.moveButton.SetActive(false);
                    _gameManager.gameStart = false;
                    _gameManager.GameOver();
                    _gameManager._cameraControl.Shake();
                    _gameManager.DieSoundPlay();
                    _gameManager._uiManager.MusicOnOff(false);
                    _animator.gameObject.SetActive(false);
                    diePlayer.transform.position = _animator.transform.position;
                    diePlayer.transform.rotation = transform.rotation;
                    diePlayer.SetActive(true);
                    for (int i = 0; i < diePlayerRigidgody.Length; i++)
                    {
                        diePlayerRigidgody[i].velocity = _rigidbody.velocity.x * 0.6f * Vector2.right + _rigidbody.velocity.y * 0.6f * Vector2.up;
                    }
                    _rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
                }
            }
            else if (_gameManager.gameMode == 1)
            {
                touchImage.fillAmount = 0;
                _gameManager._uiManager.OpenWindowSet(-1);
                _gameManager.moveButton.SetActive(false);
                _gameManager.gameStart = false;
                _gameManager._cameraControl.Shake();
                _gameManager.DieSoundPlay();
                _animator.gameObject.SetActive(false);
                diePlayer.transform.position = _animator.transform.position;
                diePlayer.transform.rotation = transform.rotation;
                diePlayer.SetActive(true);
                for (int i = 0; i < diePlayerRigidgody.Length; i++)
                {
                    diePlayerRigidgody[i].velocity = _rigidbody.velocity.x * 0.6f * Vector2.right + _rigidbody.velocity.y * 0.6f * Vector2.up;
                }
                _rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
               
                StartCoroutine("StageModeDieCoroutine");
            }
        }
    }
    /// <summary>
    /// One 0.4 s wait is shared by the stage restart and the tutorial failure coroutine.
    /// </summary>
    WaitForSeconds stageModeDieDelay = new WaitForSeconds(0.4f);
    IEnumerator StageModeDieCoroutine()
    {
        yield return stageModeDieDelay;
        _gameManager._stageManager.StageRestart();
    }
    IEnumerator TutorialDieCoroutine()
    {
        yield return stageModeDieDelay;
        // Clears the revive counters before the UI black-out calls.
        _gameManager.revive = 0;
        _gameManager.noRevive = false;

        _gameManager._uiManager.BlackMaskOnOf(true);
        _gameManager._uiManager.BlackMaskOffSet(4);
        _gameManager._uiManager.BlackOut(-2);
    }
    /// <summary>
    /// Respawns at revivePos and restarts play. It clears velocity, rotation, labels and both
    /// counts. Resetting land and goStop lets the next rail contact run LandTrue afresh. Ending
    /// with the constraints set to None undoes the FreezeAll left by Die.
    /// </summary>
    public void Revive()
    {
        transform.position = revivePos;
        _gameManager.moveButton.SetActive(true);
        _gameManager.gameStart = true;
        _gameManager._uiManager.MusicOnOff(true);

        Reset();
        
        _rigidbody.velocity = Vector2.zero;
        transform.up = Vector2.up;
        plusScoreLabel.gameObject.SetActive(false);
        landPlusScoreLabel.gameObject.SetActive(false);
        plusScore = 0;
        _rotateChecker.plusScore = 0;
        land = false;
        goStop = false;
        _rigidbody.constraints = RigidbodyConstraints2D.FreezeAll;
        _rigidbody.constraints = RigidbodyConstraints2D.None;
    }
    public void Step()
    {
        _gameManager.StepSoundPlay();
    }
    /// <summary>
    /// Picks one index from 0 to 9 and applies it to hair, top, bottom and shoes, so those sprite
    /// arrays need at least ten entries each.
    /// </summary>
    public void PlayerSpriteTest()
    {
        testNum = Random.Range(0, 10);

        PlayerHairSet(testNum);
        PlayerTopSet(testNum);
        PlayerBottomSet(testNum);
        PlayerShoesSet(testNum);
    }
    /// <summary>
    /// Each setter copies the chosen sprite into the same slot of all five renderer arrays, keeping
    /// the live, diePlayer, mask and preview figures matched. num must be a valid index into every
    /// sprite array the setter reads.
    /// </summary>
    public void PlayerHairSet(int num)
    {
        playerSpriteRenderer[0].sprite = hairSprite[num];
        diePlayerSpriteRenderer[0].sprite = hairSprite[num];
        playerMaskSpriteRenderer[0].sprite = hairSprite[num];
        diePlayerMaskSpriteRenderer[0].sprite = hairSprite[num];
        playerPreviewSpriteRenderer[0].sprite = hairSprite[num];
    }
    public void PlayerTopSet(int num)
    {
        playerSpriteRenderer[1].sprite = topSprite_0[num];
        playerSpriteRenderer[2].sprite = topSprite_1[num];
        playerSpriteRenderer[3].sprite = topSprite_2[num];
        playerSpriteRenderer[4].sprite = topSprite_3[num];
        playerSpriteRenderer[5].sprite = topSprite_4[num];

        diePlayerSpriteRenderer[1].sprite = topSprite_0[num];
        diePlayerSpriteRenderer[2].sprite = topSprite_1[num];
        diePlayerSpriteRenderer[3].sprite = topSprite_2[num];
        diePlayerSpriteRenderer[4].sprite = topSprite_3[num];
        diePlayerSpriteRenderer[5].sprite = topSprite_4[num];

        playerMaskSpriteRenderer[1].sprite = topSprite_0[num];
        playerMaskSpriteRenderer[2].sprite = topSprite_1[num];
        playerMaskSpriteRenderer[3].sprite = topSprite_2[num];
        playerMaskSpriteRenderer[4].sprite = topSprite_3[num];
        playerMaskSpriteRenderer[5].sprite = topSprite_4[num];

        diePlayerMaskSpriteRenderer[1].sprite = topSprite_0[num];
        diePlayerMaskSpriteRenderer[2].sprite = topSprite_1[num];
        diePlayerMaskSpriteRenderer[3].sprite = topSprite_2[num];
        diePlayerMaskSpriteRenderer[4].sprite = topSprite_3[num];
        diePlayerMaskSpriteRenderer[5].sprite = topSprite_4[num];

        playerPreviewSpriteRenderer[1].sprite = topSprite_0[num];
        playerPreviewSpriteRenderer[2].sprite = topSprite_1[num];
        playerPreviewSpriteRenderer[3].sprite = topSprite_2[num];
        playerPreviewSpriteRenderer[4].sprite = topSprite_3[num];
        playerPreviewSpriteRenderer[5].sprite = topSprite_4[num];
    }
    public void PlayerBottomSet(int num)
    {
        playerSpriteRenderer[6].sprite = bottomSprite_0[num];
        playerSpriteRenderer[7].sprite = bottomSprite_1[num];

        diePlayerSpriteRenderer[6].sprite = bottomSprite_0[num];
        diePlayerSpriteRenderer[7].sprite = bottomSprite_1[num];

        playerMaskSpriteRenderer[6].sprite = bottomSprite_0[num];
        playerMaskSpriteRenderer[7].sprite = bottomSprite_1[num];

        diePlayerMaskSpriteRenderer[6].sprite = bottomSprite_0[num];
        diePlayerMaskSpriteRenderer[7].sprite = bottomSprite_1[num];

        playerPreviewSpriteRenderer[6].sprite = bottomSprite_0[num];
        playerPreviewSpriteRenderer[7].sprite = bottomSprite_1[num];
    }
    public void PlayerShoesSet(int num)
    {
        // Slots 8 and 9 take the third and fourth bottom sprites here rather than in
        // PlayerBottomSet, so setting shoes also changes them.
        playerSpriteRenderer[8].sprite = bottomSprite_2[num];
        playerSpriteRenderer[9].sprite = bottomSprite_3[num];
        playerSpriteRenderer[10].sprite = shoesSprite_0[num];
        playerSpriteRenderer[11].sprite = shoesSprite_1[num];

        diePlayerSpriteRenderer[8].sprite = bottomSprite_2[num];
        diePlayerSpriteRenderer[9].sprite = bottomSprite_3[num];
        diePlayerSpriteRenderer[10].sprite = shoesSprite_0[num];
        diePlayerSpriteRenderer[11].sprite = shoesSprite_1[num];

        playerMaskSpriteRenderer[8].sprite = bottomSprite_2[num];
        playerMaskSpriteRenderer[9].sprite = bottomSprite_3[num];
        playerMaskSpriteRenderer[10].sprite = shoesSprite_0[num];
        playerMaskSpriteRenderer[11].sprite = shoesSprite_1[num];

        diePlayerMaskSpriteRenderer[8].sprite = bottomSprite_2[num];
        diePlayerMaskSpriteRenderer[9].sprite = bottomSprite_3[num];
        diePlayerMaskSpriteRenderer[10].sprite = shoesSprite_0[num];
        diePlayerMaskSpriteRenderer[11].sprite = shoesSprite_1[num];

        playerPreviewSpriteRenderer[8].sprite = bottomSprite_2[num];
        playerPreviewSpriteRenderer[9].sprite = bottomSprite_3[num];
        playerPreviewSpriteRenderer[10].sprite = shoesSprite_0[num];
        playerPreviewSpriteRenderer[11].sprite = shoesSprite_1[num];
    }
    public void PlayerBoardSet(int num)
    {
        playerSpriteRenderer[12].sprite = boardSprite[num];
        diePlayerSpriteRenderer[12].sprite = boardSprite[num];
        playerMaskSpriteRenderer[12].sprite = boardSprite[num];
        diePlayerMaskSpriteRenderer[12].sprite = boardSprite[num];
        playerPreviewSpriteRenderer[12].sprite = boardSprite[num];
        // Refreshes slot 0 of every bonus from the shop ratings; a rating of 1 gives no bonus.
        // With speed 3 and speedStarValue 0.5, bonusSpeed[0] is 0.5 * 2 * 8 = 8 and
        // bonusMaxSpeed[0] is 1.
        bonusSpeed[0] = speedStarValue * (_gameManager._shopManager.speed - 1) * 8;
        bonusMaxSpeed[0] = speedStarValue * (_gameManager._shopManager.speed -1);
        bonusAirRotateSpeed[0] = speedStarRotateValue * (_gameManager._shopManager.speed - 1);
        bonusRotateSpeed[0] = rotateStarValue * (_gameManager._shopManager.trick -1);
        bonusRotateMaxSpeed[0] = rotateStarValue * (_gameManager._shopManager.trick - 1);
    }
    /// <summary>
    /// Recomputes the same slot-0 bonuses as PlayerBoardSet without touching any sprite.
    /// </summary>
    public void PlayerAccessoriSet(int num)
    {
        bonusSpeed[0] = speedStarValue * (_gameManager._shopManager.speed - 1) * 8; //시작스피드 속도 설정
        bonusMaxSpeed[0] = speedStarValue * (_gameManager._shopManager.speed - 1); //최대스피드 속도 설정
        bonusAirRotateSpeed[0] = speedStarRotateValue * (_gameManager._shopManager.speed - 1); //에어턴 속도 설정
        bonusRotateSpeed[0] = rotateStarValue * (_gameManager._shopManager.trick - 1); //턴 속도 설정
        bonusRotateMaxSpeed[0] = rotateStarValue * (_gameManager._shopManager.trick - 1); //최대턴 속도 설정
    }
}
