/*
 * Adds two-finger pinch zoom to a map hosted in a ScrollRect. While no pinch is active, each
 * FixedUpdate checks for a second touch. When it finds one, it records the starting scale, finger
 * distance and position, and disables scrolling. Later FixedUpdates scale and shift mapWorld
 * relative to those values until every finger lifts, which turns scrolling back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapControl : MonoBehaviour {

    public RectTransform mapWorld;
    float curruntScale, curruntDistance;

    public InputField[] test;

    bool multiTouch;

    Vector2 screenCenter;
    Vector2 curruntPos;
    float deltaScale;
    float deltaValue;
    Vector2 deltaTouchDistanceValue;

    public GameObject mapMaskImage;
    public ScrollRect mapScrollRect;

    void Start () {
        screenCenter = new Vector2(Screen.width/2, Screen.height/2);
    }
    public void WaterScaleSet()
    {
        if (Input.touchCount > 1)
        {
            curruntScale = mapWorld.localScale.x;
            curruntDistance
                = Vector2.Distance(Input.GetTouch(0).position,
                Input.GetTouch(1).position);

            mapScrollRect.enabled = false;

            curruntPos = mapWorld.localPosition;
            multiTouch = true;
        }
    }

    private void FixedUpdate()
    {
        if(multiTouch == true)
        {
            if (Input.touchCount > 1)
            {

                deltaValue
                   = curruntDistance - Vector2.Distance(Input.GetTouch(0).position,
                   Input.GetTouch(1).position);

                // Spreading the fingers 100 pixels further apart makes deltaValue -100 and raises
                // the scale by 0.1. A result outside the 0.3 to 1.5 range is ignored, which keeps
                // the last valid scale.
                deltaScale = curruntScale + (-0.001f * deltaValue);

                deltaTouchDistanceValue
                = screenCenter - (Input.GetTouch(0).position + Input.GetTouch(1).position) / 2;

                if (deltaScale < 1.5f && deltaScale > 0.3f)
                {

                    mapWorld.localScale = Vector3.one * deltaScale;

                    mapWorld.localPosition 
                        = curruntPos 
                        - curruntPos * deltaValue * 0.001f
                        + deltaTouchDistanceValue * deltaValue * -0.0024f;
                }
            }
            else
            {
                // Lifting one of the two fingers keeps the pinch state; only lifting every finger
                // ends it.
                if(Input.touchCount == 0)
                {
                    mapMaskImage.gameObject.SetActive(false);
                    mapScrollRect.enabled = true;
                    multiTouch = false;
                }
            }
        }
        else
        {
            WaterScaleSet();
        }
    }

}    
