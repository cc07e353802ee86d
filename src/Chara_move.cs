/*
 * Moves the player character in a 2D plane with a CharacterController. In the Normal state each
 * frame reads input for walking, jumping, punching and laser shots, and in the Damaged state a
 * short knockback arc replaces input. Both states only write moveDirection. Update then applies it
 * through controller.Move and adds gravity afterwards, so vertical speed carries over between
 * frames. A trigger hit from an object tagged EnemyAttack subtracts HP, cancels punch and charge,
 * starts invincibility and switches to Damaged. Damaged returns to Normal once its timer runs out.
 */
using UnityEngine;

public class Chara_move : MonoBehaviour
{
    public CharacterController controller;              // コンポーネント情報

    // プレイヤーの動かし方の状態
    private enum MovingState
    {
        Normal,
        Damaged,
        Attack
    }

    private MovingState state;                         // プレイヤーの動かし方状態を入れるところ
    private Vector3 moveDirection = Vector3.zero;      // 動く方向と移動量
    /// <summary>
    /// Downward acceleration in units per second squared; Update subtracts gravity*deltaTime from
    /// moveDirection.y every frame, about 0.33 at 60 fps.
    /// </summary>
    private float gravity = 20.0f;                     // 重力
    private float direction;                           // プレイヤーvs敵弾　プレイヤーvsエネミー　プレイヤーの方向ベクトル
    public Vector3 main_rotate;                        // 向き変更
    /// <summary>
    /// Seconds of invincibility after a hit, compared against time_keisoku, which only advances
    /// while in the Normal state.
    /// </summary>
    public float muteki_time = 3.0f;                   // 無敵時の経過時間値が入るところ
    private bool isInvincible;                         // 無敵判定
    private float time_keisoku;                        // 計測時間

    public Vector3 Hit_position = Vector3.zero;        // 敵の場所
    public Vector3 chra_position = Vector3.zero;       // プレイヤーの場所
    public Vector3 targetDirection;
    public float jump_time;

    public DevilEffects effects;
    public DevilAnimation animation;

    /// <summary>
    /// Knockback lasts this many seconds; DamageMove counts it down and OnTriggerEnter sets it back
    /// to 0.7 for each new hit.
    /// </summary>
    private float damageTime = 0.7f;                    // はね飛ばされている時間
    /// <summary>
    /// Starting upward speed of the knockback; DamageMove lowers it by 10 per second, so it crosses
    /// zero after 0.4 s and ends near -3 at 0.7 s.
    /// </summary>
    private float damageForceY = 4;                         // 上方向の力
    [SerializeField]
    private PunchCollider punchCollider;                // パンチのコライダー

    private bool isAttacking = false;
    private bool canShootLaser = false;

    public LaserController laserController;
    /// <summary>
    /// Seconds X must be held before a charged shot is allowed; counted down while held and reset
    /// to 3 on release or on a hit.
    /// </summary>
    private float chargeTime = 3.0f; 

    // Start is called before the first frame update
    void Start()
    {
        controller = GetComponent<CharacterController>();  // キャラクター制御コンポーネントを取得

        // 現在の状態を通常状態にする
        state = MovingState.Normal;

        // laserControllerがnullだったら自分を含め、子供から探す
        if (laserController == null)
        {
            laserController = GetComponentInChildren<LaserController>();
        }

        if(punchCollider == null)
        {
            punchCollider = GetComponentInChildren<PunchCollider>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // 2D用に固定
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);

        // 行動状態ごとに処理を変える
        switch (state)
        {
            // 通常状態
            case MovingState.Normal:
                // Movement runs before the key checks, so a punch started this frame only blocks
                // animation changes from the next frame on.
                CameraAxisControl();
                if(Input.GetKeyDown(KeyCode.X))
                {
                    // A fresh press fires the normal laser with AttackToEnemy as the hit callback;
                    // because of the else, a Z press in the same frame is ignored.
                    laserController.ShotLaser(AttackToEnemy);
                }
                else if(Input.GetKeyDown(KeyCode.Z))
                {
                    Attack();
                }

                // チャージ処理
                if (Input.GetKey(KeyCode.X))
                {
                    effects.PlayEffect(DevilEffectType.Charge);
                    // The zero check comes before the decrement, so canShootLaser turns true one
                    // frame after chargeTime drops to 0 or below, just over 3 s of holding from
                    // the start value.
                    if (chargeTime <= 0.0f)
                    {
                        canShootLaser = true;
                    }
                    chargeTime -= Time.deltaTime;

                }
                //チャージエフェクトを出してから
                else if (Input.GetKeyUp(KeyCode.X))
                {
                    // Releasing X fires the charged laser only if charging finished; either way
                    // the charge time, flag and effect are reset for the next hold.
                    if (canShootLaser)
                    {
                        laserController.ShotChargeLaser();
                    }
                    chargeTime = 3.0f;
                    canShootLaser = false;
                    effects.StopEffect(DevilEffectType.Charge);
                }

                // 無敵中は無敵時間を計測する
                if (isInvincible)
                {
                    // Invincibility only counts down in this state, so its 3 s begin once the
                    // knockback has ended.
                    mutekihantei();
                }

                break;
            case MovingState.Damaged:
                // ダメージ状態
                DamageMove();
                break;
        }

        // アニメーションの地面を離れた判定を設定
        animation.SetGround(controller.isGrounded);

        //プレイヤーの操作に行う関数
        controller.Move(moveDirection * Time.deltaTime);

        // 接地中は落下速度を溜めない
        if (controller.isGrounded)
        {
            // Zeroing before gravity leaves a grounded character with y = -gravity*deltaTime,
            // which the next Move uses to keep it pressed to the ground.
            moveDirection.y = 0;
        }

        // 重力の関数を入れる
        moveDirection.y -= gravity * Time.deltaTime;
    }

    // 無敵時間処理
    public void mutekihantei()
    {
        // プレイヤーが地面が離れた時に重力が反映されてない場合の処理
        if (!controller.isGrounded)
        {
            // While invincible and airborne, gravity is subtracted here as well as in Update, so
            // the character falls twice as fast during that time.
            moveDirection.y -= gravity * Time.deltaTime;
        }

        // 無敵時間の計測
        if (muteki_time <= time_keisoku)
        {
            // 計測したものを0に戻す
            time_keisoku = 0;
            // The comparison precedes the increment: with muteki_time 3 invincibility ends on the
            // first frame after time_keisoku reaches 3, and the timer is zeroed for the next hit.
            isInvincible = false;
        }
        time_keisoku += Time.deltaTime;
    }

    // 被ダメージ時の移動処理
    void DamageMove()
    {
        // damageTime is not reset here; OnTriggerEnter sets it again before the next Damaged
        // state.
        if(damageTime <= 0)
        {
            // 移動ステータスを通常に変更
            ChangeState(MovingState.Normal);
            return;
        }

        // 左右の向きをカメラから見た正面方向に変える
        Vector3 forward = Camera.main.transform.TransformDirection(Vector3.right);

        // 敵との位置関係によって、飛ばされる方向を変える
        if (chra_position.x >= Hit_position.x)
        {
            // The push runs along the camera's right axis at 5 units per second when the player is
            // right of or level with the hit, otherwise left. Only x matters because both
            // positions were stored with y and z at 0.
            moveDirection = forward * 5;
        }
        else
        {
            moveDirection = forward * -5;
        }

        // 上方向の力を徐々に削る
        damageForceY -= 10 * Time.deltaTime;
        // 飛ばされる方向に力を反映
        moveDirection.y = damageForceY;

        // moveDirection.y is overwritten each frame above, so the gravity Update subtracts is
        // discarded and the arc follows damageForceY alone.
        damageTime -= Time.deltaTime;
    }

    /// <summary>
    /// 攻撃処理
    /// </summary>
    void Attack()
    {
        // 攻撃終了時に何かする処理をセット
        animation.RegisterAction("Punch", AttackEnd);

        // パンチモーション再生
        animation.PlayState(DevilAnimationState.Punch);

        effects.PlayEffect(DevilEffectType.Punch);

        // パンチの攻撃力をセット
        punchCollider.SetAttack(GetComponent<PlayerStatusScript>().pow);

        // パンチのコライダーを有効化
        punchCollider.SetActiveCollider(true);

        // 攻撃フラグを立てる
        isAttacking = true;
    }

    /// <summary>
    /// パンチ攻撃終了時の処理
    /// </summary>
    void AttackEnd()
    {
        // 攻撃フラグを下す
        isAttacking = false;

        // Runs when the Punch state ends, through the callback registered in Attack.
        effects.StopEffect(DevilEffectType.Punch);

        // パンチのコライダーを無効化
        punchCollider.SetActiveCollider(false);
    }

    // カメラが向いている方向にキャラクターを向かせながら移動させる処理
    public void CameraAxisControl()
    {

        PlayerStatusScript status = gameObject.GetComponent<PlayerStatusScript>();
        // 左右の移動が押されたら、倍率をつける
        float moveX = Input.GetAxis("Horizontal");
        // With no horizontal input the current yaw is kept, so the character keeps facing its last
        // direction.
        float yaw = transform.eulerAngles.y;
        if (moveX > 0)
        {
            yaw = 0;
        }
        else if (moveX < 0)
        {
            yaw = 180;
        }
        //　回転情報を登録
        Quaternion targetRotation = Quaternion.Euler(new Vector3(0, yaw, 0));

        // Each frame covers 30 percent of the remaining rotation, so a turn from 0 to 180 degrees
        // takes several frames instead of snapping.
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 0.3f);

        // Vertical speed is saved because the next assignment rebuilds moveDirection from input
        // alone.
        float moveY = moveDirection.y;

        //空中時は動きを減速させることにする
        if (!controller.isGrounded)
        {
            // Example: full input 1 in the air becomes 0.9, which with speed 5 gives 4.5 units per
            // second instead of 5.
            moveX *= 0.9f;
        }

        //キャラクターを操作する
        moveDirection = new Vector3(moveX, 0f, 0f);

        // ステータスに設定しているスピードを乗算
        moveDirection *= status.speed;
        // y is added back after the multiply, so status.speed scales horizontal movement only.
        moveDirection.y += moveY;

        // 殴っている間は特殊処理
        if (isAttacking)
        {
            // During a punch the horizontal movement above still applies, but jumping, animation
            // and effect changes wait until AttackEnd clears the flag.
            return;
        }

        // 再生するアニメーションを決める
        DevilAnimationState animationState = DevilAnimationState.Idle;
        // 停止時に再生するパーティクル
        DevilEffectType stopEffectType = DevilEffectType.Wait;
        // 走行時に再生するパーティクル
        DevilEffectType runEffectType = DevilEffectType.Run;

        // 左右に移動しているか
        if (Mathf.Abs(moveX) > .1f)
        {
            // 走行モーションを再生
            animationState = DevilAnimationState.Run;
            // 走行時に停止しているパーティクルは再生しない
            runEffectType = DevilEffectType.Wait;
            // 一定以上速い速度で走ったら
            if (Mathf.Abs(moveX) > .8f)
            {
                // 走行パーティクルを再生
                stopEffectType = DevilEffectType.Run;
            }
        }
        
        // ジャンプしているか
        if(Jump())
        {
            // ジャンプモーションを再生
            animationState = DevilAnimationState.Jump;
            // 煙エフェクトを発生させる
            EffectManager.Instance.Borrow("ef_smoke", transform.position);
        }

        // アニメーションを再生
        animation.PlayState(animationState);
        // エフェクトを再生
        effects.PlayEffect(stopEffectType);
        // エフェクトを停止
        effects.StopEffect(runEffectType);
    }

    // ジャンプ処理
    private bool Jump()
    {
        // スペースキーが押されていたらジャンプ
        if (Input.GetKey(KeyCode.Space))
        {
            // jump_time only resets on frames where Space is up and the character is grounded, so
            // holding Space through a landing does not start a second lift.
            jump_time += Time.deltaTime;
            if (jump_time <= 0.3f)
            {
                // For the first 0.3 s of holding, y is forced to 10 each frame, overriding
                // gravity; a shorter hold gives a lower jump.
                moveDirection.y = 10.0f;
            }

            // True on every frame Space is held, even after the lift or in the air, so the jump
            // animation and smoke effect repeat on each such frame.
            return true;
        }

        //　キャラが地面に触れている時
        if (controller.isGrounded)
        {
            //　計測時間の初期化
            jump_time = 0;
        }

        return false;
    }

    /// <summary>
    /// 行動状態変更処理
    /// </summary>
    /// <param name="stateTo">変更したい状態</param>
    private void ChangeState(MovingState stateTo)
    {
        state = stateTo;
    }

    /// <summary>
    /// 敵に当たったら被ダメージ状態に変更
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        // 通常状態でない場合は被ダメージ処理を行わない
        if (state != MovingState.Normal || isInvincible) { return; }

        // Only objects tagged EnemyAttack cause damage; any other trigger is ignored.
        switch (collider.gameObject.tag)
        {
            case "EnemyAttack":
                // 敵とプレイヤーの位置を取得
                Hit_position = new Vector3(collider.transform.position.x, 0.0f, 0);
                // Both positions keep only x, which DamageMove compares to pick the push
                // direction.
                chra_position = new Vector3(gameObject.transform.position.x, 0.0f, 0);

                // 敵の攻撃を取得
                E_Attack e_Attack = collider.GetComponent<E_Attack>();

                // ステータスを取得
                PlayerStatusScript status = gameObject.GetComponent<PlayerStatusScript>();

                // ダメージを与える処理
                status.HP -= e_Attack.GetDamage();

                // 被ダメと関係のない状態だって場合は初期化する
                damageTime = 0.7f;
                // These resets mean a hit cancels any charge in progress and any punch flag.
                damageForceY = 4;
                canShootLaser = false;
                chargeTime = 3.0f;
                isAttacking = false;
                // The guard at the top rejects triggers while Damaged or invincible, so one hit
                // blocks others for the knockback plus muteki_time.
                isInvincible = true;

                animation.PlayState(DevilAnimationState.Damage);
                effects.StopAllEffects();

                // SE再生
                SoundManager.Instance.PlaySE(0);

                // プレイヤーを被ダメージ状態に変更
                ChangeState(MovingState.Damaged);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// レーザー攻撃が敵に当たった時
    /// </summary>
    /// <param name="enemy"></param>
    private void AttackToEnemy(EnemyState enemy)
    {
        // Returns without damage when no EnemyState is passed. Laser damage is three times pow, so
        // pow 2 deals 6, while the punch collider gets pow itself.
        if (enemy == null)
        {
            return;
        }

        // ダメージ処理を行う
        enemy.Damage(GetComponent<PlayerStatusScript>().pow * 3);
    }
}
