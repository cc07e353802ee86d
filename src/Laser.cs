/*
 * Moves one pooled beam in a straight horizontal line. Shot registers a hit callback, plays the
 * effect and picks left or right from the player's yaw. Update then moves the beam at the
 * controller's speed. After it has traveled the controller's distance, the beam disables itself
 * and returns under the controller.
 */
using UnityEngine;

/// <summary>
/// ビームを射出するコンポーネント
/// </summary>
public class Laser : Effect
{
    // ビームの値や親を持つコンポーネント
    private LaserController controller;

    // 射出済みかのフラグ
    private bool isShot;

    private Transform _transform;

    // ビームが射出された場所
    private Vector3 shotPosition;

    private LaserCollider collider;

    // ビームの射出方向
    private Vector3 direction;

    // コンポーネントアクセス用
    public bool IsShot
    {
        get
        {
            return isShot;
        }
    }

    // 初期化
    protected override void Init()
    {
        // 初期化を行う
        base.Init();

        _transform = transform;

        controller = _transform.parent.GetComponent<LaserController>();

        // LaerCollider取得
        collider = GetComponentInChildren<LaserCollider>(true);

        // 発射フラグをfalseにしておく
        isShot = false;

        // ビーム自体は非アクティブにしておく
        gameObject.SetActive(false);
    }

    // ビームを再生する
    public override void Play(float delay = 0)
    {
        // もしこのコンポーネントを持っている自身が非アクティブだったらアクティブにし
        if(!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
        base.Play(delay);

        // 射出済みにする
        isShot = true;
        // The start point is stored and the beam is detached, so it keeps flying whatever the
        // player does afterward.
        shotPosition = _transform.position;

        // 親子関係を解除する
        _transform.parent = null;
    }

    public void Shot(System.Action<EnemyState> hitCallback)
    {
        // コールバックの登録
        collider.RegisterCallback(hitCallback);

        // レーザーを再生する
        Play();

        // レーザーを必ず水平方向に射出する
        float angleY = Mathf.DeltaAngle(180, controller.player.eulerAngles.y);
        // DeltaAngle(180, yaw) gives yaw minus 180 within -180..180: yaw 300 gives 120 and fires
        // right, while yaw 180 gives 0 and fires left.
        direction = angleY > 90 ? Vector3.right : -Vector3.right;
    }

    private void Update()
    {
        // 射出されていない場合は処理をスルーする
        if (!isShot)
        {
            return;
        }

        // 移動処理を行う
        _transform.Translate(direction * controller.Speed * Time.deltaTime);
        // Keeping the rotation at zero makes Translate's local direction match the world axes.
        _transform.localEulerAngles = Vector3.zero;

        // 射出された場所から一定以上離れていたら消す
        if(Vector3.Distance(shotPosition, _transform.position) > controller.Distance)
        {
            // With distance 20 and speed 20, the beam lasts about one second.
            DisableLaser();
        }
    }

    /// <summary>
    /// レーザーを非アクティブにする
    /// </summary>
    public void DisableLaser()
    {
        // 射出フラグをfalseにする
        isShot = false;

        // 自身を非アクティブにする
        gameObject.SetActive(false);

        // 親子関係を元に戻す
        _transform.parent = controller.transform;

        // 座標を戻す
        _transform.localPosition = Vector3.zero;
    }
}
