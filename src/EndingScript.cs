/*
 * Quits the application while Z is held; Application.Quit is ignored in the Unity editor.
 */
using UnityEngine;
using UnityEngine.SceneManagement; //無いとシーンチェンジ処理が出来ない

//エンディングリザルトスクリプト
public class EndingScript : MonoBehaviour
{
    void Update()
    {
        //Zキーを押すとアプリケーションを終了する
        if (Input.GetKey("z"))
        {
            Application.Quit();
        }
    }
}
