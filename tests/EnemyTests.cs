/*
 * Tests of the enemy AI run in a scene built by DemoScene on the stubbed engine, and time moves
 * only when Host.Step is called. Play clears every static the game keeps between rounds, seeds
 * Random, builds the scene, spawns one wave and returns its enemies. RunUntil then moves time
 * forward in 0.02 s steps, and the assertions read enemy states, game statics, stub records
 * (played clips, ad requests) and values caught by the Messenger listeners. Because these statics
 * are shared, Play must run first in every test, and a case table may call it again for each row.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game's statics are shared, so the tests of this one class run one after another, each on a
// new scene of the example.
public class EnemyTests
{
    /// <summary>
    /// Filled by the Messenger listeners set up below and cleared by Play, so each test sees only
    /// its own kill messages and game-over verdicts.
    /// </summary>
    static readonly List<string> said = new List<string>();
    static float enemyBlood;

    static EnemyTests()
    {
        // Registered once per test run in the static constructor, because Messenger keeps its
        // listeners in a static table; registering them in each test would call every handler once
        // more per test.
        Messenger<float>.AddListener("showEnemyBlood", blood => enemyBlood = blood);
        Messenger<string>.AddListener("showKillEnemyMsg", said.Add);
        Messenger<bool>.AddListener("showGameOver", won => said.Add("showGameOver " + won));
    }

    // Enemies in spawn order: the first and last see the player, the middle one stands behind the wall.
    static Enemy[] Play(Data.Mode mode = Data.Mode.Custom, int level = 1, float difficulty = 1)
    {
        said.Clear();
        // A fixed seed repeats the same spawn choices on each run, such as which gun is shown and
        // which enemies walk or run.
        Random.seed = 7;
        Enemy.gangsterPoints = Enemy.hidePoints = null;
        Enemy.Datas = new int[10];
        Enemy.MinEnemy = 0;
        Enemy.ForAd = HomeKey.handAd = Player.isGameOver = FireBtnEvent.isUserShoot = false;
        Data.CurMapIndex = 1;
        Data.KillCount = Data.HeadShotCount = Data.JiShaShu = Data.JinBiShu = Data.RewardCoins = Data.RewardScores = 0;
        TutorialManager.TutorialIndex = EnemyManager.EnemyNumbers = 0;
        RiseSdk.Instance.requests.Clear();
        DemoScene.Build(mode, level, difficulty);
        // Set after DemoScene.Build, so the round is in play when the wave spawns and when the
        // first step runs.
        Data.YouxiZhuangTai = Data.GState.GAME_PLAY;
        EnemyManager.instance.CreateOneWaveEnemy();
        // One step lets the new enemies run their first frame before the test reads them.
        Host.Step(0.02f);
        return Enemies();
    }

    static Enemy[] Enemies()
    {
        // The stub keeps objects in creation order and FindAll keeps that order, so index 0, 1 and
        // 2 are the enemies in the order they spawned.
        return GameObject.FindGameObjectsWithTag("Gangsters").Select(o => o.GetComponent<Enemy>()).ToArray();
    }

    static bool RunUntil(System.Func<bool> done, float seconds)
    {
        // When done never turns true this just moves time forward by about the given seconds. The
        // result is done() checked once more after the loop, so it is true only if the condition
        // held in time.
        for (float end = Time.time + seconds; !done() && Time.time < end;)
        {
            Host.Step(0.02f);
        }
        return done();
    }

    static void Kill(Enemy enemy, bool head = false)
    {
        // Loops until the hits set the Die state. The loop has no limit, so an enemy that never
        // reaches Die keeps the test running.
        while (enemy.gState != Enemy.EnemyState.Die)
        {
            enemy.ApplyDamage(head);
        }
    }

    static float PlayerBlood()
    {
        return GameObject.Find("_Player").GetComponent<Player>().blood;
    }

    static string Label(GameObject row, string part)
    {
        return row.transform.FindChild(part).GetComponent<UILabel>().text;
    }

    static int Count(Enemy[] enemies, Enemy.EnemyState state)
    {
        return enemies.Count(e => e.gState == state);
    }

    [Fact]
    public void SpawnSetUpHoldsOneGunAndABodyTextureAndPricesTheKill()
    {
        Enemy enemy = Play()[0];
        // Exactly one of the two guns is active, because the two flags must differ.
        Assert.NotEqual(enemy.ak47Obj.activeSelf, enemy.m4a1Obj.activeSelf);
        Assert.StartsWith("role", enemy.bfObj.renderer.material.mainTexture.name);
        Assert.Equal(Enemy.EnemyState.RandomWalk, enemy.gState);
        Kill(enemy);
        Assert.Equal(13, Data.RewardCoins);
    }

    [Fact]
    public void NothingMovesWhileTheGameIsNotInPlay()
    {
        Enemy enemy = Play()[0];
        Data.YouxiZhuangTai = Data.GState.GAME_PAUSE;
        Vector3 before = enemy.transform.position;
        // One second of steps with the game paused must leave the enemy where it stood.
        RunUntil(() => false, 1);
        Assert.Equal(before, enemy.transform.position);
    }

    [Fact]
    public void EnemiesPatrolThenFightOnceTheUserHasShotAndTheySeeThePlayer()
    {
        Enemy[] enemies = Play();
        Vector3 start = enemies[2].transform.position;
        RunUntil(() => false, 2);
        Assert.NotEqual(start, enemies[2].transform.position);
        // Before the user shoots, all three enemies are still patrolling, even the one that has
        // moved.
        Assert.Equal(3, Count(enemies, Enemy.EnemyState.RandomWalk));
        FireBtnEvent.isUserShoot = true;
        // Once the user has shot, enemy 2 has up to 10 s of steps to see the player and switch to
        // Fighting.
        Assert.True(RunUntil(() => enemies[2].gState == Enemy.EnemyState.Fighting, 10));
    }

    [Fact]
    public void AFightingEnemyHitsThePlayerWithATracerAndAGunSound()
    {
        Enemy enemy = Play()[0];
        enemy.gState = Enemy.EnemyState.Fighting;
        // The test assumes the player starts with 100 blood, so any hit shows as blood below 100
        // within the 20 s limit.
        Assert.True(RunUntil(() => PlayerBlood() < 100, 20));
        Assert.True(GameObject.Find("Tracer(Clone)"));
        Assert.Contains(enemy.audio.played, clip => clip.name.EndsWith("_shoot"));
    }

    [Fact]
    public void AnEmptyClipReloadsThenTheEnemyFightsOnWithAFullClip()
    {
        Enemy enemy = Play()[0];
        enemy.gState = Enemy.EnemyState.Fighting;
        Assert.True(RunUntil(() => enemy.gState == Enemy.EnemyState.Reload, 40));
        // The state changes before the clip is sent, so one more step is needed before
        // stand_reload shows as the last animation.
        Host.Step(0.02f);
        Assert.Equal("stand_reload", enemy.animation.played.Last());
        Assert.Contains(enemy.audio.played, clip => clip.name.EndsWith("_reload"));
        Assert.True(RunUntil(() => enemy.gState == Enemy.EnemyState.Fighting, 3));
        // bulletsPerClip is private, so reflection reads it. After the reload the enemy must have
        // 20 again.
        Assert.Equal(20f, typeof(Enemy).GetField("bulletsPerClip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(enemy));
    }

    [Fact]
    public void AnEnemyWhoseLineIsBlockedSearchesUntilItSeesThePlayer()
    {
        Enemy enemy = Play()[1];
        enemy.gState = Enemy.EnemyState.Fighting;
        // On its first step, an enemy whose line to the player is blocked drops from Fighting to
        // FindingPlayer.
        Host.Step(0.02f);
        Assert.Equal(Enemy.EnemyState.FindingPlayer, enemy.gState);
        Assert.True(RunUntil(() => enemy.gState == Enemy.EnemyState.Fighting, 15));
        Assert.True(enemy.transform.position.z < 12);
    }

    [Fact]
    public void EachPoseSendsItsClipOnce()
    {
        Enemy enemy = Play()[0];
        RunUntil(() => false, 1);
        // One second of patrol sends a single clip, so a pose's clip is not sent again on each
        // frame.
        Assert.Single(enemy.animation.played);
        Assert.Contains(enemy.animation.played[0], new[] { "walk", "run" });
        enemy.gState = Enemy.EnemyState.Fighting;
        RunUntil(() => false, 0.1f);
        Assert.Equal("shoot", enemy.animation.played.Last());
        // Switching to Fighting adds exactly one shoot clip to the walk or run clip already sent.
        Assert.Equal(2, enemy.animation.played.Count);
    }

    [Fact]
    public void AHitLowersTheBloodShownAndTurnsTheEnemyToFight()
    {
        Enemy enemy = Play()[0];
        enemy.ApplyDamage(false);
        // One body hit leaves 0.884 of the enemy's blood, so it took 0.116.
        Assert.Equal(0.884, enemyBlood, 3);
        Assert.Equal(Enemy.EnemyState.Fighting, enemy.gState);
        Assert.Equal("hit", AudioManager.instance.audio.played.Last().name);
    }

    [Fact]
    public void ADeadEnemyPaysSavesTheCoinsFallsAndIsGoneTwoSecondsLater()
    {
        Enemy enemy = Play()[0];
        Kill(enemy);
        // The kill is priced at 13 coins, as in the first test.
        Assert.Equal(new[] { "+13 coins" }, said);
        Assert.Equal(1, Data.KillCount);
        // The coins are also saved to PlayerPrefs under JinBiShu, not only kept in Data.
        Assert.Equal(13, PlayerPrefs.GetInt("JinBiShu"));
        Assert.Equal(26, Data.RewardScores);
        // Three enemies spawned and one is dead, so two remain counted.
        Assert.Equal(2, EnemyManager.EnemyNumbers);
        Host.Step(0.02f);
        // The NavMeshAgent is gone one step after the death, so the body no longer moves along its
        // path.
        Assert.Null(enemy.GetComponent<NavMeshAgent>());
        Assert.StartsWith("die_", enemy.animation.played.Last());
        // Still there at 1.9 s and gone after 2.1 s, so removal happens close to 2 s after death.
        RunUntil(() => false, 1.9f);
        Assert.True(enemy.gameObject);
        RunUntil(() => false, 0.2f);
        // The stub's implicit bool treats a destroyed object as false.
        Assert.False(enemy.gameObject);
    }

    [Fact]
    public void ACustomRoundEndsInANewWaveOrTheNextLevelAtTheKillTarget()
    {
        foreach (Enemy enemy in Play(Data.Mode.Custom, 2))
        {
            Kill(enemy);
        }
        // Killing the first wave of three on level 2 does not end the round. A second wave of
        // three spawns at once.
        Assert.Equal(3, EnemyManager.EnemyNumbers);
        Assert.Equal(3, Enemies().Length);
        // This step lets the new wave run its first frame before it is killed.
        Host.Step(0.02f);
        foreach (Enemy enemy in Enemies())
        {
            Kill(enemy);
        }
        RunUntil(() => false, 1.9f);
        // Killing the second wave ends the level, but the level number changes only after about 2
        // s: still 2 at 1.9 s, then 3 at 2.1 s.
        Assert.Equal(2, UIMenuBase.CurrentSelectLevel);
        RunUntil(() => false, 0.2f);
        Assert.Equal(3, UIMenuBase.CurrentSelectLevel);
        // The next level starts with JiShaShu back at 0 and a new wave of three.
        Assert.Equal(0, Data.JiShaShu);
        Assert.Equal(3, Enemies().Length);
    }

    [Fact]
    public void ACustomKillFillsTheLeaderboardWithThePlayerInPlace()
    {
        Enemy[] enemies = Play();
        Kill(enemies[0]);
        Kill(enemies[1]);
        UIGameIn ui = UIGameIn.instance;
        int[] kills = ui.rankings.Select(row => int.Parse(Label(row, "KillCount"))).ToArray();
        int me = System.Array.FindIndex(ui.rankings, row => Label(row, "name") == "you");
        // The id label of LeadRank is one-based, so the player's row index plus one.
        Assert.Equal("" + (me + 1), Label(ui.LeadRank, "id"));
        Assert.Equal("2", Label(ui.LeadRank, "KillCount"));
        Assert.Equal(2, kills[me]);
        // Every row above the player has more than 2 kills, so a row with equal kills is placed
        // below the player.
        Assert.All(kills.Take(me), k => Assert.True(k > 2));
        Assert.Equal(kills.OrderByDescending(k => k), kills);
        // Apart from the player, the rows show the first nine names of RankName, in that order.
        Assert.Equal(ui.RankName.Take(9), ui.rankings.Select(row => Label(row, "name")).Where(n => n != "you"));
        Assert.Equal(Color.yellow, ui.rankings[me].transform.FindChild("name").GetComponent<UILabel>().color);
    }

    [Fact]
    public void ANewWaveFreesTheRoleSlotsWithinTheirCaps()
    {
        Enemy[] first = Play();
        GameObject cover = new GameObject("cover");
        // A sphere of radius 3 on the wall layer at the towardto point blocks the sight line of
        // some enemies.
        cover.layer = DemoScene.WallLayer;
        cover.AddComponent<SphereCollider>().radius = 3;
        cover.transform.position = GameObject.Find("towardto").transform.position;
        FireBtnEvent.isUserShoot = true;
        RunUntil(() => false, 0.1f);
        // With the cover in place, two of the three first enemies start fighting and one keeps
        // patrolling.
        Assert.Equal(1, Count(first, Enemy.EnemyState.RandomWalk));
        EnemyManager.instance.CreateOneWaveEnemy();
        RunUntil(() => false, 0.1f);
        // A second wave still leaves two walkers, because the fighting slots stay taken.
        Assert.Equal(2, Count(Enemies(), Enemy.EnemyState.RandomWalk));
        // A walker took no fighting slot, so killing one frees none for the other.
        Kill(Enemies().First(e => e.gState == Enemy.EnemyState.RandomWalk));
        RunUntil(() => false, 0.1f);
        Assert.Equal(1, Count(Enemies(), Enemy.EnemyState.RandomWalk));
        // On a sniper level a walker that spots the player may take cover first; that starts its
        // fight too, so once all are dead every slot is free and none more.
        Enemy[] sniper = Play(Data.Mode.Custom, 3);
        // Re-seeded after Play, so that this step's draw sends enemy 2 into FightHide.
        Random.seed = 0;
        FireBtnEvent.isUserShoot = true;
        Host.Step(0.02f);
        Assert.Equal(Enemy.EnemyState.FightHide, sniper[2].gState);
        foreach (Enemy enemy in sniper)
        {
            Kill(enemy);
        }
        // hasFightingGCount is a private static, read by reflection, and it must be back at 0 once
        // every fighter is dead.
        Assert.Equal(0, typeof(Enemy).GetField("hasFightingGCount", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
    }

    [Fact]
    public void DifficultyClampsDefenseAttackAndHitChance()
    {
        // In Custom mode a difficulty of 300 gives the clamped values: 45 attack, a hit chance of
        // at most 0.8 and 20 coins. In RenWu mode the same 300 gives the values of difficulty 1.
        foreach (var c in new[] { new { mode = Data.Mode.Custom, k = 1f, attack = 1.35, hit = 0.305f, coins = 13 },
                                  new { mode = Data.Mode.Custom, k = 300f, attack = 45.0, hit = 0.8f, coins = 20 },
                                  new { mode = Data.Mode.RenWu, k = 300f, attack = 1.35, hit = 0.305f, coins = 13 } })
        {
            Enemy[] enemies = Play(c.mode, 1, c.k);
            // Each enemy's MoveShootRandom lies between 0.15 and the case's hit cap.
            Assert.All(enemies, e => Assert.InRange(e.MoveShootRandom, 0.15f, c.hit));
            enemies[0].gState = Enemy.EnemyState.Fighting;
            Assert.True(RunUntil(() => PlayerBlood() < 100, 30));
            // The first hit that lands sets the player's blood to 100 minus the attack, to three
            // decimals.
            Assert.Equal(c.attack, 100 - PlayerBlood(), 3);
            Kill(enemies[2]);
            Assert.Equal(c.coins, Data.RewardCoins);
        }
    }

    [Fact]
    public void AHeadshotTakesDoubleBloodAndPaysThirtyPercentMoreTruncated()
    {
        Enemy enemy = Play()[0];
        enemy.ApplyDamage(true);
        // A head hit takes 0.232, twice the 0.116 of a body hit.
        Assert.Equal(0.768, enemyBlood, 3);
        Kill(enemy, true);
        // The head kill pays 13 × 1.3 = 16.9 coins, cut to 16.
        Assert.Equal(new[] { "Headshot! +16 coins" }, said);
        Assert.Equal(1, Data.HeadShotCount);
        Assert.Equal(16, Data.JinBiShu);
    }

    [Fact]
    public void ARenWuLevelIsWonOnlyAtBothTargetsWithAnAdAfterOddLevelsFromThree()
    {
        // Level 1 is won with body kills. Levels 2 and 3 are lost with body kills, and level 2 is
        // won only with head kills and 3 earlier JiShaShu. Level 3 won with head kills also
        // requests the custom ad and sets both ad flags. Level 4 gives no verdict at all after one
        // wave.
        foreach (var c in new[] { new { level = 1, head = false, before = 0, verdict = "showGameOver True", ad = false },
                                  new { level = 2, head = false, before = 0, verdict = "showGameOver False", ad = false },
                                  new { level = 2, head = true, before = 3, verdict = "showGameOver True", ad = false },
                                  new { level = 3, head = false, before = 0, verdict = "showGameOver False", ad = false },
                                  new { level = 3, head = true, before = 0, verdict = "showGameOver True", ad = true },
                                  new { level = 4, head = true, before = 0, verdict = (string)null, ad = false } })
        {
            Enemy[] enemies = Play(Data.Mode.RenWu, c.level);
            // Set after Play, because Play resets JiShaShu to 0.
            Data.JiShaShu = c.before;
            foreach (Enemy enemy in enemies)
            {
                Kill(enemy, c.head);
            }
            // LastOrDefault gives null when no game-over message came, which the level 4 case
            // expects.
            Assert.Equal(c.verdict, said.LastOrDefault(s => s.StartsWith("showGameOver")));
            Assert.Equal(c.ad, RiseSdk.Instance.requests.Contains("custom"));
            Assert.Equal(c.ad, HomeKey.handAd && Enemy.ForAd);
        }
    }

    [Fact]
    public void EnemiesPauseWhenThePlayerIsDeadOrDuringTheTutorialStepsOfLevelsOneAndTwo()
    {
        // In RenWu, level 1 pauses at tutorial steps 4 and 12 but not at 3 or 13, level 2 pauses
        // at 13 and 16, and level 3 ignores the step. Custom ignores the step. A player marked
        // dead stops enemies in both modes.
        foreach (var c in new[] { new { mode = Data.Mode.RenWu, level = 1, step = 3, dead = false, moves = true },
                                  new { mode = Data.Mode.RenWu, level = 1, step = 4, dead = false, moves = false },
                                  new { mode = Data.Mode.RenWu, level = 1, step = 12, dead = false, moves = false },
                                  new { mode = Data.Mode.RenWu, level = 1, step = 13, dead = false, moves = true },
                                  new { mode = Data.Mode.RenWu, level = 2, step = 13, dead = false, moves = false },
                                  new { mode = Data.Mode.RenWu, level = 2, step = 16, dead = false, moves = false },
                                  new { mode = Data.Mode.RenWu, level = 3, step = 13, dead = false, moves = true },
                                  new { mode = Data.Mode.Custom, level = 1, step = 5, dead = false, moves = true },
                                  new { mode = Data.Mode.Custom, level = 1, step = 0, dead = true, moves = false },
                                  new { mode = Data.Mode.RenWu, level = 3, step = 0, dead = true, moves = false } })
        {
            Enemy enemy = Play(c.mode, c.level)[0];
            TutorialManager.TutorialIndex = c.step;
            Player.isGameOver = c.dead;
            Vector3 before = enemy.transform.position;
            RunUntil(() => false, 0.5f);
            // Any move at all in 0.5 s counts as moving.
            Assert.Equal(c.moves, Vector3.Distance(before, enemy.transform.position) > 0);
        }
    }

    [Fact]
    public void OnMapThreeTheSearchMayKeepToTheMoveTargetUnlessTheEnemyIsClever()
    {
        // Only map 3 with DiRenZhiLi at -50 sends the search somewhere other than the origin. Map
        // 1, and map 3 with 49, make the agent head for Vector3.zero.
        foreach (var c in new[] { new { map = 1, clever = -50f, chases = true },
                                  new { map = 3, clever = 49f, chases = true },
                                  new { map = 3, clever = -50f, chases = false } })
        {
            Enemy enemy = Play(Data.Mode.RenWu)[1];
            Data.CurMapIndex = c.map;
            Data.DiRenZhiLi = c.clever;
            enemy.gState = Enemy.EnemyState.Fighting;
            RunUntil(() => false, 0.1f);
            Assert.Equal(Enemy.EnemyState.FindingPlayer, enemy.gState);
            // A destination exactly at Vector3.zero is what counts as chasing here.
            Assert.Equal(c.chases, Vector3.Distance(enemy.GetComponent<NavMeshAgent>().destination, Vector3.zero) == 0);
        }
    }
}
