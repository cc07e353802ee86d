/*
 * Plays the ending camera sequence as one coroutine started from Start. First the camera orbits
 * the target for about 3 s. Then it closes in for 3 s while a white overlay fades in. Finally the
 * image is shown while the overlay fades out over 5 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//エンディングカメラが円運動してターゲットに向かって接近する
public class EndingCamera : MonoBehaviour
{
    [SerializeField]
    private Transform _target;
    [SerializeField]
    private GameObject magicCircle;
    [SerializeField]
    private Image fade;
    [SerializeField]
    private Image image;

    //回転角度(+:左回り/-:右回り)
    private float angle = -10.0f;

    void Start()
    {
        StartCoroutine(CoCameraWork());
    }

    private void Update()
    {
       
    }

    IEnumerator CoCameraWork()
    {
        float time = 0.0f;
        // At -10 degrees per second, the three-second orbit covers about 30 degrees.
        while (time < 3)
        {
            // The magic circle appears after the first second; SetActive repeats on every later
            // frame of this loop.
            if (time > 1.0f)
            {
                magicCircle.SetActive(true);
            }
            // ターゲットを中心点として円運動する
            //　指定したオブジェクトの座標に対して、上ベクトルを基準に回転する
            transform.RotateAround(_target.position, Vector3.up, angle * Time.deltaTime);
            time += Time.deltaTime;
            yield return null;
        }

        time = 0.0f;
        float colA = 0;
        while (time < 3.0f)
        {
            colA = Mathf.Lerp(0.0f, 1.0f, time / 3.0f);
            fade.color = new Color(1.0f, 1.0f, 1.0f, colA);
            time += Time.deltaTime;
            // MoveTowards advances at most 3 units per second and stops at the target without
            // overshooting.
            transform.position =  Vector3.MoveTowards(transform.position, _target.position, Time.deltaTime * 3.0f);
            yield return null;
        }

        image.gameObject.SetActive(true);

        time = 0;
        colA = 1.0f;
        while(time < 5.0f)
        {
            colA = 1.0f - Mathf.Lerp(0.0f, 1.0f, time / 5.0f);
            fade.color = new Color(1.0f, 1.0f, 1.0f, colA);
            time += Time.deltaTime;
            yield return null;
        }

        colA = 0;
        // The loop exits before time/5 reaches exactly 1, so alpha is forced to 0 here.
        fade.color = new Color(1.0f, 1.0f, 1.0f, colA);
    }
}
