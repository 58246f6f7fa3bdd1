/*
 * Forwards to UIManager, calling BlackMaskOff and then BlackMaskOnOf(false), in that order.
 */
using UnityEngine;

public class BlackMaskControl : MonoBehaviour {

	public UIManager _uiManager;

	public void BlackMaskOff()
    {
		_uiManager. BlackMaskOff();
		_uiManager. BlackMaskOnOf(false);
    }
   
   
}
