/*
 * Each physics step, the camera follows the player, the orthographic camera zooms out as the
 * player rises, parallax background layers scroll with the player's x, and the city flag and name
 * fade with distance. Separate public calls drive an Animator, a decaying random shake, and a
 * rayMask object that is active while cameraMoving is true. FixedUpdate rewrites the camera
 * position every step, so shake offsets last only until the next step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;



public class CameraControl : MonoBehaviour
{
    public GameManager _gameManager;
    public Transform playerPos;
    public Transform playerRealPos;
    public Transform playerShadow;
    public float playerPos_x;
    public Camera _camera;
    public float test;

    public Transform[] back;
    Vector3 cameraPos = new Vector3(6.4f, 7.5f, -10);
    float cameraSizeValue;
    public float cameraSizeMinValue;
    public float cameraSizeMaxValue;
    public float cameraZoomOutValue;
    Color alphaColor = new Color(0, 0, 0, 0.03f);
    public Transform starPos;
    public FastMobileBloom _bloomOptimized;




    public float cameraPos_y = 7.5f;
    public float overCameraPos_y;
    public Animator cameraAnimator;
    public float backPos_y = -15;
    public Vector3 cameraControlPos = new Vector3(6.4f, 0, -10);

    public float _shake;
    public float _shakeScale;
    public float _shakeAmount;
    public float _decreaseFactor;

    WaitForSeconds startDelay = new WaitForSeconds(0.1f);
    WaitForSeconds delay = new WaitForSeconds(0.01f);
    WaitForSeconds shakeDalay = new WaitForSeconds(0.5f);

    public bool cameraMoving;
    public GameObject rayMask;


    private void FixedUpdate()
    {
        playerShadow.transform.position = playerRealPos.transform.position;

        playerPos_x = playerPos.transform.position.x;
        //상하 이동
        overCameraPos_y = playerPos.transform.position.y - 8.5f;

        // Example with cameraPos_y 7.5 and player y 10: overCameraPos_y is 1.5, so the camera sits
        // at 9 plus cameraControlPos.y. Below y 8.5 the offset is clamped to 0 and the height
        // stays fixed.
        if (overCameraPos_y < 0)
            overCameraPos_y = 0;

        cameraPos = cameraControlPos + (cameraPos_y + overCameraPos_y) * Vector3.up;

        //카메라 위치 설정
        transform.position = playerPos_x * Vector3.right + cameraPos;

        //카메라 줌인 줌 아웃
        cameraSizeValue = (playerPos.transform.position.y - cameraZoomOutValue) * 0.5f;
        // The zoom adds half of the player's height above cameraZoomOutValue, clamped to
        // 0..cameraSizeMaxValue. With a zoom-out value of 6 and player y 10, the extra size is 2,
        // or the maximum if that is smaller.
        if (cameraSizeValue < 0)
        {
            cameraSizeValue = 0;
        }
        else if (cameraSizeValue > cameraSizeMaxValue)
        {
            cameraSizeValue = cameraSizeMaxValue;
        }
        _camera.orthographicSize = cameraSizeMinValue + cameraSizeValue;

        // Each layer moves left by x times its own factor, wrapped by % 60. For example, x 1000 on
        // back[4] gives 140 % 60 = 20, so the layer sits at -20. C# float % keeps the sign, so a
        // negative x moves the layers right. Vertically, each layer sits at its factor times
        // (cameraSizeValue + backPos_y). back[8] only scrolls, and back[0] is never moved.
        back[1].localPosition = playerPos_x * 0.02f % 60 * Vector3.left + cameraSizeValue * 0.3f * Vector3.up + 0.3f * Vector3.up * backPos_y;
        back[2].localPosition = playerPos_x * 0.06f % 60 * Vector3.left + cameraSizeValue * 0.25f * Vector3.up + 0.25f * Vector3.up * backPos_y;
        back[3].localPosition = playerPos_x * 0.1f % 60 * Vector3.left + cameraSizeValue * 0.2f * Vector3.up + 0.2f * Vector3.up * backPos_y;
        back[4].localPosition = playerPos_x * 0.14f % 60 * Vector3.left + cameraSizeValue * 0.15f * Vector3.up + 0.15f * Vector3.up * backPos_y;
        back[5].localPosition = playerPos_x * 0.18f % 60 * Vector3.left + cameraSizeValue * 0.1f * Vector3.up + 0.1f * Vector3.up * backPos_y;
        back[6].localPosition = playerPos_x * 0.22f % 60 * Vector3.left + cameraSizeValue * 0.05f * Vector3.up + 0.05f * Vector3.up * backPos_y;
        back[7].localPosition = playerPos_x * 0.3f % 60 * Vector3.left + cameraSizeValue * 0.01f * Vector3.up + 0.01f * Vector3.up * backPos_y;
        back[8].localPosition = playerPos_x * 0.25f % 60 * Vector3.left;

        // Subtracting 0.03 alpha per unit of x leaves RGB untouched. At x 10 the alpha is 0.7, and
        // it reaches 0 near x 33.3.
        _gameManager._stageManager.cityFlag.color = Color.white - alphaColor * playerPos_x;
        _gameManager._stageManager.cityName[0].color = _gameManager.railColor[_gameManager.railColorNum] - alphaColor * playerPos_x;
        starPos.localPosition = cameraSizeValue * 0.25f * Vector3.up ;

    }

    public void StartCamera()
    {
        cameraAnimator.enabled = true;
       
    }

    public void CameraUp()
    {
        cameraAnimator.SetBool("CameraUp", true);
    }

    public void CameraDown()
    {
        cameraAnimator.SetBool("CameraUp", false);
    }

    /////////////////////////////////Camera Shake
    public void Shake()
    {
        // Calling Shake while a shake is running resets _shake and starts a second coroutine, and
        // both then decrement the shared value.
        _shake = _shakeScale;
        StartCoroutine("ShakeCoroutine");
    }

    private IEnumerator ShakeCoroutine()
    {
        while (_shake > 0f)
        {
            yield return delay;
            // Jolts come about every 0.01 s, but each one subtracts the frame's deltaTime scaled
            // by _decreaseFactor. So _shakeScale 1 with a factor of 2 lasts roughly half a second.
            transform.localPosition = transform.localPosition + Random.insideUnitSphere * _shakeAmount;
            _shake -= Time.deltaTime * _decreaseFactor;
        }

    }

    public void CameraMoveComplete()
    {
        cameraMoving = false;
        rayMask.SetActive(false);
    }

    public void CameraMoveStart()
    {
        cameraMoving = true;
        rayMask.SetActive(true);
    }
}
