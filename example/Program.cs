// Starts the game around Enemy.cs as Unity would: sets Data from the arguments, builds the scene,
// creates the first wave and runs the frames at a fixed step, playing the user, whose gun now and
// then hits a living enemy on the body or the head. Prints what the game does, one line each.
using UnityEngine;

public static class Program
{
    /// <summary>
    /// At 0.02 s a frame the loop runs 50 frames per simulated second. The 120-second limit
    /// therefore allows at most 6000 frames, and a shot every 0.8 s comes once per 40 frames.
    /// </summary>
    const float Step = 0.02f;
    const float Seconds = 120;
    const float ShotInterval = 0.8f;

    public static int Main(string[] args)
    {
        // Mode is the index of the exact, case-sensitive enum name, so Custom gives 1 and custom
        // gives -1. With any argument count other than three it is -1, and the || in the next test
        // then stops before args[1] is read.
        int mode = args.Length == 3 ? System.Array.IndexOf(System.Enum.GetNames(typeof(Data.Mode)), args[0]) : -1;
        int level;
        float difficulty;
        // Levels 1 to 4 match the four entries DemoScene puts in gameLevelDates. Bad input prints
        // the usage and exits with code 2.
        if (mode < 0 || !int.TryParse(args[1], out level) || level < 1 || level > 4 || !float.TryParse(args[2], out difficulty))
        {
            System.Console.WriteLine("usage: dotnet run --project example -- RenWu|Custom LEVEL(1-4) DIFFICULTY");
            return 2;
        }
        DemoScene.Build((Data.Mode)mode, level, difficulty);
        bool over = false;
        // The handlers only print, except that the showGameOver handler also sets over, which the
        // loop condition reads before the next frame.
        Messenger<float>.AddListener("showEnemyBlood", blood => Say("showEnemyBlood " + blood.ToString("F2")));
        Messenger<string>.AddListener("showKillEnemyMsg", message => Say("showKillEnemyMsg " + message));
        Messenger<bool>.AddListener("showGameOver", won => { Say("showGameOver " + won); over = true; });

        // Data starts in GAME_PAUSE, so the state is switched to GAME_PLAY before the first wave
        // is spawned.
        Data.YouxiZhuangTai = Data.GState.GAME_PLAY;
        EnemyManager.instance.CreateOneWaveEnemy();
        Say("level " + level + ", wave of " + EnemyManager.EnemyNumbers);
        Player player = GameObject.Find("_Player").GetComponent<Player>();
        // These copies are compared every frame, so a line is printed only when a value changes.
        // nextShot = 1 holds the first shot back until one simulated second has passed.
        float blood = player.blood;
        int coins = Data.JinBiShu;
        int ads = 0;
        int reloading = 0;
        float nextShot = 1;
        // The loop ends on the time limit, a showGameOver message, the player's death, or the
        // level counter passing the last table entry (5 with four entries).
        while (Time.time < Seconds && !over && !Player.isGameOver && UIMenuBase.CurrentSelectLevel <= UIMenuBase._instance.gameLevelDates.Length)
        {
            // These are read before Host.Step so that changes made during the frame show up in the
            // checks below.
            int enemies = EnemyManager.EnemyNumbers;
            int lv = UIMenuBase.CurrentSelectLevel;
            Host.Step(Step);
            GameObject[] living = GameObject.FindGameObjectsWithTag("Gangsters");
            // Counts the enemies now in the Reload state. A line is printed only when the count
            // rises, so a reload lasting many frames is reported once.
            int reloads = System.Array.FindAll(living, o => o.GetComponent<Enemy>().gState == Enemy.EnemyState.Reload).Length;
            if (reloads > reloading)
            {
                Say("an enemy reloads");
            }
            reloading = reloads;
            // The length check keeps the index in range, and Random.Range excludes its upper
            // bound, so with three enemies the index is 0, 1 or 2. The argument is true about a
            // quarter of the time.
            if (Time.time >= nextShot && living.Length > 0)
            {
                nextShot = Time.time + ShotInterval;
                living[Random.Range(0, living.Length)].GetComponent<Enemy>().ApplyDamage(Random.value < 0.25f);
            }
            if (player.blood != blood)
            {
                blood = player.blood;
                Say("player hit, blood " + blood.ToString("F2"));
            }
            if (Data.JinBiShu != coins)
            {
                coins = Data.JinBiShu;
                Say("kill " + Data.KillCount + ", coins " + coins);
            }
            if (UIMenuBase.CurrentSelectLevel != lv)
            {
                Say("level " + UIMenuBase.CurrentSelectLevel);
            }
            // Only a rise is reported, as when a wave is spawned.
            if (EnemyManager.EnemyNumbers > enemies)
            {
                Say("wave of " + EnemyManager.EnemyNumbers);
            }
            // ads keeps its value across frames, so each request in RiseSdk's list is printed
            // once, in order.
            for (; ads < RiseSdk.Instance.requests.Count; ads++)
            {
                Say("ad requested: " + RiseSdk.Instance.requests[ads]);
            }
        }
        // The first matching reason wins: death, then showGameOver, then a level counter past the
        // table before the time limit, else time up.
        Say(Player.isGameOver ? "player dead" : over ? "level over" : Time.time < Seconds ? "no more levels" : "time up");
        // Only the Custom mode prints the ranking rows and the player's own row at the end.
        if (Data.MoShi == Data.Mode.Custom)
        {
            foreach (GameObject row in UIGameIn.instance.rankings)
            {
                Say("rank " + Label(row, "name") + " " + Label(row, "KillCount"));
            }
            Say("you: rank " + Label(UIGameIn.instance.LeadRank, "id") + ", kills " + Label(UIGameIn.instance.LeadRank, "KillCount"));
        }
        return 0;
    }

    static string Label(GameObject row, string part)
    {
        // Finds the child by name and reads its label text, relying on the children that
        // DemoScene's Row made.
        return row.transform.FindChild(part).GetComponent<UILabel>().text;
    }

    static void Say(string line)
    {
        // The time is right-aligned in six characters with two decimals, as in "  1.00s  level 1".
        System.Console.WriteLine("{0,6:F2}s  {1}", Time.time, line);
    }
}
