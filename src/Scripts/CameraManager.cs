/*
 * Sets the orthographic size of the attached Camera and moves it to a given point in x and y.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    /// <summary>
    /// カメラの大きさを調整する
    /// </summary>
    public void AdjustCameraSize(float cameraSize)
    {
        gameObject.GetComponent<Camera>().orthographicSize = cameraSize;
    }

    /// <summary>
    /// プレイヤーキャラ位置を送ることで、
    /// メインカメラがプレイヤーキャラを追うようになるメソッド。
    /// </summary>
    public void Camera_Tracking(Vector3 pos)
    {

        // Keeps the camera depth at -10 whatever pos.z holds.
        gameObject.GetComponent<Transform>().position = new Vector3(pos.x, pos.y, -10);
    }
}
