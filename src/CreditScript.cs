using UnityEngine;
using UnityEngine.SceneManagement; //ないとシーンチェンジが出来ない

// エンディングスタッフロールスクリプト
public class CreditScript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Zキーを押すとメニューシーンに移動
        if (Input.GetKey("z"))
        {
            SceneManager.LoadScene("Menu");
        }
    }
}
