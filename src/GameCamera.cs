/*
 * Widens the orthographic camera at start so at least devWidth world units fit across the screen;
 * the size is only ever raised.
 */
using UnityEngine;

// 游戏摄像机
public class GameCamera : MonoBehaviour
{
    // 设定的宽和高
    float devHeight = 9.6f;
    float devWidth = 6.4f;
    void Start()
    {
        // A zero height would make aspect non-finite, so the size stays as set.
        if (Screen.height == 0)
        {
            return;
        }
        float orthographicSize = GetComponent<Camera>().orthographicSize;
        float aspect = Screen.width * 1f / Screen.height;
        // Visible width is 2 × size × aspect. For example, size 5 on a 1080×2340 screen gives 4.6
        // < 6.4, so size becomes 6.4 / 0.923 ≈ 6.93.
        if ((orthographicSize * 2) * aspect < devWidth)
        {
            orthographicSize = devWidth / (2 * aspect);
            GetComponent<Camera>().orthographicSize = orthographicSize;
        }
    }

}
