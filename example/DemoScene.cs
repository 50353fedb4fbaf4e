// Does the Unity host's part: builds what the game's scene would hold (objects, tags, layers and
// the values set in the inspector) with the stand-in engine of stubs/ and the game's own scripts.
using UnityEngine;

/// <summary>
/// Program calls Build before anything else. It empties the scene and zeroes the clock, and the
/// EnemyManager it adds is the one Program then reaches through EnemyManager.instance to spawn the
/// first wave.
/// </summary>
public static class DemoScene
{
    /// <summary>
    /// Layers 8 and 9 are set on the player and the wall and combined in the enemy's layerMask, so
    /// changing either number changes what an enemy's line can hit.
    /// </summary>
    public const int PlayerLayer = 8;
    public const int WallLayer = 9;

    public static void Build(Data.Mode mode, int level, float difficulty)
    {
        // Host.Clear destroys whatever an earlier Build left and sets Time.time back to 0, so
        // Program's time limit and every scheduled call start fresh. The static fields of the game
        // scripts are not touched by it.
        Host.Clear();
        // These statics are set before any object is made, so every script added afterwards
        // already finds this run's mode, level and difficulty.
        Data.MoShi = mode;
        UIMenuBase.CurrentSelectLevel = level;
        Data.DiRenZhiLi = difficulty;

        // The player sits at the origin with a sphere of radius 2 on layer 8. Physics.Linecast
        // only counts active objects holding a SphereCollider on a layer in the mask, so this
        // sphere is what an enemy line can strike.
        GameObject player = Make("_Player", null, 0, 0, 0);
        player.layer = PlayerLayer;
        player.AddComponent<Player>();
        player.AddComponent<SphereCollider>().radius = 2;
        // As a child of the player, this point keeps its offset of 1.5 above the player's origin
        // wherever the player is moved.
        Make("towardto", player, 0, 1.5f, 0);
        // The wall stands halfway between the player and the middle spawn point (z 10 of 20) and
        // blocks a straight line from that point to the origin. A line from the side point at x -8
        // passes about 3.7 units from its centre in the ground plane, outside the radius of 2.
        GameObject wall = Make("wall", null, 0, 1.5f, 10);
        wall.layer = WallLayer;
        wall.AddComponent<SphereCollider>().radius = 2;
        // Each Point gets the tag also as its name. The three GangstersPoint objects set how many
        // enemies a wave brings, since CreateOneWaveEnemy clones one enemy per point.
        Point("GangstersPoint", -8, 20);
        Point("GangstersPoint", 0, 20);
        Point("GangstersPoint", 8, 20);
        Point("GangstersHidePoint", -6, 14);
        Point("GangstersHidePoint", 6, 14);
        Point("hidePos", -4, 9);
        Point("hidePos", 4, 9);
        Point("fake", -3, 5);
        Point("fake", 3, 5);

        UIMenuBase menu = new GameObject("UIMenuBase").AddComponent<UIMenuBase>();
        // Entries are sniper, mine, enemy count, head-shot count. Index i holds level i + 1, so
        // Data.RenWuJiShaShu for level 2 reads gameLevelDates[1] and gives 6, and Program stops
        // once the level counter passes 4.
        menu.gameLevelDates = new GameLevelDate[]
        {
            Level(false, false, 3, 0),
            Level(false, false, 6, 1),
            Level(true, false, 3, 1),
            Level(false, true, 3, 0)
        };

        // The tracer leaves the scene at once, so Host.Step and Physics.Linecast, which walk only
        // Host.objects, never see it, yet GameController still holds its transform.
        GameObject tracer = new GameObject("Tracer");
        Host.Prefab(tracer);
        new GameObject("GameController").AddComponent<GameController>().LineEffectTran = tracer.transform;

        UIGameIn ui = new GameObject("UIGameIn").AddComponent<UIGameIn>();
        ui.HeadShot = new GameObject("HeadShot");
        ui.LeadRank = Row("LeadRank");
        ui.TimeLabel = new GameObject("Time").AddComponent<UILabel>();
        // Ten rows, rank1 to rank10, match the ten entries of RankName. Each row holds labels
        // named KillCount, id and name, which RushColor and Program's Label look up by child name,
        // so renaming one breaks those lookups.
        ui.rankings = new GameObject[10];
        ui.RankName = new string[] { "Wang", "Li", "Zhang", "Liu", "Chen", "Yang", "Zhao", "Huang", "Zhou", "Wu" };
        for (int i = 0; i < ui.rankings.Length; i++)
        {
            ui.rankings[i] = Row("rank" + (i + 1));
        }

        // The AudioSource shares the object with AudioManager, whose Play methods go through that
        // object's audio source.
        GameObject sound = new GameObject("AudioManager");
        sound.AddComponent<AudioSource>();
        AudioManager audioManager = sound.AddComponent<AudioManager>();
        audioManager.hitClip = Clip("hit");
        audioManager.niceClip = Clip("nice");
        audioManager.moneyClip = Clip("money");
        audioManager.gDieClip = Clip("die");

        // The enemy prefab is already out of the scene when the manager receives it, so only the
        // clones made by Instantiate are live enemies.
        new GameObject("EnemyManager").AddComponent<EnemyManager>().enemyPrefab = EnemyPrefab();
    }

    /// <summary>
    /// Builds one enemy template whose children sit at positions local to the enemy. When
    /// Host.Clone copies it, every field pointing at the enemy's own children or components is
    /// re-pointed at the clone's copies.
    /// </summary>
    static GameObject EnemyPrefab()
    {
        GameObject enemy = new GameObject("Enemy");
        enemy.tag = "Gangsters";
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<Animation>();
        enemy.AddComponent<AudioSource>();
        enemy.AddComponent<EnemyAnimation>();
        EnemySound sound = enemy.AddComponent<EnemySound>();
        sound.ak47Shoot = Clip("ak47_shoot");
        sound.m4a1Shoot = Clip("m4a1_shoot");
        sound.ak47Reload = Clip("ak47_reload");
        sound.m4a1Reload = Clip("m4a1_reload");
        Enemy ai = enemy.AddComponent<Enemy>();
        // Both guns share one spot at x 0.3 and chest height. Each ShootPos child lies ahead of
        // its gun, 0.6 for AK47 and 0.7 for M4A1.
        ai.ak47Obj = Make("AK47", enemy, 0.3f, 1.3f, 0.4f);
        ai.m4a1Obj = Make("M4A1", enemy, 0.3f, 1.3f, 0.4f);
        ai.ak47ShootPos = Make("ShootPos", ai.ak47Obj, 0, 0, 0.6f).transform;
        ai.m4a1ShootPos = Make("ShootPos", ai.m4a1Obj, 0, 0, 0.7f).transform;
        ai.bfObj = Make("body", enemy, 0, 1, 0);
        ai.bfObj.AddComponent<Renderer>();
        ai.fireEffect = Make("fireEffect", enemy, 0, 1.3f, 1);
        ai.fireEffect.AddComponent<ParticleSystem>();
        ai.Head = Make("head", enemy, 0, 1.7f, 0);
        ai.headobj = ai.Head.transform;
        // Bits 8 and 9 are set: 256 + 512 = 768. So the enemy's lines can hit the player's sphere
        // and the wall's sphere and nothing else built here.
        ai.layerMask = (1 << PlayerLayer) | (1 << WallLayer);
        // Taking the enemy and its children out of the scene keeps the template from getting
        // Updates or being counted among the living enemies.
        Host.Prefab(enemy);
        return enemy;
    }

    /// <summary>
    /// The parent is set before localPosition, so the coordinates are relative to the parent. With
    /// a null parent the object sits at the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x, float y, float z)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent == null ? null : parent.transform;
        obj.transform.localPosition = new Vector3(x, y, z);
        return obj;
    }

    // A way point on the ground, facing the player.
    static void Point(string tag, float x, float z)
    {
        // LookRotation(-x, 0, -z) faces from the point toward the origin. For (8, 20) the forward
        // is (-8, 0, -20), while a point at (0, 0) would give a zero vector and so the identity
        // rotation.
        GameObject point = Make(tag, null, x, 0, z);
        point.tag = tag;
        point.transform.rotation = Quaternion.LookRotation(new Vector3(-x, 0, -z));
    }

    static GameLevelDate Level(bool sniper, bool mine, int enemyNums, int hitHeadNums)
    {
        GameLevelDate level = new GameLevelDate();
        level.SniperLevel = sniper;
        level.MineLevel = mine;
        level.EnemyNums = enemyNums;
        level.HitHeadNums = hitHeadNums;
        return level;
    }

    static GameObject Row(string name)
    {
        GameObject row = new GameObject(name);
        Make("KillCount", row, 0, 0, 0).AddComponent<UILabel>();
        Make("id", row, 0, 0, 0).AddComponent<UILabel>();
        Make("name", row, 0, 0, 0).AddComponent<UILabel>();
        return row;
    }

    static AudioClip Clip(string name)
    {
        AudioClip clip = new AudioClip();
        clip.name = name;
        return clip;
    }
}
