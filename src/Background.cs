/*
 * Scrolls the menu background texture sideways each frame, in step with the main camera's x
 * position.
 */
using UnityEngine;

/// <summary>
/// メニュー画面の背景
/// </summary>
public class Background : MonoBehaviour
{
    // 背景の動くスピード（カメラに対する倍数）
    public float speed = 0.1f;

    private void Update()
    {
        // 画像の横と縦の幅に対するスピードを決める
        float scroll = Mathf.Repeat(Camera.main.transform.position.x * speed, 1);
        Vector2 offset = new Vector2(scroll, 0);
        // sharedMaterial changes every renderer that uses this material.
        GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", offset);
        
    }
}
