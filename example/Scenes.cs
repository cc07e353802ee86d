// ホスト（Unity の代わり）: シーンファイルの代わりに、ゲームのコンポーネントでシーンを組み立てる
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Build runs on every scene load: Load installs it as SceneManager.builder, and Engine.Frame calls
/// back into it whenever SceneManager.next is set, so current names the last scene built.
/// </summary>
public static class Scenes
{
    public static string current;

    public static void Load(string name)
    {
        // The builder must be set first, because Engine.Load clears the old scene and then calls
        // it.
        SceneManager.builder = Build;
        Engine.Load(name);
    }

    static void Build(string name)
    {
        current = name;
        // A name not listed builds nothing, and Status then prints nothing after the scene name.
        switch (name)
        {
            case "Menu":
                Make("Main Camera", 0, 0, tag: "MainCamera").AddComponent<Camera>();
                GameObject background = Make("Background", 0, 0);
                // Status reads this material's _MainTex offset; until something sets it, it prints
                // 0.00.
                background.AddComponent<Renderer>().sharedMaterial = new Material();
                background.AddComponent<Background>();
                Sound(0);
                break;
            case "Stage":
                Stage();
                break;
            case "Ending":
                Ending();
                break;
            case "Credit":
                Make("Credit", 0, 0).AddComponent<CreditScript>();
                break;
        }
    }

    static void Stage()
    {
        Make("Main Camera", 0, 2, tag: "MainCamera").AddComponent<Camera>();
        // The ground's top is at y 0: centred at y -0.5 and 1 high, it spans x -100 to 100 and z
        // -1 to 1.
        Box<BoxCollider>(Make("Ground", 0, -0.5f), Vector3.zero, new Vector3(200, 1, 2), false);

        GameObject devil = Make("Devil", 0, 0, tag: "Player");
        // Centred 1 above the pivot and 2 high, the devil's box spans y 0 to 2, so it rests on the
        // ground.
        Box<CharacterController>(devil, new Vector3(0, 1), new Vector3(1, 2, 1), false);
        Chara_move move = devil.AddComponent<Chara_move>();
        PlayerStatusScript status = devil.AddComponent<PlayerStatusScript>();
        status.HP = 10;
        status.pow = 1;
        status.speed = 5;
        move.effects = devil.AddComponent<DevilEffects>();
        // Each effect is a child of the devil with its own particle child; only punch is one-shot,
        // ending after 0.5 seconds.
        Set(move.effects, "waitEffect", Effect<Effect>("wait", devil, 0, 1, true));
        Set(move.effects, "runEffect", Effect<Effect>("run", devil, 0, 1, true));
        Set(move.effects, "punchEffect", Effect<Effect>("punch", devil, 0, 0.5f, false));
        Set(move.effects, "chargeEffect", Effect<Effect>("charge", devil, 0, 1, true));
        move.animation = devil.AddComponent<DevilAnimation>();
        Animator animator = devil.AddComponent<Animator>();
        // Positions follow DevilAnimationState, whose values are the state parameter, so value 3
        // shows Punch; its 0.5 length returns the animator to Idle, index 0, after half a second,
        // while a length of 0 loops.
        animator.states = new[] { "Idle", "Run", "Jump", "Punch", "Damage" };
        animator.lengths = new[] { 0, 0, 0, 0.5f, 0 };
        animator.behaviours.Add(new AnimationBehaviour());
        Set(move.animation, "animator", animator);

        GameObject lasers = Make("LaserController", 0, 1, devil.transform);
        LaserController controller = lasers.AddComponent<LaserController>();
        // Three looping laser effects become children of the controller and go, as an array, into
        // its private lasers field.
        Set(controller, "lasers", Enumerable.Range(0, 3).Select(i => Effect<Laser>("laser", lasers, 0, 1, true)).ToArray());
        // Each laser gets a 1 by 0.5 by 1 trigger box and a LaserCollider; the lookup sees only
        // active lasers, and all three are active here.
        foreach (Laser laser in controller.GetComponentsInChildren<Laser>())
        {
            Box<BoxCollider>(laser.gameObject, Vector3.zero, new Vector3(1, 0.5f, 1), true);
            laser.gameObject.AddComponent<LaserCollider>();
        }
        // The beam's particle sits 5 along local x, so its 10-long trigger box covers local x 0 to
        // 10 from the controller.
        Effect beam = Effect<Effect>("beam", lasers, 5, 1, true);
        Set(controller, "chargeLaser", beam);
        GameObject beamParticle = beam.GetComponentInChildren<ParticleSystem>().gameObject;
        Box<BoxCollider>(beamParticle, Vector3.zero, new Vector3(10, 1, 1), true);
        beamParticle.AddComponent<ChargeLaserCollider>();
        // The punch trigger sits 1 ahead of and 1 above the devil; PunchCollider switches it off
        // in Start until the game turns it on.
        Box<BoxCollider>(Make("Punch", 1, 1, devil.transform), Vector3.zero, new Vector3(1, 1, 1), true).gameObject.AddComponent<PunchCollider>();

        GameObject effects = Make("EffectManager", 0, 0);
        effects.AddComponent<EffectManager>();
        foreach (string effect in new[] { "ef_hit", "ef_hit", "ef_smoke", "ef_smoke" })
        {
            Effect<Effect>(effect, effects, 0, 0.5f, false);
        }
        // The effects hang under one object registered as the Prehub/EffectManager resource;
        // Instantiate then adds a copy named EffectManager(Clone) with copied children.
        Resources.Add("Prehub/EffectManager", effects);
        Object.Instantiate(effects);

        Sound(1);
        // The enemy starts at x 4 and the boss at x 16; each names an attack prefab that Shot
        // registers below.
        Enemy("Enemy", 4, "EnemyAttack", 5, new Vector3(1, 2, 1)).AddComponent<EnemyAI>().m_rotMax = 0.1f;
        GameObject boss = Enemy("Boss", 16, "BossRandomShot", 9, new Vector3(2, 3, 1));
        boss.AddComponent<BossAI>().m_rotMax = 0.1f;
        boss.AddComponent<BossDeadScript>().Magic = Make("Magic", 16, 4);
        GameObject warp = Make("Warp", 12, 0);
        warp.transform.position = new Vector3(12, 0, 5);
        warp.AddComponent<BossWarpSCript>().MagicBox = warp;
        Shot("EnemyAttack", E_Attack.AttackType.Snaip, 1);
        E_Attack shot = Shot("BossRandomShot", E_Attack.AttackType.BossRodomShot, 3);
        shot.m_BossRandomShotMin = -1;
        shot.m_BossRandomShotMax = 1;
        shot.m_damage = 2;
    }

    static void Ending()
    {
        GameObject target = Make("Target", 0, 1);
        GameObject camera = Make("Main Camera", 0, 1, tag: "MainCamera");
        camera.transform.position = new Vector3(0, 1, -10);
        camera.AddComponent<Camera>();
        EndingCamera ending = camera.AddComponent<EndingCamera>();
        Set(ending, "_target", target.transform);
        GameObject circle = Make("MagicCircle", 0, 0);
        // GameObject.Find skips inactive objects, so Status prints circle False until the game
        // activates this; the Image object behaves the same way.
        circle.SetActive(false);
        Set(ending, "magicCircle", circle);
        // Status reads fade from the first active Image, which is this one while the Image object
        // stays inactive.
        Set(ending, "fade", Make("Fade", 0, 0).AddComponent<Image>());
        GameObject image = Make("Image", 0, 0);
        image.SetActive(false);
        Set(ending, "image", image.AddComponent<Image>());
        Make("Ending", 0, 0).AddComponent<EndingScript>();
    }

    // 敵かボス: 左（悪魔の方）を向き、攻撃のプレハブ名と体力を持つ
    static GameObject Enemy(string name, float x, string attack, int hp, Vector3 size)
    {
        GameObject enemy = Make(name, x, 0, tag: "Enemy");
        // Turning 270 degrees about y points the forward axis, +z, toward -x, where the devil is.
        enemy.transform.rotation = Quaternion.Euler(new Vector3(0, 270, 0));
        // Raising the box by half its height puts its bottom at the pivot: the 2-high enemy spans
        // y 0 to 2, the 3-high boss y 0 to 3.
        Box<BoxCollider>(enemy, new Vector3(0, size.y / 2), size, false);
        EnemyState state = enemy.AddComponent<EnemyState>();
        state.m_attackName = attack;
        state.m_margin = new Vector3(0, size.y / 2);
        enemy.AddComponent<Enemy_Status>().HP = hp;
        return enemy;
    }

    // 敵の攻撃のプレハブ
    static E_Attack Shot(string name, E_Attack.AttackType type, float endTime)
    {
        GameObject shot = Make(name, 0, 0, tag: "EnemyAttack");
        Box<BoxCollider>(shot, Vector3.zero, new Vector3(0.5f, 0.5f, 0.5f), true);
        E_Attack attack = shot.AddComponent<E_Attack>();
        attack.attacktype = type;
        attack.m_endTime = endTime;
        Resources.Add("Prehub/" + name, shot);
        return attack;
    }

    // BGMとSEの素材を持つSoundManagerと、index番のBGMを流すBGMSound
    static void Sound(int index)
    {
        GameObject sound = Make("SoundManager", 0, 0);
        SoundManager manager = sound.AddComponent<SoundManager>();
        manager.bgmSource = sound.AddComponent<AudioSource>();
        manager.seSource = sound.AddComponent<AudioSource>();
        // Status prints these clip names; the menu passes index 0 to BGMSound and the stage index
        // 1.
        manager.bgmClips = new[] { new AudioClip { name = "menu" }, new AudioClip { name = "stage" } };
        manager.seClips = new[] { new AudioClip { name = "damage" } };
        sound.AddComponent<BGMSound>().index = index;
    }

    // パーティクルを子に持つエフェクト
    static T Effect<T>(string name, GameObject parent, float x, float duration, bool loop) where T : Effect
    {
        GameObject effect = Make(name, 0, 0, parent.transform);
        // The particle sits on a child offset by x, while the returned component sits on the
        // effect object one level up.
        ParticleSystem particle = Make(name + " particle", x, 0, effect.transform).AddComponent<ParticleSystem>();
        particle.duration = duration;
        particle.loop = loop;
        return effect.AddComponent<T>();
    }

    static T Box<T>(GameObject target, Vector3 center, Vector3 size, bool isTrigger) where T : Collider
    {
        T box = target.AddComponent<T>();
        box.center = center;
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged")
    {
        // Parenting keeps world position, so localPosition is set after it to make x and y
        // relative to the parent; z is always 0.
        GameObject made = new GameObject(name) { tag = tag };
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y);
        return made;
    }

    // シーンファイルが [SerializeField] を埋めるのと同じ
    static void Set(object target, string field, object value) => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    // 画面に見えているもの
    public static string Status()
    {
        switch (current)
        {
            case "Menu":
                return $"background offset {Object.FindObjectOfType<Background>().GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex").x:F2}" + Music();
            case "Stage":
                GameObject devil = GameObject.FindGameObjectWithTag("Player");
                return $"devil ({devil.transform.position.x:F2}, {devil.transform.position.y:F2}) hp {devil.GetComponent<PlayerStatusScript>().HP} {devil.GetComponent<Animator>().stateName}"
                    + $" | enemy {Hp("Enemy")} | boss {Hp("Boss")} | lasers {Object.FindObjectsOfType<Laser>().Length} | shots {Object.FindObjectsOfType<E_Attack>().Length}"
                    + $" | effects {string.Join(",", Object.FindObjectsOfType<Effect>().Where(e => e.IsPlaying()).Select(e => e.name))}" + Music();
            case "Ending":
                Transform camera = Camera.main.transform;
                return $"camera ({camera.position.x:F2}, {camera.position.y:F2}, {camera.position.z:F2}) fade {Object.FindObjectOfType<Image>().color.a:F2}"
                    + $" circle {GameObject.Find("MagicCircle") != null} image {GameObject.Find("Image") != null}";
        }
        return "";
    }

    /// <summary>
    /// GameObject.Find skips destroyed and inactive objects, so such an enemy prints as gone.
    /// </summary>
    static string Hp(string name) => GameObject.Find(name)?.GetComponent<Enemy_Status>().HP.ToString() ?? "gone";

    static string Music()
    {
        SoundManager sound = SoundManager.Instance;
        // Reading clears lastOneShot, so each status line shows only an SE played since the
        // previous line, or - if none.
        string se = sound.seSource.lastOneShot?.name ?? "-";
        sound.seSource.lastOneShot = null;
        return $" | bgm {(sound.bgmSource.isPlaying ? sound.bgmSource.clip.name : "-")} | se {se}";
    }
}
