/*
 * Stop shows the ok object, plays the item-get sound, then opens UI window set 10.
 */
using UnityEngine;

public class RouletteControl : MonoBehaviour
{
    public GameObject  ok;
    public GameManager _gameManager;
    public void Stop()
    {
        ok.SetActive(true);
        _gameManager.ItemGetSoundPlay();
        _gameManager._uiManager.OpenWindowSet(10);
    }
   
  
}
