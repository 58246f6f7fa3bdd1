/*
 * Repeats CameraControl's follow, zoom and parallax math every frame in Update. It moves its own
 * transform but writes its results into the referenced CameraControl's public fields, camera and
 * layers. It keeps private copies of cameraPos and cameraControlPos, so a change to
 * CameraControl's inspector cameraControlPos does not reach it. Unlike CameraControl, it places
 * playerShadow at the CameraControl transform and leaves the city flag and name colors alone.
 */
using UnityEngine;

public class CameraUpdate : MonoBehaviour
{
    public CameraControl _cameraControl;
    Vector3 cameraPos = new Vector3(6.4f, 7.5f, -10);
    Vector3 cameraControlPos = new Vector3(6.4f, 0, -10);
    float cameraSizeValue;

  
    void Update()
    {
        _cameraControl.playerShadow.transform.position = _cameraControl.transform.position;
        //카메라 따라가게
        _cameraControl.playerPos_x = _cameraControl.playerPos.transform.position.x;

        //상하 이동
        _cameraControl.overCameraPos_y = _cameraControl.playerPos.transform.position.y - 8.5f;

        if (_cameraControl.overCameraPos_y < 0)
            _cameraControl.overCameraPos_y = 0;

        // The playerPos_x and overCameraPos_y written above live on CameraControl, whose
        // FixedUpdate also rewrites them, along with the camera size and the layers. Whichever
        // script ran last leaves its values.
        cameraPos = cameraControlPos + (_cameraControl.cameraPos_y + _cameraControl.overCameraPos_y) * Vector3.up;

        //카메라 위치 설정
        transform.position = _cameraControl.playerPos_x * Vector3.right + cameraPos;

        //카메라 줌인 줌 아웃
        cameraSizeValue = (_cameraControl.playerPos.transform.position.y - _cameraControl.cameraZoomOutValue) * 0.5f;
        // Same clamp as CameraControl: the extra size stays within 0..cameraSizeMaxValue, read
        // from CameraControl.
        if (cameraSizeValue < 0)
        {
            cameraSizeValue = 0;
        }
        else if (cameraSizeValue > _cameraControl.cameraSizeMaxValue)
        {
            cameraSizeValue = _cameraControl.cameraSizeMaxValue;
        }
        _cameraControl._camera.orthographicSize = _cameraControl.cameraSizeMinValue + cameraSizeValue;

        //배경 왼쪽으로 스크롤
        _cameraControl.back[1].localPosition = _cameraControl.playerPos_x * 0.02f % 60 * Vector3.left + cameraSizeValue * 0.3f * Vector3.up + 0.3f * Vector3.up * _cameraControl.backPos_y;
        _cameraControl.back[2].localPosition = _cameraControl.playerPos_x * 0.06f % 60 * Vector3.left + cameraSizeValue * 0.25f * Vector3.up + 0.25f * Vector3.up * _cameraControl.backPos_y;
        _cameraControl.back[3].localPosition = _cameraControl.playerPos_x * 0.1f % 60 * Vector3.left + cameraSizeValue * 0.2f * Vector3.up + 0.2f * Vector3.up * _cameraControl.backPos_y;
        _cameraControl.back[4].localPosition = _cameraControl.playerPos_x * 0.14f % 60 * Vector3.left + cameraSizeValue * 0.15f * Vector3.up + 0.15f * Vector3.up * _cameraControl.backPos_y;
        _cameraControl.back[5].localPosition = _cameraControl.playerPos_x * 0.18f % 60 * Vector3.left + cameraSizeValue * 0.1f * Vector3.up + 0.1f * Vector3.up * _cameraControl.backPos_y;
        _cameraControl.back[6].localPosition = _cameraControl.playerPos_x * 0.22f % 60 * Vector3.left + cameraSizeValue * 0.05f * Vector3.up + 0.05f * Vector3.up * _cameraControl.backPos_y;
        _cameraControl.back[7].localPosition = _cameraControl.playerPos_x * 0.3f % 60 * Vector3.left + cameraSizeValue * 0.01f * Vector3.up + 0.01f * Vector3.up * _cameraControl.backPos_y;
        _cameraControl.back[8].localPosition = _cameraControl.playerPos_x * 0.25f % 60 * Vector3.left;
        // The layer factors and the % 60 wrap match CameraControl exactly, so a change to one
        // script's factors has to be copied to the other to keep the two in agreement.
        _cameraControl.starPos.localPosition = cameraSizeValue * 0.25f * Vector3.up;
        

    }
}
