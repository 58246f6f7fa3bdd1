/*
 * Runs a character-customization shop. It stores which hair, top, bottom, shoes, board and
 * accessory items are owned ("ITEM_HAIR_3" style keys) and which are selected ("SELECTED_HAIR"
 * style keys) in ObscuredPrefs, and mirrors that state onto UI images, lock overlays, stat stars
 * and the player. Every way of gaining an item (direct Get calls, coin-bought random boxes and
 * ad-reward boxes) writes an ownership key, then calls ItemCheck to refresh locks and AllGetCheck
 * to refresh the collection buttons. The Select methods treat an active lock object as "not
 * owned", so ItemCheck must run before them, which is the order Awake uses. Box prices grow with
 * stored open counts, and PriceSet recomputes them before each purchase check.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Per category, the arrays are parallel by item index: hairImage, hairLock, hairPercentLabel,
/// hairPercentImage, hairSelectBox and hairSprite all describe the same item at the same index, and
/// likewise for the other five categories. The code indexes them together, so their orders and
/// lengths must match.
/// </summary>
public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Tint that ItemCheck gives to images of items not yet owned. Owned items are reset to plain
    /// white instead.
    /// </summary>
    public Color grayColor;

    public PlayerControl _playerControl;
    public Button shopButton;
    public GameManager _gameManager;
    public Animator _animator;
    /// <summary>
    /// When a locked item is tapped outside startup, the hair, top, bottom and shoes Select methods
    /// fire "On" on element 0, and the board and accessory ones fire it on element 1.
    /// </summary>
    public Animator[] randomBoxAnimator;   //0:상의 1:보드

    public Image[] hairSelectBox;
    public Image[] topSelectBox;
    public Image[] bottomSelectBox;
    public Image[] shoesSelectBox;
    public Image[] boardSelectBox;
    public Image[] accessoriSelectBox;


    public Image[] hairImage;
    public Image[] topImage;
    public Image[] bottomImage;
    public Image[] shoesImage;
    public Image[] boardImage;
    public Image[] accessoriImage;

    public GameObject[] hairLock;
    public GameObject[] topLock;
    public GameObject[] bottomLock;
    public GameObject[] shoesLock;
    public GameObject[] boardLock;
    public GameObject[] accessoriLock;

    public GameObject[] boardEffect;
    public GameObject[] landEffect;

    public GameObject[] previewboardEffect;
    public GameObject[] previewLandEffect;

    /// <summary>
    /// The Get methods and every box grant switch these on. No method in this class switches them
    /// off.
    /// </summary>
    public GameObject[] newLabel;   //0:의상아이템 생김 1:보드아이템 생김


    public Text[] hairPercentLabel;
    public Text[] topPercentLabel;
    public Text[] bottomPercentLabel;
    public Text[] shoesPercentLabel;
    public Image[] hairPercentImage;
    public Image[] topPercentImage;
    public Image[] bottomPercentImage;
    public Image[] shoesPercentImage;

    public Text[] boardPercentLabel;
    public Text[] accessoriPercentLabel;
    public Image[] boardPercentImage;
    public Image[] accessoriPercentImage;

    /// <summary>
    /// Share labels. ItemCheck rewrites every entry whose text isn't "0%" to an even percentage
    /// split among all such entries.
    /// </summary>
    public Text[] clothPercentLabel;
    public Text[] equipmentPercentLabel;

    /// <summary>
    /// This is a float so that 1 / haveItemCount in ItemCheck is a floating-point division. Integer
    /// division would give 0 for any count above 1.
    /// </summary>
    float haveItemCount;

    /// <summary>
    /// Selected index per category. The Select and Try methods write these; StatsSet and
    /// SelectedButtonCenterSet read them.
    /// </summary>
    int hairNum;
    int topNum;
    int bottomNum;
    int shoesNum;
    int boardNum;
    int accessoriNum;
    
    /// <summary>
    /// Translucent white that ItemCheck applies to the percent label and percent image of owned
    /// items.
    /// </summary>
    Color haveColor = new Color(1, 1, 1, 0.3f);

    public GameObject[] accessori;
    public GameObject[] accessoriPreview;

    /// <summary>
    /// Recomputed by StatsSet from boardNum and accessoriNum. Each point lights one star in the
    /// matching row.
    /// </summary>
    public int speed;  //속도
    public int trick;  //기술

    public Image[] speedStar;
    public Image[] trickStar;

    /// <summary>
    /// Unlit star color. StatsSet resets every star to it before lighting the current counts.
    /// </summary>
    Color starOffColor = new Color(0, 0, 0, 0.5f);

    public RectTransform[] itemContents;
    public RectTransform[] itemContentsCenter;

    /// <summary>
    /// SelectedButtonCenterSet moves a list left by this one-unit step on each loop pass.
    /// </summary>
    Vector3 selectedButtoncenterSetValue = new Vector3(1f, 0, 0);

    /// <summary>
    /// Added to every list before the centering loops, so each list starts to the right and is then
    /// walked back left toward its center marker.
    /// </summary>
    Vector3 firstPos = new Vector3(100, 0, 0);

    /// <summary>
    /// Held false while PlayerSet and PlayerTrySet restore saved choices. This silences click
    /// sounds and stops a locked saved item from opening the shop. It is true at all other times.
    /// </summary>
    bool startSet;

    //옷
    public Animator clothRoulette;
    /// <summary>
    /// Category of the last cloth item granted by a box (0 hair, 1 top, 2 bottom, 3 shoes) and its
    /// index within that category.
    /// </summary>
    int clothKind;
    int clothNum;
    /// <summary>
    /// Each of these images gets the sprite of the cloth item just granted.
    /// </summary>
    public Image[] getColothImage;
    public Sprite[] hairSprite;
    public Sprite[] topSprite;
    public Sprite[] bottomSprite;
    public Sprite[] shoesSprite;
    /// <summary>
    /// Decorative roulette slots. The grant methods write 13 random sprites to indexes 0–12 and
    /// copy them to i+13 and i+26, so each of these arrays needs at least 39 entries.
    /// </summary>
    public Image[] otherClothImage;
    public Image[] otherEquipmentImage;


    //장비
    public Animator equipmentRoulette;
    /// <summary>
    /// Per-slot category roll used while ClothGetSet fills the cloth roulette.
    /// </summary>
    int randomNum;
    /// <summary>
    /// Category of the last equipment granted (0 board, 1 accessory) and its index within that
    /// category.
    /// </summary>
    int equipmentKind;
    int equipmentNum;
    public Image[] getEquipmentImage;
    public Sprite[] boardSprite;
    public Sprite[] accessoriSprite;

    /// <summary>
    /// One flag per cloth category, true when every index of that category is owned. ClothGetSet
    /// and AllGetCheck rebuild it from prefs.
    /// </summary>
    bool[] allClothGet = new bool[4];
    bool clothGetAll = false;
    /// <summary>
    /// Element 0 is shown while any cloth item is missing, and element 1 once all cloth items are
    /// owned. equipmentGetButton follows the same pattern.
    /// </summary>
    public GameObject[] clothGetButton;
    bool[] allEquipmentGet = new bool[2];
    bool equipmentGetAll = false;
    public GameObject[] equipmentGetButton;

    /// <summary>
    /// Indexes 0–3 match the cloth categories and 4–5 match board and accessory. AllGetCheck hides
    /// a button once its category is fully owned.
    /// </summary>
    public GameObject[] adsRewardUpButton;


    //박스
    public Button openClothButton;
    public Button openEquipmentButton;
    public GameObject openItemWindow;
    public GameObject clothesOpenWindow;
    public GameObject equipmentsOpenWindow;
    /// <summary>
    /// Index 0 is the cloth box price and index 1 the equipment box price. PriceSet fills both from
    /// stored open counts.
    /// </summary>
    int[] boxPrice = new int[2];

    public Button[] adsReardOpenBoxButton;
    /// <summary>
    /// Ad-view progress for each reward slot, indexed like adsRewardUpButton. The counts persist
    /// under "ADS_REWARD_COUNT_i".
    /// </summary>
    int[] adsRewardCount = new int[6];

    public GameObject notEnoughCoinBox;
    public GameObject helpBox;
    public GameObject helpButton;

    /// <summary>
    /// PriceSet writes the cloth price into entries 0 and 2 and the equipment price into entries 1
    /// and 3.
    /// </summary>
    public Text[] boxPriceLabel;
    public Text[] adsRewardCountLabel;

    /// <summary>
    /// On every start this grants index 0 of each category. The default selection read from an
    /// empty save is index 0, so that default is always owned. ItemCheck then sets the lock
    /// overlays that PlayerSet's Select calls test, which is why it must come before PlayerSet.
    /// PriceSet and AllGetCheck fill the price labels and collection buttons.
    /// </summary>
    void Awake()
    {
        ObscuredPrefs.SetInt("ITEM_HAIR_0", 1);
        ObscuredPrefs.SetInt("ITEM_TOP_0", 1);
        ObscuredPrefs.SetInt("ITEM_BOTTOM_0", 1);
        ObscuredPrefs.SetInt("ITEM_SHOES_0", 1);
        ObscuredPrefs.SetInt("ITEM_BOARD_0", 1);
        ObscuredPrefs.SetInt("ITEM_ACCESSORI_0", 1);


        ItemCheck();
        PlayerSet();

        PriceSet();
        AllGetCheck();
    }

    /// <summary>
    /// Sets the Cloth, Equipment and Shop animator bools so that exactly one is true: 0 shows
    /// cloth, 1 equipment, 2 shop. Any other number leaves the animator unchanged.
    /// </summary>
    public void WindowSet(int num)
    {
        if (num == 0)
        {
            _animator.SetBool("Cloth", true);
            _animator.SetBool("Equipment", false);

            _animator.SetBool("Shop", false);
        }
        else if (num == 1)
        {
            _animator.SetBool("Cloth", false);
            _animator.SetBool("Equipment", true);

            _animator.SetBool("Shop", false);
        }
        else if (num == 2)
        {
            _animator.SetBool("Cloth", false);
            _animator.SetBool("Equipment", false);

            _animator.SetBool("Shop", true);
        }
    }

    /// <summary>
    /// Marks hair index num as owned, turns on the clothing new label and refreshes all item
    /// visuals. Calling it for an index already owned just rewrites 1.
    /// </summary>
    public void GetHair(int num)
    {
        ObscuredPrefs.SetInt("ITEM_HAIR_" + num.ToString(), 1);

        newLabel[0].SetActive(true);

        ItemCheck();
    }

    /// <summary>
    /// Top version of GetHair, using the same clothing new label.
    /// </summary>
    public void GetTop(int num)
    {
        ObscuredPrefs.SetInt("ITEM_TOP_" + num.ToString(), 1);

        newLabel[0].SetActive(true);

        ItemCheck();
    }

    /// <summary>
    /// Bottom version of GetHair.
    /// </summary>
    public void GetBottom(int num)
    {
        ObscuredPrefs.SetInt("ITEM_BOTTOM_" + num.ToString(), 1);

        newLabel[0].SetActive(true);

        ItemCheck();
    }

    /// <summary>
    /// Shoes version of GetHair.
    /// </summary>
    public void GetShoes(int num)
    {
        ObscuredPrefs.SetInt("ITEM_SHOES_" + num.ToString(), 1);

        newLabel[0].SetActive(true);

        ItemCheck();
    }

    /// <summary>
    /// Board version of GetHair. It turns on the equipment new label (element 1) instead.
    /// </summary>
    public void GetBoard(int num)
    {
        ObscuredPrefs.SetInt("ITEM_BOARD_" + num.ToString(), 1);

        newLabel[1].SetActive(true);

        ItemCheck();
    }

    /// <summary>
    /// Accessory version of GetBoard.
    /// </summary>
    public void GetAccessori(int num)
    {
        ObscuredPrefs.SetInt("ITEM_ACCESSORI_" + num.ToString(), 1);

        newLabel[1].SetActive(true);

        ItemCheck();
    }


    /// <summary>
    /// For every index of each category, reads the ownership key, where a missing key counts as 0.
    /// An owned item gets a white image, a hidden lock and a faded "0%" percent label and image. An
    /// unowned item gets the gray tint and a visible lock, and its percent text and colors are left
    /// as they were. The lock's active state set here is the ownership test the Select methods rely
    /// on.
    /// </summary>
    public void ItemCheck()
    {
        for (int i = 0; i < hairImage.Length; i++)
        {
            if(ObscuredPrefs.GetInt("ITEM_HAIR_" + i.ToString(), 0) == 1)
            {
                hairImage[i].color = Color.white;
                hairLock[i].SetActive(false);
                hairPercentLabel[i].text = "0%";
                hairPercentLabel[i].color = haveColor;
                hairPercentImage[i].color = haveColor;
            }
            else
            {
                hairImage[i].color = grayColor;
                hairLock[i].SetActive(true);
            }
            
        }
        for (int i = 0; i < topImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_TOP_" + i.ToString(), 0) == 1)
            {
                topImage[i].color = Color.white;
                topLock[i].SetActive(false);
                topPercentLabel[i].text = "0%";
                topPercentLabel[i].color = haveColor;
                topPercentImage[i].color = haveColor;
            }
            else
            {
                topImage[i].color = grayColor;
                topLock[i].SetActive(true);
            }
            
        }
        for (int i = 0; i < bottomImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_BOTTOM_" + i.ToString(), 0) == 1)
            {
                bottomImage[i].color = Color.white;
                bottomLock[i].SetActive(false);
                bottomPercentLabel[i].text = "0%";
                bottomPercentLabel[i].color = haveColor;
                bottomPercentImage[i].color = haveColor;
            }
            else
            {
                bottomImage[i].color = grayColor;
                bottomLock[i].SetActive(true);
            }
            
        }
        for (int i = 0; i < shoesImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_SHOES_" + i.ToString(), 0) == 1)
            {
                shoesImage[i].color = Color.white;
                shoesLock[i].SetActive(false);
                shoesPercentLabel[i].text = "0%";
                shoesPercentLabel[i].color = haveColor;
                shoesPercentImage[i].color = haveColor;
            }
            else
            {
                shoesImage[i].color = grayColor;
                shoesLock[i].SetActive(true);
            }
            
        }
        for (int i = 0; i < boardImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_BOARD_" + i.ToString(), 0) == 1)
            {
                boardImage[i].color = Color.white;
                boardLock[i].SetActive(false);
                boardPercentLabel[i].text = "0%";
                boardPercentLabel[i].color = haveColor;
                boardPercentImage[i].color = haveColor;
            }
            else
            {
                boardImage[i].color = grayColor;
                boardLock[i].SetActive(true);
            }
            
        }
        for (int i = 0; i < accessoriImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_ACCESSORI_" + i.ToString(), 0) == 1)
            {
                accessoriImage[i].color = Color.white;
                accessoriLock[i].SetActive(false);
                accessoriPercentLabel[i].text = "0%";
                accessoriPercentLabel[i].color = haveColor;
                accessoriPercentImage[i].color = haveColor;

            }
            else
            {
                accessoriImage[i].color = grayColor;
                accessoriLock[i].SetActive(true);
            }
        }

        // Counts the clothPercentLabel entries not reading "0%", then sets each of them to
        // (int)(100 / count). With 3 such entries, 1/3 × 100 = 33.33, which truncates to "33%".
        // With 4, each reads "25%". Entries already rewritten to a share still count on the next
        // call because they are no longer "0%". If none qualify, the second loop writes nothing,
        // so a zero count is never divided by.
        haveItemCount = 0;
        for (int i = 0; i < clothPercentLabel.Length; i++)
        {
            if(clothPercentLabel[i].text != "0%")
            {
                haveItemCount++;
            }
        }
        for (int i = 0; i < clothPercentLabel.Length; i++)
        {
            if (clothPercentLabel[i].text != "0%")
            {
                clothPercentLabel[i].text = ((int)(((1 / haveItemCount) * 100))).ToString() + "%";
            }
        }

        // Same share computation for the equipment labels. The count is reset first because
        // haveItemCount still holds the cloth total.
        haveItemCount = 0;
        for (int i = 0; i < equipmentPercentLabel.Length; i++)
        {
            if (equipmentPercentLabel[i].text != "0%")
            {
                haveItemCount++;
            }
        }
        for (int i = 0; i < equipmentPercentLabel.Length; i++)
        {
            if (equipmentPercentLabel[i].text != "0%")
            {
                equipmentPercentLabel[i].text = ((int)(((1 / haveItemCount) * 100))).ToString() + "%";
            }
        }
    }

    /// <summary>
    /// If this item's lock is active it is treated as unowned. Outside startup that clicks the shop
    /// button and triggers the clothing box animator; during startup nothing happens and the
    /// earlier hair selection stays. An owned item is stored, given the only visible select box,
    /// saved, and applied to the player, with a click sound outside startup.
    /// </summary>
    public void SelectHair(int num)
    {
        if(hairLock[num].activeSelf)
        {
            if (startSet)
            {
                shopButton.onClick.Invoke();

                randomBoxAnimator[0].SetTrigger("On");
            }
        }
        else
        { 
            hairNum = num;

            // All hair select boxes are hidden first so that only the chosen one stays visible.
            for (int i = 0; i < hairSelectBox.Length; i++)
            {
                hairSelectBox[i].gameObject.SetActive(false);
            }
            hairSelectBox[hairNum].gameObject.SetActive(true);

            ObscuredPrefs.SetInt("SELECTED_HAIR", hairNum);
            _playerControl.PlayerHairSet(hairNum);

            if(startSet)
            {
                _gameManager.ClickSoundPlay();
            }
        }
    }

    /// <summary>
    /// SelectHair's behavior for tops. The lock check, shop redirect and persistence work the same
    /// way.
    /// </summary>
    public void SelectTop(int num)
    {
        if(topLock[num].activeSelf)
        {
            if (startSet)
            {
                shopButton.onClick.Invoke();

                randomBoxAnimator[0].SetTrigger("On");
            }
        }
        else
        { 
            topNum = num;

            for (int i = 0; i < topSelectBox.Length; i++)
            {
                topSelectBox[i].gameObject.SetActive(false);
            }
            topSelectBox[topNum].gameObject.SetActive(true);

            ObscuredPrefs.SetInt("SELECTED_TOP", topNum);
            _playerControl.PlayerTopSet(topNum);

            if (startSet)
            {
                _gameManager.ClickSoundPlay();
            }
        }
    }

    /// <summary>
    /// SelectHair's behavior for bottoms.
    /// </summary>
    public void SelectBottom(int num)
    {
        if(bottomLock[num].activeSelf)
        {
            if (startSet)
            {
                shopButton.onClick.Invoke();

                randomBoxAnimator[0].SetTrigger("On");
            }
        }
        else
        { 
            bottomNum = num;

            for (int i = 0; i < bottomSelectBox.Length; i++)
            {
                bottomSelectBox[i].gameObject.SetActive(false);
            }
            bottomSelectBox[bottomNum].gameObject.SetActive(true);

            ObscuredPrefs.SetInt("SELECTED_BOTTOM", bottomNum);
            _playerControl.PlayerBottomSet(bottomNum);

            if (startSet)
            {
                _gameManager.ClickSoundPlay();
            }
        }
    }

    /// <summary>
    /// SelectHair's behavior for shoes.
    /// </summary>
    public void SelectShoes(int num)
    {
        if(shoesLock[num].activeSelf)
        {
            if (startSet)
            {
                shopButton.onClick.Invoke();

                randomBoxAnimator[0].SetTrigger("On");
            }
        }
        else
        { 
            shoesNum = num;

            for (int i = 0; i < shoesSelectBox.Length; i++)
            {
                shoesSelectBox[i].gameObject.SetActive(false);
            }
            shoesSelectBox[shoesNum].gameObject.SetActive(true);

            ObscuredPrefs.SetInt("SELECTED_SHOES", shoesNum);
            _playerControl.PlayerShoesSet(shoesNum);

            if (startSet)
            {
                _gameManager.ClickSoundPlay();
            }
        }
    }
    
    /// <summary>
    /// Board version of the Select pattern. A locked board triggers the equipment box animator
    /// instead. For an owned board, every board's select box and player and preview effects are
    /// switched off first, and then only the chosen board's are switched on. The four effect arrays
    /// are indexed with boardSelectBox's loop counter, so each needs at least that many entries.
    /// </summary>
    public void SelectBoard(int num)
    {
        if(boardLock[num].activeSelf)
        {
            if (startSet)
            {
                shopButton.onClick.Invoke();

                randomBoxAnimator[1].SetTrigger("On");
            }
        }
        else
        { 
            boardNum = num;

            for (int i = 0; i < boardSelectBox.Length; i++)
            {
                boardSelectBox[i].gameObject.SetActive(false);

                boardEffect[i].SetActive(false);

                landEffect[i].SetActive(false);

                previewLandEffect[i].SetActive(false);

                previewboardEffect[i].SetActive(false);

            }
            boardSelectBox[boardNum].gameObject.SetActive(true);

            // The chosen effect objects are handed to the player control that the game manager
            // references, replacing the previous board's effects, and then enabled.
            _gameManager._playerControl.boardEffect = boardEffect[boardNum];
            _gameManager._playerControl.landEffect = landEffect[boardNum];

            _gameManager._playerControl.boardEffect.SetActive(true);
            _gameManager._playerControl.landEffect.SetActive(true);


            previewLandEffect[boardNum].SetActive(true);

            previewboardEffect[boardNum].SetActive(true);


            ObscuredPrefs.SetInt("SELECTED_BOARD", boardNum);

            if (startSet)
            {
                _gameManager.ClickSoundPlay();
            }


            // StatsSet reads the boardNum assigned above, so it has to come after that assignment.
            // The accessory part of the result uses whatever accessoriNum currently holds.
            StatsSet();

            _playerControl.PlayerBoardSet(num);
        }
    }

    /// <summary>
    /// Accessory version of the Select pattern. For an owned accessory, every scene object and
    /// preview object is deactivated first and then only index num is reactivated, so accessori and
    /// accessoriPreview need at least as many entries as each other's loop runs over.
    /// </summary>
    public void SelectAccessori(int num)
    {
        if(accessoriLock[num].activeSelf)
        {
            if (startSet)
            {
                shopButton.onClick.Invoke();

                randomBoxAnimator[1].SetTrigger("On");
            }
        }
        else
        {
            for (int i = 0; i < accessori.Length; i++)
            {
                accessori[i].SetActive(false);
                accessoriPreview[i].SetActive(false);
            }
            accessori[num].SetActive(true);
            accessoriPreview[num].SetActive(true);


            accessoriNum = num;

            for (int i = 0; i < accessoriSelectBox.Length; i++)
            {
                accessoriSelectBox[i].gameObject.SetActive(false);
            }
            accessoriSelectBox[accessoriNum].gameObject.SetActive(true);

            ObscuredPrefs.SetInt("SELECTED_ACCESSORI", accessoriNum);

            if (startSet)
            {
                _gameManager.ClickSoundPlay();
            }

            // Stars are recomputed with the new accessoriNum. The board half of the result is
            // unchanged.
            StatsSet();

            _playerControl.PlayerAccessoriSet(num);
        }
    }


    /// <summary>
    /// Applies and saves a hair index without checking its lock, so it also shows items that aren't
    /// owned. Otherwise it matches the owned branch of SelectHair.
    /// </summary>
    public void TryHair(int num)
    {
        hairNum = num;

        for (int i = 0; i < hairSelectBox.Length; i++)
        {
            hairSelectBox[i].gameObject.SetActive(false);
        }
        hairSelectBox[hairNum].gameObject.SetActive(true);

        ObscuredPrefs.SetInt("SELECTED_HAIR", hairNum);
        _playerControl.PlayerHairSet(hairNum);

        if (startSet)
        {
            _gameManager.ClickSoundPlay();
        }
    }

    /// <summary>
    /// Top version of TryHair.
    /// </summary>
    public void TryTop(int num)
    {
        topNum = num;

        for (int i = 0; i < topSelectBox.Length; i++)
        {
            topSelectBox[i].gameObject.SetActive(false);
        }
        topSelectBox[topNum].gameObject.SetActive(true);

        ObscuredPrefs.SetInt("SELECTED_TOP", topNum);
        _playerControl.PlayerTopSet(topNum);

        if (startSet)
        {
            _gameManager.ClickSoundPlay();
        }
    }

    /// <summary>
    /// Bottom version of TryHair.
    /// </summary>
    public void TryBottom(int num)
    {
        bottomNum = num;

        for (int i = 0; i < bottomSelectBox.Length; i++)
        {
            bottomSelectBox[i].gameObject.SetActive(false);
        }
        bottomSelectBox[bottomNum].gameObject.SetActive(true);

        ObscuredPrefs.SetInt("SELECTED_BOTTOM", bottomNum);
        _playerControl.PlayerBottomSet(bottomNum);

        if (startSet)
        {
            _gameManager.ClickSoundPlay();
        }
    }

    /// <summary>
    /// Shoes version of TryHair.
    /// </summary>
    public void TryShoes(int num)
    {
        shoesNum = num;

        for (int i = 0; i < shoesSelectBox.Length; i++)
        {
            shoesSelectBox[i].gameObject.SetActive(false);
        }
        shoesSelectBox[shoesNum].gameObject.SetActive(true);

        ObscuredPrefs.SetInt("SELECTED_SHOES", shoesNum);
        _playerControl.PlayerShoesSet(shoesNum);

        if (startSet)
        {
            _gameManager.ClickSoundPlay();
        }
    }

    /// <summary>
    /// Board version of TryHair. It swaps effects, recomputes stars and updates the player like
    /// SelectBoard, but with no lock check.
    /// </summary>
    public void TryBoard(int num)
    {
        boardNum = num;

        for (int i = 0; i < boardSelectBox.Length; i++)
        {
            boardSelectBox[i].gameObject.SetActive(false);

            boardEffect[i].SetActive(false);

            landEffect[i].SetActive(false);

            previewLandEffect[i].SetActive(false);

            previewboardEffect[i].SetActive(false);
        }
        boardSelectBox[boardNum].gameObject.SetActive(true);

        _gameManager._playerControl.boardEffect = boardEffect[boardNum];
        _gameManager._playerControl.landEffect = landEffect[boardNum];

        _gameManager._playerControl.boardEffect.SetActive(true);
        _gameManager._playerControl.landEffect.SetActive(true);

        previewLandEffect[boardNum].SetActive(true);

        previewboardEffect[boardNum].SetActive(true);


        ObscuredPrefs.SetInt("SELECTED_BOARD", boardNum);

        if (startSet)
        {
            _gameManager.ClickSoundPlay();
        }

        StatsSet();

        _playerControl.PlayerBoardSet(num);
    }

    /// <summary>
    /// Resets both star rows to unlit, takes base speed and trick from boardNum, adds the bonus for
    /// accessoriNum, and lights the first speed and the first trick stars. For example, board 6
    /// gives 2/2 and accessory 10 adds 2/1, so speed 4 and trick 3 light four and three stars. A
    /// board above 14 gives 0/0, and an accessory above 13 adds nothing.
    /// </summary>
    public void StatsSet()
    {
        speed = 0;
        trick = 0;

        for (int i = 0; i < speedStar.Length; i++)
        {
            speedStar[i].color = starOffColor;
        }

        for (int i = 0; i < trickStar.Length; i++)
        {
            trickStar[i].color = starOffColor;
        }

        //보드에 따른 스탯
        if (boardNum == 0)
        {
            // Board tiers: 0 gives 1/1, 1–2 give 2/1, 3–4 give 1/2, 5–8 give 2/2, 9 gives 2/3,
            // 10–11 give 3/2, 12 gives 2/3, 13 gives 3/2 and 14 gives 3/3 (speed/trick).
            speed = 1;
            trick = 1;
        }
        else if (boardNum < 3)
        {
            speed = 2;
            trick = 1;
        }
        else if (boardNum < 5)
        {
            speed = 1;
            trick = 2;
        }
        else if(boardNum < 9)
        {
            speed = 2;
            trick = 2;
        }
        else if(boardNum == 9)
        {
            speed = 2;
            trick = 3;
        }
        else if (boardNum == 10 || boardNum == 11)
        {
            speed = 3;
            trick = 2;
        }
        else if (boardNum == 12)
        {
            speed = 2;
            trick = 3;
        }
        else if (boardNum == 13)
        {
            speed = 3;
            trick = 2;
        }
        else if (boardNum == 14)
        {
            speed = 3;
            trick = 3;
        }

        //카드에 따른 스탯
        if (accessoriNum == 0)
        {
            // Accessory bonus: 0 adds nothing, 1–2 add +1 speed, 3–4 add +1 trick, 5–8 add +1/+1,
            // 9 adds +1/+2, 10 adds +2/+1 and 11–13 add +2/+2.
            speed = speed + 0;
            trick = trick + 0;
        }
        else if (accessoriNum < 3)
        {
            speed = speed + 1;
            trick = trick + 0;
        }
        else if (accessoriNum < 5)
        {
            speed = speed + 0;
            trick = trick + 1;
        }
        else if(accessoriNum < 9)
        {
            speed = speed + 1;
            trick = trick + 1;
        }
        else if(accessoriNum == 9)
        {
            speed = speed + 1;
            trick = trick + 2;
        }
        else if (accessoriNum == 10)
        {
            speed = speed + 2;
            trick = trick + 1;
        }
        else if (accessoriNum == 11)
        {
            speed = speed + 2;
            trick = trick + 2;
        }
        else if (accessoriNum == 12)
        {
            speed = speed + 2;
            trick = trick + 2;
        }
        else if (accessoriNum == 13)
        {
            speed = speed + 2;
            trick = trick + 2;
        }

        // The largest sums these tables can give are 5 speed and 5 trick, so each star row needs
        // at least five images for every combination to light without overrunning the array.
        for (int i = 0; i < speed; i++)
        {
            speedStar[i].color = Color.white;
        }

        for (int i = 0; i < trick; i++)
        {
            trickStar[i].color = Color.white;
        }
    }


    /// <summary>
    /// Shifts every item list right by firstPos, then slides each list left one unit at a time
    /// until its selected select box is at or left of that list's center marker. This brings the
    /// chosen item near the center. For example, a selected box 40 units right of its marker is 140
    /// units right after the shift, so the loop takes 140 steps. List i pairs with
    /// itemContentsCenter[i] in the order hair, top, bottom, shoes, board, accessory.
    /// </summary>
    public void SelectedButtonCenterSet()
    {
        for (int i = 0; i < itemContents.Length; i++)
        {
            itemContents[i].position = itemContents[i].position + firstPos;
        }
        //아이템을 클릭 했을때 아이템 버튼(EventTrigger)이 가운데 오기 때문에 이상해짐
        //그래서 위치를 전체적으로 조금씩 땡겨줌

        while (hairSelectBox[hairNum].rectTransform.position.x > itemContentsCenter[0].position.x)
        {
            itemContents[0].position = itemContents[0].position - selectedButtoncenterSetValue;
        }

        while (topSelectBox[topNum].rectTransform.position.x > itemContentsCenter[1].position.x)
        {
            itemContents[1].position = itemContents[1].position - selectedButtoncenterSetValue;
        }

        while (bottomSelectBox[bottomNum].rectTransform.position.x > itemContentsCenter[2].position.x)
        {
            itemContents[2].position = itemContents[2].position - selectedButtoncenterSetValue;
        }

        while (shoesSelectBox[shoesNum].rectTransform.position.x > itemContentsCenter[3].position.x)
        {
            itemContents[3].position = itemContents[3].position - selectedButtoncenterSetValue;
        }

        while (boardSelectBox[boardNum].rectTransform.position.x > itemContentsCenter[4].position.x)
        {
            itemContents[4].position = itemContents[4].position - selectedButtoncenterSetValue;
        }

        while (accessoriSelectBox[accessoriNum].rectTransform.position.x > itemContentsCenter[5].position.x)
        {
            itemContents[5].position = itemContents[5].position - selectedButtoncenterSetValue;
        }
        //선택한 아이템 위치를 보고, 만약 중앙에서 벗어나 있으면 옮김

        for (int i = 0; i < adsRewardCount.Length; i++)
        {
            // This is the only place in the class that loads adsRewardCount from prefs.
            // AdsRewardUp builds on whatever was last loaded here, and AdsRewardCountSet then
            // refreshes the labels and saves the counts back.
            adsRewardCount[i] = ObscuredPrefs.GetInt("ADS_REWARD_COUNT_" + i.ToString(), 0);
        }
        AdsRewardCountSet();
    }


    /// <summary>
    /// Restores the saved selections through the Select methods, with a missing key meaning index
    /// 0. startSet is held false so that a saved index whose lock is active is skipped silently and
    /// no sounds play. Board comes before accessory, and both run StatsSet, so the second call sees
    /// both restored indices.
    /// </summary>
    public void PlayerSet()
    {
        startSet = false;

        SelectHair(ObscuredPrefs.GetInt("SELECTED_HAIR", 0));
        SelectTop(ObscuredPrefs.GetInt("SELECTED_TOP", 0));
        SelectBottom(ObscuredPrefs.GetInt("SELECTED_BOTTOM", 0));
        SelectShoes(ObscuredPrefs.GetInt("SELECTED_SHOES", 0));
        SelectBoard(ObscuredPrefs.GetInt("SELECTED_BOARD", 0));
        SelectAccessori(ObscuredPrefs.GetInt("SELECTED_ACCESSORI", 0));

        startSet = true;
    }

    /// <summary>
    /// Reapplies the saved hair, top, bottom, shoes and board through the Try methods, which skip
    /// lock checks. The accessory is not reapplied here, so accessoriNum and the accessory objects
    /// keep their current state.
    /// </summary>
    public void PlayerTrySet()
    {
        startSet = false;

        TryHair(ObscuredPrefs.GetInt("SELECTED_HAIR", 0));
        TryTop(ObscuredPrefs.GetInt("SELECTED_TOP", 0));
        TryBottom(ObscuredPrefs.GetInt("SELECTED_BOTTOM", 0));
        TryShoes(ObscuredPrefs.GetInt("SELECTED_SHOES", 0));
        TryBoard(ObscuredPrefs.GetInt("SELECTED_BOARD", 0));

        startSet = true;
    }


    /// <summary>
    /// Fires the "Get" trigger on the equipment roulette when its object is active, and otherwise
    /// on the cloth roulette.
    /// </summary>
    public void BoardRouletteStop()
    {
        if (equipmentRoulette.gameObject.activeSelf)
        {
            equipmentRoulette.SetTrigger("Get");
        }
        else
        {
            clothRoulette.SetTrigger("Get");
        }
    }

    /// <summary>
    /// Grants one random unowned cloth item. It fills the roulette decoration, draws a category and
    /// redraws while that category is fully owned, then redraws an index until it finds an unowned
    /// key. Both redraw loops are rejection sampling: they finish only once an unowned item is
    /// drawn, so at least one cloth item must be missing. The granted index also selects the
    /// sprite, so each sprite array must follow its image array's order.
    /// </summary>
    public void ClothGetSet()
    {
        for (int i = 0; i < 13; i++)
        {
            // Random.Range with int arguments excludes the upper bound, so this yields 0–3, one
            // value per cloth category.
            randomNum = Random.Range(0, 4);
            if (randomNum == 0)
            {
                otherClothImage[i].sprite = hairSprite[Random.Range(0, hairSprite.Length)];
                otherClothImage[i + 13].sprite = otherClothImage[i].sprite;
                otherClothImage[i + 26].sprite = otherClothImage[i].sprite;
            }
            else if (randomNum == 1)
            {
                otherClothImage[i].sprite = topSprite[Random.Range(0, topSprite.Length)];
                otherClothImage[i + 13].sprite = otherClothImage[i].sprite;
                otherClothImage[i + 26].sprite = otherClothImage[i].sprite;
            }
            else if (randomNum == 2)
            {
                otherClothImage[i].sprite = bottomSprite[Random.Range(0, bottomSprite.Length)];
                otherClothImage[i + 13].sprite = otherClothImage[i].sprite;
                otherClothImage[i + 26].sprite = otherClothImage[i].sprite;
            }
            else if (randomNum == 3)
            {
                otherClothImage[i].sprite = shoesSprite[Random.Range(0, shoesSprite.Length)];
                otherClothImage[i + 13].sprite = otherClothImage[i].sprite;
                otherClothImage[i + 26].sprite = otherClothImage[i].sprite;
            }
        }

        // First draw of the granted category. The loop below redraws it while the drawn category
        // is complete.
        clothKind = Random.Range(0, 4);

        //옷 아이템 전부 있는지 확인
        for (int i = 0; i < allClothGet.Length; i++)
        {
            // Each flag starts true and is cleared at the first unowned index found in its
            // category.
            allClothGet[i] = true;
        }

        for (int i = 0; i < hairImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_HAIR_" + i.ToString(), 0) == 0)
            {
                allClothGet[0] = false;
                break;
            }
        }
        for (int i = 0; i < topImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_TOP_" + i.ToString(), 0) == 0)
            {
                allClothGet[1] = false;
                break;
            }
        }
        for (int i = 0; i < bottomImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_BOTTOM_" + i.ToString(), 0) == 0)
            {
                allClothGet[2] = false;
                break;
            }
        }
        for (int i = 0; i < shoesImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_SHOES_" + i.ToString(), 0) == 0)
            {
                allClothGet[3] = false;
                break;
            }
        }

        //전부 있으면 한개빼고 다시 돌림 or 없는거 나올때까지 돌림

        //allClothGet true면 다시
        while (allClothGet[clothKind])
        {
            clothKind = Random.Range(0, 4);
        }


        if (clothKind == 0)
        {
            // With, say, 10 hair images, this draws 0–9. The draw repeats until the key for that
            // index is not 1.
            clothNum = Random.Range(0, hairImage.Length);
            while (ObscuredPrefs.GetInt("ITEM_HAIR_" + clothNum.ToString(), 0) == 1)
            {
                clothNum = Random.Range(0, hairImage.Length);
            }
            for (int i = 0; i < getColothImage.Length; i++)
            {
                getColothImage[i].sprite = hairSprite[clothNum];
            }
            ObscuredPrefs.SetInt("ITEM_HAIR_" + clothNum.ToString(), 1);

            newLabel[0].SetActive(true);

            // ItemCheck refreshes locks and shares with the new ownership. AllGetCheck, run at the
            // end, updates the ad and collection buttons.
            ItemCheck();
        }
        else if (clothKind == 1)
        {
            clothNum = Random.Range(0, topImage.Length);
            while (ObscuredPrefs.GetInt("ITEM_TOP_" + clothNum.ToString(), 0) == 1)
            {
                clothNum = Random.Range(0, topImage.Length);
            }
            for (int i = 0; i < getColothImage.Length; i++)
            {
                getColothImage[i].sprite = topSprite[clothNum];
            }
            ObscuredPrefs.SetInt("ITEM_TOP_" + clothNum.ToString(), 1);

            newLabel[0].SetActive(true);

            ItemCheck();
        }
        else if (clothKind == 2)
        {
            clothNum = Random.Range(0, bottomImage.Length);
            while (ObscuredPrefs.GetInt("ITEM_BOTTOM_" + clothNum.ToString(), 0) == 1)
            {
                clothNum = Random.Range(0, bottomImage.Length);
            }
            for (int i = 0; i < getColothImage.Length; i++)
            {
                getColothImage[i].sprite = bottomSprite[clothNum];
            }
            ObscuredPrefs.SetInt("ITEM_BOTTOM_" + clothNum.ToString(), 1);

            newLabel[0].SetActive(true);

            ItemCheck();
        }
        else if (clothKind == 3)
        {
            clothNum = Random.Range(0, shoesImage.Length);
            while (ObscuredPrefs.GetInt("ITEM_SHOES_" + clothNum.ToString(), 0) == 1)
            {
                clothNum = Random.Range(0, shoesImage.Length);
            }
            for (int i = 0; i < getColothImage.Length; i++)
            {
                getColothImage[i].sprite = shoesSprite[clothNum];
            }
            ObscuredPrefs.SetInt("ITEM_SHOES_" + clothNum.ToString(), 1);

            newLabel[0].SetActive(true);

            ItemCheck();
        }

        // Rebuilds allClothGet and the button visibility now that one more item is owned.
        AllGetCheck();
    }

    /// <summary>
    /// Ad-reward version of ClothGetSet. The category is fixed by num (0 hair, 1 top, 2 bottom, 3
    /// shoes), so the roulette shows only that category and there is no category redraw. The index
    /// is still redrawn until it hits an unowned one, so the chosen category must have a missing
    /// item. A num outside 0–3 leaves the roulette unchanged and grants nothing, but AllGetCheck
    /// still runs.
    /// </summary>
    public void RewardClothGetSet(int num)
    {
        for (int i = 0; i < 13; i++)
        {
            // randomNum is set to num on every pass. Only the sprite drawn for each slot is
            // random.
            randomNum = num;

            if (randomNum == 0)
            {
                otherClothImage[i].sprite = hairSprite[Random.Range(0, hairSprite.Length)];
                otherClothImage[i + 13].sprite = otherClothImage[i].sprite;
                otherClothImage[i + 26].sprite = otherClothImage[i].sprite;
            }
            else if (randomNum == 1)
            {
                otherClothImage[i].sprite = topSprite[Random.Range(0, topSprite.Length)];
                otherClothImage[i + 13].sprite = otherClothImage[i].sprite;
                otherClothImage[i + 26].sprite = otherClothImage[i].sprite;
            }
            else if (randomNum == 2)
            {
                otherClothImage[i].sprite = bottomSprite[Random.Range(0, bottomSprite.Length)];
                otherClothImage[i + 13].sprite = otherClothImage[i].sprite;
                otherClothImage[i + 26].sprite = otherClothImage[i].sprite;
            }
            else if (randomNum == 3)
            {
                otherClothImage[i].sprite = shoesSprite[Random.Range(0, shoesSprite.Length)];
                otherClothImage[i + 13].sprite = otherClothImage[i].sprite;
                otherClothImage[i + 26].sprite = otherClothImage[i].sprite;
            }
        }

        clothKind = num;

        //옷을 다 먹은게 아니니 전부 확인은 안해도됨

        if (clothKind == 0)
        {
            clothNum = Random.Range(0, hairImage.Length);
            while (ObscuredPrefs.GetInt("ITEM_HAIR_" + clothNum.ToString(), 0) == 1)
            {
                clothNum = Random.Range(0, hairImage.Length);
            }
            for (int i = 0; i < getColothImage.Length; i++)
            {
                getColothImage[i].sprite = hairSprite[clothNum];
            }
            ObscuredPrefs.SetInt("ITEM_HAIR_" + clothNum.ToString(), 1);

            newLabel[0].SetActive(true);

            ItemCheck();
        }
        else if (clothKind == 1)
        {
            clothNum = Random.Range(0, topImage.Length);
            while (ObscuredPrefs.GetInt("ITEM_TOP_" + clothNum.ToString(), 0) == 1)
            {
                clothNum = Random.Range(0, topImage.Length);
            }
            for (int i = 0; i < getColothImage.Length; i++)
            {
                getColothImage[i].sprite = topSprite[clothNum];
            }
            ObscuredPrefs.SetInt("ITEM_TOP_" + clothNum.ToString(), 1);

            newLabel[0].SetActive(true);

            ItemCheck();
        }
        else if (clothKind == 2)
        {
            clothNum = Random.Range(0, bottomImage.Length);
            while (ObscuredPrefs.GetInt("ITEM_BOTTOM_" + clothNum.ToString(), 0) == 1)
            {
                clothNum = Random.Range(0, bottomImage.Length);
            }
            for (int i = 0; i < getColothImage.Length; i++)
            {
                getColothImage[i].sprite = bottomSprite[clothNum];
            }
            ObscuredPrefs.SetInt("ITEM_BOTTOM_" + clothNum.ToString(), 1);

            newLabel[0].SetActive(true);

            ItemCheck();
        }
        else if (clothKind == 3)
        {
            clothNum = Random.Range(0, shoesImage.Length);
            while (ObscuredPrefs.GetInt("ITEM_SHOES_" + clothNum.ToString(), 0) == 1)
            {
                clothNum = Random.Range(0, shoesImage.Length);
            }
            for (int i = 0; i < getColothImage.Length; i++)
            {
                getColothImage[i].sprite = shoesSprite[clothNum];
            }
            ObscuredPrefs.SetInt("ITEM_SHOES_" + clothNum.ToString(), 1);

            newLabel[0].SetActive(true);

            ItemCheck();
        }

        AllGetCheck();
    }



    
    /// <summary>
    /// Equipment counterpart of ClothGetSet, with two categories: board (0) and accessory (1). Each
    /// roulette slot shows a board or an accessory with equal odds. The same rejection loops need
    /// at least one unowned board or accessory.
    /// </summary>
    public void EquipmentGetSet()
    {
        for (int i = 0; i < 13; i++)
        {
            if (Random.Range(0, 2) == 0)
            {
                otherEquipmentImage[i].sprite = boardSprite[Random.Range(0, boardSprite.Length)];
                otherEquipmentImage[i + 13].sprite = otherEquipmentImage[i].sprite;
                otherEquipmentImage[i + 26].sprite = otherEquipmentImage[i].sprite;
            }
            else
            {
                otherEquipmentImage[i].sprite = accessoriSprite[Random.Range(0, accessoriSprite.Length)];
                otherEquipmentImage[i + 13].sprite = otherEquipmentImage[i].sprite;
                otherEquipmentImage[i + 26].sprite = otherEquipmentImage[i].sprite;
            }
        }

        // Random.Range(0, 2) yields 0 or 1. The loop below redraws while the drawn category is
        // complete.
        equipmentKind = Random.Range(0, 2);

        //장비 아이템 전부 있는지 확인
        for (int i = 0; i < allEquipmentGet.Length; i++)
        {
            allEquipmentGet[i] = true;
        }

        for (int i = 0; i < boardImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_BOARD_" + i.ToString(), 0) == 0)
            {
                allEquipmentGet[0] = false;
                break;
            }
        }
        for (int i = 0; i < accessoriImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_ACCESSORI_" + i.ToString(), 0) == 0)
            {
                allEquipmentGet[1] = false;
                break;
            }
        }

        //전부 있으면 한개빼고 다시 돌림 or 없는거 나올때까지 돌림

        //allEquipmentGet true면 다시
        while (allEquipmentGet[equipmentKind])
        {
            equipmentKind = Random.Range(0, 2);
        }

        if (equipmentKind == 0)
        {
            equipmentNum = Random.Range(0, boardImage.Length);
            while (ObscuredPrefs.GetInt("ITEM_BOARD_" + equipmentNum.ToString(), 0) == 1)
            {
                equipmentNum = Random.Range(0, boardImage.Length);
            }
            for (int i = 0; i < getEquipmentImage.Length; i++)
            {
                getEquipmentImage[i].sprite = boardSprite[equipmentNum];
            }
            ObscuredPrefs.SetInt("ITEM_BOARD_" + equipmentNum.ToString(), 1);

            newLabel[1].SetActive(true);

            ItemCheck();
        }
        else if (equipmentKind == 1)
        {
            equipmentNum = Random.Range(0, accessoriImage.Length);
            while (ObscuredPrefs.GetInt("ITEM_ACCESSORI_" + equipmentNum.ToString(), 0) == 1)
            {
                equipmentNum = Random.Range(0, accessoriImage.Length);
            }
            for (int i = 0; i < getEquipmentImage.Length; i++)
            {
                getEquipmentImage[i].sprite = accessoriSprite[equipmentNum];
            }
            ObscuredPrefs.SetInt("ITEM_ACCESSORI_" + equipmentNum.ToString(), 1);

            newLabel[1].SetActive(true);

            ItemCheck();
        }

        AllGetCheck();
    }

    /// <summary>
    /// num is an ad-reward slot: 4 grants a board and 5 an accessory, since equipmentKind = num -
    /// 4. The roulette shows boards only for num 4 and accessories for any other num. As in the
    /// cloth reward, there is no category redraw, so the chosen category must have an unowned item.
    /// </summary>
    public void RewardEquipmentGetSet(int num)
    {
        for (int i = 0; i < 13; i++)
        {
            if(num == 4)
            {
                otherEquipmentImage[i].sprite = boardSprite[Random.Range(0, boardSprite.Length)];
                otherEquipmentImage[i + 13].sprite = otherEquipmentImage[i].sprite;
                otherEquipmentImage[i + 26].sprite = otherEquipmentImage[i].sprite;
            }
            else
            {
                otherEquipmentImage[i].sprite = accessoriSprite[Random.Range(0, accessoriSprite.Length)];
                otherEquipmentImage[i + 13].sprite = otherEquipmentImage[i].sprite;
                otherEquipmentImage[i + 26].sprite = otherEquipmentImage[i].sprite;
            }
        }

        equipmentKind = num - 4;

        if (equipmentKind == 0)
        {
            equipmentNum = Random.Range(0, boardImage.Length);
            while (ObscuredPrefs.GetInt("ITEM_BOARD_" + equipmentNum.ToString(), 0) == 1)
            {
                equipmentNum = Random.Range(0, boardImage.Length);
            }
            for (int i = 0; i < getEquipmentImage.Length; i++)
            {
                getEquipmentImage[i].sprite = boardSprite[equipmentNum];
            }
            ObscuredPrefs.SetInt("ITEM_BOARD_" + equipmentNum.ToString(), 1);

            newLabel[1].SetActive(true);

            ItemCheck();
        }
        else if (equipmentKind == 1)
        {
            equipmentNum = Random.Range(0, accessoriImage.Length);
            while (ObscuredPrefs.GetInt("ITEM_ACCESSORI_" + equipmentNum.ToString(), 0) == 1)
            {
                equipmentNum = Random.Range(0, accessoriImage.Length);
            }
            for (int i = 0; i < getEquipmentImage.Length; i++)
            {
                getEquipmentImage[i].sprite = accessoriSprite[equipmentNum];
            }
            ObscuredPrefs.SetInt("ITEM_ACCESSORI_" + equipmentNum.ToString(), 1);

            newLabel[1].SetActive(true);

            ItemCheck();
        }

        AllGetCheck();
    }

    /// <summary>
    /// Rebuilds the full-ownership flag for every category from prefs, and from those flags the
    /// clothGetAll and equipmentGetAll totals. It hides each complete category's ad-reward button
    /// and switches the get buttons between their "missing items" and "all owned" elements. Awake
    /// and every box grant call it.
    /// </summary>
    public void AllGetCheck()
    {
        clothGetAll = true;

        for (int i = 0; i < allClothGet.Length; i++)
        {
            allClothGet[i] = true;
        }

        for (int i = 0; i < hairImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_HAIR_" + i.ToString(), 0) == 0)
            {
                allClothGet[0] = false;
                break;
            }
        }
        for (int i = 0; i < topImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_TOP_" + i.ToString(), 0) == 0)
            {
                allClothGet[1] = false;
                break;
            }
        }
        for (int i = 0; i < bottomImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_BOTTOM_" + i.ToString(), 0) == 0)
            {
                allClothGet[2] = false;
                break;
            }
        }
        for (int i = 0; i < shoesImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_SHOES_" + i.ToString(), 0) == 0)
            {
                allClothGet[3] = false;
                break;
            }
        }

        // clothGetAll stays true only if no cloth category flag was cleared.
        for (int i = 0; i < allClothGet.Length; i++)
        {
            if (allClothGet[i] == false)
            {
                clothGetAll = false;
                break;
            }
        }

        for (int i = 0; i < allClothGet.Length; i++)
        {
            if (allClothGet[i] == true)
            {
                adsRewardUpButton[i].SetActive(false);
            }
            else
            {
                adsRewardUpButton[i].SetActive(true);
            }
        }

        if(clothGetAll == false)
        {
            clothGetButton[0].SetActive(true);
            clothGetButton[1].SetActive(false);
        }
        else
        {
            clothGetButton[0].SetActive(false);
            clothGetButton[1].SetActive(true);
        }


        equipmentGetAll = true;

        for (int i = 0; i < allEquipmentGet.Length; i++)
        {
            allEquipmentGet[i] = true;
        }

        for (int i = 0; i < boardImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_BOARD_" + i.ToString(), 0) == 0)
            {
                allEquipmentGet[0] = false;
                break;
            }
        }
        for (int i = 0; i < accessoriImage.Length; i++)
        {
            if (ObscuredPrefs.GetInt("ITEM_ACCESSORI_" + i.ToString(), 0) == 0)
            {
                allEquipmentGet[1] = false;
                break;
            }
        }

        for (int i = 0; i < allEquipmentGet.Length; i++)
        {
            if (allEquipmentGet[i] == false)
            {
                equipmentGetAll = false;
                break;
            }
        }

        for (int i = 0; i < allEquipmentGet.Length; i++)
        {
            if(allEquipmentGet[i] == true)
            {
                // Equipment flags map to ad buttons 4 and 5, matching the slot numbers
                // RewardEquipmentGetSet receives.
                adsRewardUpButton[i + 4].SetActive(false);
            }
            else
            {
                adsRewardUpButton[i + 4].SetActive(true);
            }
        }

        if (equipmentGetAll == false)
        {
            equipmentGetButton[0].SetActive(true);
            equipmentGetButton[1].SetActive(false);
        }
        else
        {
            equipmentGetButton[0].SetActive(false);
            equipmentGetButton[1].SetActive(true);
        }
    }

    //박스
    public void OpenClothBox()
    {
        // Recomputes the price first so the check uses the current open count. The window opens
        // only when coin minus 123 is at least the price, so a price of 150 needs 273 coins or
        // more. This call only shows the cloth box pane; the charge happens in OpenClothBoxReal.
        PriceSet();

        if (_gameManager.coin - 123 >= boxPrice[0])
        {
            openItemWindow.SetActive(true);
            equipmentsOpenWindow.SetActive(false);
            clothesOpenWindow.SetActive(true);

            _gameManager._uiManager.OpenWindowSet(20);

            _gameManager.BoxSoundPlay();
        }
        else
        {
            //코인부족
            NotEnoughCoin();
        }
    }

    /// <summary>
    /// Fires openClothButton's onClick listeners, charges the current price through CoinUp with a
    /// negated amount, and increments the stored open count. The charge uses the price from before
    /// the increment: with 2 earlier opens it charges 150, the count becomes 3, and PriceSet then
    /// shows 200.
    /// </summary>
    public void OpenClothBoxReal()
    {
        openClothButton.onClick.Invoke();

        _gameManager.CoinUp(-boxPrice[0]);

        ObscuredPrefs.SetInt("BOX_OPEN_COUNT_CLOTH", ObscuredPrefs.GetInt("BOX_OPEN_COUNT_CLOTH", 0) + 1);

        PriceSet();  //광고보기 가능성이 있으니 그때 가격 표시

        _gameManager._uiManager.OpenWindowSet(9);

        _gameManager._flurryManager.BuyCloth();

        _gameManager._appsflyerManager.BuyCloth();
    }

    /// <summary>
    /// Equipment counterpart of OpenClothBox. A price of 400 needs at least 523 coins.
    /// </summary>
    public void OpenEquipmentBox()
    {
        PriceSet();

        // The same 123 margin as the cloth check applies here.
        if (_gameManager.coin - 123 >= boxPrice[1])
        {
            openItemWindow.SetActive(true);
            clothesOpenWindow.SetActive(false);
            equipmentsOpenWindow.SetActive(true);

            _gameManager._uiManager.OpenWindowSet(20);

            _gameManager.BoxSoundPlay();
        }
        else
        {
            //코인부족
            NotEnoughCoin();
        }
        
    }

    /// <summary>
    /// Slots 0–3 grant a cloth item and slots 4–5 an equipment item. In each branch the reward box
    /// button's listeners run first, then the grant, then window 9 is opened through the UI
    /// manager.
    /// </summary>
    public void AdsRewardOpenBox(int num)
    {
        if (num < 4)
        {
            adsReardOpenBoxButton[0].onClick.Invoke();

            RewardClothGetSet(num);

            _gameManager._uiManager.OpenWindowSet(9);
        }
        else
        {
            adsReardOpenBoxButton[1].onClick.Invoke();

            RewardEquipmentGetSet(num);

            _gameManager._uiManager.OpenWindowSet(9);
        }
    }

    /// <summary>
    /// Equipment counterpart of OpenClothBoxReal. With 1 earlier open it charges 400, the count
    /// becomes 2, and the next price shown is 600.
    /// </summary>
    public void OpenEquipmentBoxReal()
    {
        openEquipmentButton.onClick.Invoke();

        _gameManager.CoinUp(-boxPrice[1]);

        ObscuredPrefs.SetInt("BOX_OPEN_COUNT_EQUIPMENT", ObscuredPrefs.GetInt("BOX_OPEN_COUNT_EQUIPMENT", 0) + 1);

        PriceSet();  //광고보기 가능성이 있으니 그때 가격 표시

        _gameManager._uiManager.OpenWindowSet(9);

        _gameManager._flurryManager.BuyEquipmemt();

        _gameManager._appsflyerManager.BuyEquipment();
    }

    /// <summary>
    /// Deactivating before activating makes the box go through activation again even when it is
    /// already showing. The help box is hidden, its button is shown, and the shortage sound plays.
    /// </summary>
    void NotEnoughCoin()
    {
        notEnoughCoinBox.SetActive(false);
        notEnoughCoinBox.SetActive(true);

        helpBox.SetActive(false);
        helpButton.SetActive(true);

        _gameManager.NotEnoughCoinSoundPlay();
    }

    /// <summary>
    /// The cloth box costs 50 plus 50 per earlier open, capped at 500. The equipment box costs 200
    /// plus 200 per earlier open, capped at 1000. So 3 cloth opens give 200 and 9 or more give 500,
    /// while 4 equipment opens already reach the 1000 cap.
    /// </summary>
    public void PriceSet()
    {
        boxPrice[0] = 50 + (ObscuredPrefs.GetInt("BOX_OPEN_COUNT_CLOTH", 0) * 50);
        boxPrice[1] = 200 + (ObscuredPrefs.GetInt("BOX_OPEN_COUNT_EQUIPMENT", 0) * 200);

        if(boxPrice[0] > 500)
        {
            boxPrice[0] = 500;
        }

        if (boxPrice[1] > 1000)
        {
            boxPrice[1] = 1000;
        }

        boxPriceLabel[0].text = boxPrice[0].ToString();
        boxPriceLabel[1].text = boxPrice[1].ToString();
        boxPriceLabel[2].text = boxPrice[0].ToString();
        boxPriceLabel[3].text = boxPrice[1].ToString();
    }

    /// <summary>
    /// Counts one ad view for slot num. Slots 0–3 need 3 views and slots 4–5 need 5. On reaching
    /// the target the box for that slot is granted and the count returns to 0. For example, slot 4
    /// at 4 views becomes 5, a board is granted, and the label reads "0 / 5". The counts are then
    /// shown and saved.
    /// </summary>
    public void AdsRewardUp(int num)
    {
        adsRewardCount[num] = adsRewardCount[num] + 1;
        
        if(num < 4)
        {
            if (adsRewardCount[num] >= 3)
            {
                AdsRewardOpenBox(num);

                adsRewardCount[num] = 0;
            }
        }
        else
        {
            if (adsRewardCount[num] >= 5)
            {
                AdsRewardOpenBox(num);

                adsRewardCount[num] = 0;
            }
        }

        AdsRewardCountSet();
    }

    /// <summary>
    /// Writes "n / 3" for slots 0–3 and "n / 5" for slots 4–5, and persists each count under
    /// "ADS_REWARD_COUNT_i" so SelectedButtonCenterSet can reload it.
    /// </summary>
    void AdsRewardCountSet()
    {
        for (int i = 0; i < adsRewardCount.Length; i++)
        {
            if (i < 4)
            {
                adsRewardCountLabel[i].text = adsRewardCount[i].ToString() + " / 3";
            }
            else
            {
                adsRewardCountLabel[i].text = adsRewardCount[i].ToString() + " / 5";
            }
            ObscuredPrefs.SetInt("ADS_REWARD_COUNT_" + i.ToString(), adsRewardCount[i]);
        }

        
    }
}
