// ゲームの仕事ごとのテスト: example と同じシーンを組み立て、キーを押してフレームを回す
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// エンジンのスタンドインは一つなので、テストは順番に走らせる
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Looked up by tag on every access, so after a scene load these helpers read the new scene's
    /// devil.
    /// </summary>
    static GameObject devil => GameObject.FindGameObjectWithTag("Player");
    static int hp => devil.GetComponent<PlayerStatusScript>().HP;
    static string state => devil.GetComponent<Animator>().stateName;

    /// <summary>
    /// Runs one frame with no keys held, so every test starts from a scene already stepped once.
    /// </summary>
    static void Load(string scene)
    {
        Scenes.Load(scene);
        Run(1);
    }

    /// <summary>
    /// The keys stay held for every frame of this call and are replaced as a set by the next call,
    /// so Run(1, KeyCode.Z) after Run(30, KeyCode.RightArrow) releases the arrow.
    /// </summary>
    static void Run(int frames, params KeyCode[] keys)
    {
        Input.held = keys.ToHashSet();
        for (int count = 0; count < frames; count++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Tests treat a null result as proof that the object was destroyed.
    /// </summary>
    static T Find<T>() => UnityEngine.Object.FindObjectOfType<T>();

    /// <summary>
    /// The true argument includes inactive children; First throws, failing the test, if no effect
    /// has that name.
    /// </summary>
    static Effect Effect(string name) => devil.transform.GetComponentsInChildren<Effect>(true).First(effect => effect.name == name);

    // 悪魔の右に敵の攻撃を出す
    static void Attack() => UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prehub/EnemyAttack"), devil.transform.position + new Vector3(0.3f, 1), Quaternion.identity);

    [Fact]
    public void ArrowsRunAndTurnTheDevilAndSpaceJumpsBackOntoTheGround()
    {
        Load("Stage");
        Run(30, KeyCode.RightArrow);
        Assert.InRange(devil.transform.position.x, 2.4f, 2.6f);
        Assert.Equal("Run", state);
        Assert.True(Effect("run").IsPlaying());
        Run(20, KeyCode.LeftArrow);
        // After twenty frames of LeftArrow the yaw must sit near 180, facing -x.
        Assert.InRange(devil.transform.eulerAngles.y, 179, 181);
        Run(20);
        Assert.Equal("Idle", state);
        Assert.True(Effect("wait").IsPlaying());
        Run(10, KeyCode.Space);
        Assert.True(devil.transform.position.y > 1);
        Assert.Equal("Jump", state);
        Assert.Contains(EffectManager.Instance.effectsMap["ef_smoke"], effect => effect.IsPlaying());
        Run(120);
        // The third argument compares to three decimal places, so the devil must land back at y =
        // 0.
        Assert.Equal(0, devil.transform.position.y, 3);
        Assert.True(devil.GetComponent<CharacterController>().isGrounded);
        // 地面に立っていた間の落下速度は溜まらない
        GameObject.Find("Ground").GetComponent<BoxCollider>().enabled = false;
        Run(6);
        Assert.True(devil.transform.position.y > -0.5f);
    }

    [Fact]
    public void ZPunchesTheEnemyByPowUntilThePunchStateEnds()
    {
        Load("Stage");
        Enemy_Status enemy = Find<EnemyAI>().GetComponent<Enemy_Status>();
        // The punch collider is captured up front so that after the punch state ends the test can
        // check it was switched off again.
        Collider punch = devil.transform.GetComponentInChildren<PunchCollider>().GetComponent<Collider>();
        Run(30, KeyCode.RightArrow);
        Run(1, KeyCode.Z);
        Assert.Equal("Punch", state);
        Assert.True(Effect("punch").IsPlaying());
        // The enemy's HP drops one frame after the frame Z is pressed.
        Run(1);
        Assert.Equal(4, enemy.HP);
        Run(30);
        Assert.Equal("Idle", state);
        Assert.False(punch.enabled);
    }

    [Fact]
    public void XFiresALaserThatHitsTheEnemyForPowTimesThreeAndVanishesPastItsDistance()
    {
        Load("Stage");
        Enemy_Status enemy = Find<EnemyAI>().GetComponent<Enemy_Status>();
        Run(1, KeyCode.X);
        Laser laser = Find<Laser>();
        Run(20);
        Assert.Equal(2, enemy.HP);
        Assert.Contains(EffectManager.Instance.effectsMap["ef_hit"], effect => effect.IsPlaying());
        // Within twenty frames the laser has passed x = 5; sixty frames later it reports IsShot
        // false.
        Assert.True(laser.transform.position.x > 5);
        Run(60);
        Assert.False(laser.IsShot);
    }

    [Fact]
    public void TheNextLaserWaitsForTheIntervalAndFliesTheWayTheDevilFaces()
    {
        Load("Stage");
        Run(20, KeyCode.LeftArrow);
        Run(1, KeyCode.X);
        Run(1);
        // X again two frames after the first shot spawns nothing, which Assert.Single confirms.
        Run(1, KeyCode.X);
        Laser laser = Assert.Single(UnityEngine.Object.FindObjectsOfType<Laser>());
        Run(30);
        Assert.True(laser.transform.position.x < devil.transform.position.x - 5);
        Run(1, KeyCode.X);
        // A count of two means the first laser object still exists after its flight.
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Laser>().Length);
    }

    [Fact]
    public void HoldingXForThreeSecondsFiresABeamThatHurtsEnemiesInIt()
    {
        Load("Stage");
        Enemy_Status enemy = Find<EnemyAI>().GetComponent<Enemy_Status>();
        // After 190 frames of holding X the charge effect is still playing; the beam starts only
        // in the frame X is released.
        Run(190, KeyCode.X);
        Assert.True(Effect("charge").IsPlaying());
        int before = enemy.HP;
        Run(1);
        Assert.True(Effect("beam").IsPlaying());
        Assert.False(Effect("charge").IsPlaying());
        Run(10);
        Assert.True(enemy.HP < before);
        Run(130);
        Assert.False(Effect("beam").IsPlaying());
    }

    [Fact]
    public void ReleasingXBeforeThreeSecondsFiresNoBeam()
    {
        Load("Stage");
        // Releasing after 170 frames gives no beam, so the charge threshold lies between 170 and
        // 190 frames.
        Run(170, KeyCode.X);
        Run(2);
        Assert.False(Effect("beam").IsPlaying());
    }

    [Fact]
    public void AnEnemyAttackHurtsKnocksBackStopsTheEffectsAndPlaysSe0()
    {
        Load("Stage");
        Run(30);
        Attack();
        Run(1);
        // Each hit costs one HP: 9 here, 8 after a second hit in the next test.
        Assert.Equal(9, hp);
        Assert.Equal("Damage", state);
        Assert.False(Effect("wait").IsPlaying());
        Assert.Equal("damage", SoundManager.Instance.seSource.lastOneShot.name);
        Run(42);
        Assert.True(devil.transform.position.x < -3);
        // 左を向いていても、敵から離れる方へ飛ばされる
        Run(200, KeyCode.LeftArrow);
        float x = devil.transform.position.x;
        Attack();
        Run(43);
        Assert.True(devil.transform.position.x < x - 3);
    }

    [Fact]
    public void TheDevilIsNotHitAgainWhileInvincible()
    {
        Load("Stage");
        Attack();
        // A hit 61 frames after the first still leaves HP at 9, while one after about 260 frames
        // lowers it to 8.
        Run(60);
        Attack();
        Run(1);
        Assert.Equal(9, hp);
        Run(200);
        Attack();
        Run(1);
        Assert.Equal(8, hp);
    }

    [Fact]
    public void TheEnemyComesCloserAndFiresShotsThatFlyAtTheDevilAndVanish()
    {
        Load("Stage");
        Transform enemy = Find<EnemyAI>().transform;
        Run(180);
        // After 180 frames the enemy has closed in to x ≈ 1 without firing yet.
        Assert.InRange(enemy.position.x, 0.9f, 1.1f);
        Assert.Null(Find<E_Attack>());
        Run(130);
        E_Attack shot = Find<E_Attack>();
        float x = shot.transform.position.x;
        Run(1);
        // The shot's x falls from frame to frame, moving toward -x.
        Assert.True(shot.transform.position.x < x);
        Run(60);
        Assert.Null(Find<E_Attack>());
        // HP 9 shows that this shot reached the devil once before it vanished.
        Assert.Equal(9, hp);
    }

    [Fact]
    public void TheBossTurnsToTheDevilAndFiresRandomShotsAtIt()
    {
        Load("Stage");
        Transform boss = Find<BossAI>().transform;
        // Moving the devil to x = 20 makes a yaw near 90 mean the boss faces +x.
        devil.transform.position = new Vector3(20, 0, 0);
        Run(60);
        Assert.InRange(boss.eulerAngles.y, 89, 91);
        Run(120);
        // Two HP are lost within these 120 frames.
        Assert.Equal(8, hp);
    }

    [Fact]
    public void ABossRandomShotStartsAimedAtTheDevil()
    {
        Load("Stage");
        GameObject shot = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prehub/BossRandomShot"), new Vector3(-6, 1, 0), Quaternion.identity);
        Run(1);
        // The shot starts with identity rotation at x = -6, so a forward x above 0.8 after one
        // frame means it turned toward the devil at once.
        Assert.True((shot.transform.rotation * Vector3.forward).x > 0.8f);
    }

    [Fact]
    public void EnemiesLoseHpAreKnockedAwayAndDieAndTheDeadBossPutsTheMagicAt17()
    {
        Load("Stage");
        Transform enemy = Find<EnemyAI>().transform;
        Run(1, KeyCode.X);
        Run(35);
        Assert.Equal(2, enemy.GetComponent<Enemy_Status>().HP);
        // The first laser leaves the enemy at 2 HP and pushes it past x = 5; the second laser
        // finishes it.
        Assert.True(enemy.position.x > 5);
        Run(1, KeyCode.X);
        Run(40);
        Assert.Null(Find<EnemyAI>());
        // Three more lasers, each given 71 frames, are enough to destroy the boss.
        for (int shot = 0; shot < 3; shot++)
        {
            Run(1, KeyCode.X);
            Run(70);
        }
        Assert.Null(Find<BossAI>());
        Assert.Equal(17, GameObject.Find("Magic").transform.position.x);
    }

    [Fact]
    public void EffectManagerBorrowsFromTheSceneElseFromThePrefab()
    {
        Load("Stage");
        EffectManager manager = EffectManager.Instance;
        // Instance returns the manager placed in the scene.
        Assert.Same(Find<EffectManager>(), manager);
        manager.Borrow("ef_hit", new Vector3(3, 1, 0));
        Run(1);
        Assert.Equal(3, manager.effectsMap["ef_hit"].Single(effect => effect.IsPlaying()).transform.position.x);
        UnityEngine.Object.Destroy(manager.gameObject);
        Run(1);
        // After that manager is destroyed, Instance builds a new one from the prefab, whose pool
        // holds two ef_smoke entries.
        Assert.Equal("EffectManager(Clone)", EffectManager.Instance.name);
        Assert.Equal(2, EffectManager.Instance.effectsMap["ef_smoke"].Count);
    }

    [Fact]
    public void BorrowSkipsABusyEffectAndAnUnknownName()
    {
        Load("Stage");
        // Three ef_hit requests arrive one frame apart, but the pool has only two entries, so the
        // third is dropped while both are busy.
        for (int x = 1; x <= 3; x++)
        {
            EffectManager.Instance.Borrow("ef_hit", new Vector3(x, 1, 0));
            Run(1);
        }
        // An unknown name is ignored without throwing.
        EffectManager.Instance.Borrow("ef_none", Vector3.zero);
        Assert.Equal(new float[] { 1, 2 }, EffectManager.Instance.effectsMap["ef_hit"].Select(effect => effect.transform.position.x).OrderBy(x => x));
    }

    [Fact]
    public void BgmSoundPlaysTheBgmOfItsIndex()
    {
        Load("Stage");
        Assert.True(SoundManager.Instance.bgmSource.isPlaying);
        Assert.Equal("stage", SoundManager.Instance.bgmSource.clip.name);
    }

    [Fact]
    public void BgmIndex100StopsTheBgm()
    {
        Load("Stage");
        SoundManager.Instance.gameObject.AddComponent<BGMSound>().index = 100;
        Run(1);
        Assert.False(SoundManager.Instance.bgmSource.isPlaying);
    }

    [Fact]
    public void TheMenuBackgroundScrollsWithTheCamera()
    {
        Load("Menu");
        Camera.main.transform.position = new Vector3(12.5f, 0, 0);
        Run(1);
        // A camera x of 12.5 must give a texture offset of 0.25 to three decimals.
        Assert.Equal(0.25f, Find<Background>().GetComponent<Renderer>().sharedMaterial.GetTextureOffset("_MainTex").x, 3);
    }

    [Theory]
    [InlineData(true, 0)]
    [InlineData(false, 5)]
    public void TheWarpBoxComesToZ0OnlyWithAllThreeClearFlags(bool third, float z)
    {
        // The flags are static and are read while the scene loads, so they are set before Load and
        // cleared afterward; otherwise they would carry into later tests, which run one at a time.
        GameFlags.clearFlag1 = GameFlags.clearFlag2 = true;
        GameFlags.clearFlag3 = third;
        Load("Stage");
        GameFlags.clearFlag1 = GameFlags.clearFlag2 = GameFlags.clearFlag3 = false;
        Assert.Equal(z, Find<BossWarpSCript>().MagicBox.transform.position.z);
    }

    [Fact]
    public void TheEndingCameraOrbitsThenApproachesWithAWhiteFadeAndShowsTheImage()
    {
        Load("Ending");
        Transform camera = Camera.main.transform;
        Vector3 target = GameObject.Find("Target").transform.position;
        // After 70 frames the camera orbits at exactly 10 units from the target with the magic
        // circle present; later the white image passes half alpha, the camera closes to within
        // 1.1, and the image fades back to zero.
        Run(70);
        Assert.NotNull(GameObject.Find("MagicCircle"));
        Assert.True(camera.position.x > 1);
        Assert.Equal(10, Vector3.Distance(camera.position, target), 3);
        Run(200);
        Assert.InRange(Find<Image>().color.a, 0.4f, 0.6f);
        Run(100);
        Assert.True(Vector3.Distance(camera.position, target) < 1.1f);
        Assert.NotNull(GameObject.Find("Image"));
        Run(150);
        Assert.InRange(Find<Image>().color.a, 0.4f, 0.6f);
        Run(150);
        Assert.Equal(0, Find<Image>().color.a);
    }

    [Fact]
    public void ZQuitsTheEndingAndLoadsTheMenuFromTheCredits()
    {
        bool quit = false;
        Action onQuit = () => quit = true;
        // The handler is removed right after the Z frame so that later tests do not write to this
        // local.
        Application.quitting += onQuit;
        Load("Ending");
        Run(1, KeyCode.Z);
        Application.quitting -= onQuit;
        Assert.True(quit);
        Load("Credit");
        Run(1, KeyCode.Z);
        // On the credit scene, Z loads the menu.
        Assert.Equal("Menu", Scenes.current);
    }
}
