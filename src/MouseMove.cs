using UnityEngine;

public class MouseMove : MonoBehaviour
{
    public static MouseMove mouseMove;

    // 注視点と距離
    public Transform target;
    public float distance = 5f;
    // 回転角度とその初期値
    public float x, y;
    public float defCamX, defCamY;
    // 縦回転の制限
    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;

    void Awake()
    {
        mouseMove = this;
    }

    // Not called while disabled, so camera modes 1 and 2 leave the camera where it is.
    void LateUpdate()
    {
        if (Input.GetMouseButton(0))
        {
            x += Input.GetAxis("Mouse X");
            y -= Input.GetAxis("Mouse Y");
            y = Mathf.Clamp(y, yMinLimit, yMaxLimit);
        }

        Quaternion rotation = Quaternion.Euler(y, x, 0);
        transform.rotation = rotation;
        transform.position = rotation * new Vector3(0, 0, -distance) + target.position;
    }
}
