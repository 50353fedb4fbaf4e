/*
 * Drives one enemy soldier. Update checks the game state, then DoPlay picks and sends an animation
 * name for the current EnemyState, and DoAi runs that state's behaviour: it moves a NavMeshAgent,
 * turns toward the player marker and shoots. States change through line-of-sight checks
 * (FindPlayer, FindPlayerOrSearch), timers and random rolls, while static counters shared by every
 * Enemy cap how many take the fighting, random-walk and hide roles once the user has fired. Start
 * must run first: it picks the weapon, caches the agent and the scene waypoints, and derives
 * defense, hit chance, damage and reward from the difficulty. Hits arrive through ApplyDamage,
 * which calls Killed; a kill updates score and coins, refreshes the custom-mode leaderboard
 * through MakeRankData then RushRank, and decides whether the level ends or a new wave starts.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The enum values below double as animation names: the Play helpers send each value's member name
/// as text, so renaming a member changes the animation that is requested.
/// </summary>
public class Enemy : MonoBehaviour {
    /// <summary>
    /// DoAi handles every state except Reload and Die; those two are driven only by DoPlay and by
    /// ShootGun, ReloadComplete and Killed.
    /// </summary>
    public enum EnemyState {
        Idle,
        Hide,
        RandomWalk,
        ReadyFight,
        Fighting,
        FindingPlayer,
        Reload,
        Die,
        FightHide
    }

    /// <summary>
    /// Members from 1 upward are picked with Random.Range(1, n), whose integer maximum is
    /// exclusive, so None (0) means "not chosen yet" in each of these enums.
    /// </summary>
    public enum IdleType {
        None,
        idle,
        crouch_idle,
    }

    public enum FightType {
        None,
        shoot,
        crouch_shoot,
        walk,
        run
    }

    public enum MoveType {
        None,
        walk,
        run
    }

    public enum ReloadType {
        None,
        run_reload,
        stand_reload,
        crouch_reload
    }

    public enum DieType {
        None,
        die_crouch,
        die_FrontDown,
        die_BackDown,
        die_LeftDown,
        die_RightDown
    }

    /// <summary>
    /// Start picks one of these with Random.Range(0, 2), which gives 0 or 1 with equal chance.
    /// </summary>
    public enum EnemyWeaponType
    {
        AK47,
        M4A1
    }
	
	//敌人身上粒子
	public GameObject fireEffect;
    public Transform ak47ShootPos;
    public Transform m4a1ShootPos;
    /// <summary>
    /// Cached in Start from fireEffect, so that ShootGun can play it without another lookup.
    /// </summary>
    private ParticleSystem fireEffectParticleSystem;
    /// <summary>
    /// Muzzle transform of whichever gun Start left active; ShootGun moves fireEffect here before
    /// each shot.
    /// </summary>
    private Transform shootPos;
	
	/// <summary>
	/// Start sets this to RandomWalk, so Idle only holds until Start has run.
	/// </summary>
	public EnemyState gState = EnemyState.Idle;
    public IdleType gIdle = IdleType.None;
    public FightType gFighting = FightType.None;
    /// <summary>
    /// Stays None until the Die state rolls a type, which is also why PlayDie is called only once.
    /// </summary>
    private DieType gDie = DieType.None;
    public MoveType gHide = MoveType.None;
    public MoveType gRandomWalk = MoveType.None;
    public MoveType gFindingPlayer = MoveType.None;
    public ReloadType gReload;
    public IdleType gReadyFight = IdleType.None;

    /// <summary>
    /// Health on a 0 to 100 scale; Killed broadcasts gBlood * 0.01 as the fraction shown on the
    /// health bar.
    /// </summary>
    private float gBlood = 100;//血
    /// <summary>
    /// Multiplies incoming weapon damage, so a smaller value makes the enemy tougher; Start sets it
    /// between 0.2 and 0.3, and it also sets the kill reward.
    /// </summary>
    private float defense = 1;//防御力
    private float attackforce = 3;//攻击力
    private float hitPlayRandom = 0.5f;//击打玩家几率

    private EnemyWeaponType gunType;//当前敌人武器

    public GameObject ak47Obj;
    public GameObject m4a1Obj; //角色手上的枪的对象
    public GameObject bfObj;
    private NavMeshAgent man;//导航组件

    /// <summary>
    /// Set only in DoAi once the user has fired; FindingPlayer and the moving Fighting stances head
    /// here, and both clear it to force a new pick.
    /// </summary>
    private Transform moveTarget;

    private Transform hideTarget;
    private Transform randomWalkTarget;
    private Transform fightHidePos;

    /// <summary>
    /// Shared by every Enemy and filled by the first Start that finds them null, so waypoints added
    /// to the scene later are not picked up.
    /// </summary>
    public static GameObject[] gangsterPoints;
    public static GameObject[] hidePoints;

    private int rewardCoins;
    /// <summary>
    /// Found by the exact name _Player on first need and shared by all enemies.
    /// </summary>
    private static GameObject playerObj;

    /// <summary>
    /// Start of the current timed window, with 0 meaning none. FindingPlayer and the stationary
    /// Fighting branch share this and TIMELONG, so a state change can carry over a window that is
    /// already running.
    /// </summary>
    private float starTime = 0;
    private float beginShootTime = 0;//发射子弹时间
    private float TIMELONG = 10.5f;
    /// <summary>
    /// setGunProperty replaces this with 0.5 to 0.55 s before any shot is timed.
    /// </summary>
    private float shootTimeInterval = 10;//两次发射子弹时间间隔

    /// <summary>
    /// Zero means that the sniper-level shooting window or the FightHide window has not started;
    /// each is set back to zero when its window ends.
    /// </summary>
    private float ContinuedShootTime = 0;
    private float ContinuedHideTime = 0;
    //当前游戏中的场景敌人不允许同时干一件事, 每次最多只有两个人干同一件事
    public static int fightingGCount = 0; //在战斗的僵尸数量
    public static int randomWalkGCount = 0; //随机走动的僵尸数量
    public static int hideGCount = 0;    //躲藏僵尸数量

    /// <summary>
    /// Slots already taken. DoAi compares these with the public caps above, and the state changes
    /// in the hide, walk, idle, damage and kill code add to or take from them.
    /// </summary>
    private static int hasFightingGCount = 0;   //已经在战斗的僵尸数量
    private static int hasRandomWalkGCount = 0; //已经在随机走动的僵尸数量
    private static int hasHideGCount = 0;   //已经躲藏僵尸数量

    /// <summary>
    /// Start replaces this with 30 for either gun and ReloadComplete refills it to 20; ShootGun
    /// counts it down and enters Reload at 0.
    /// </summary>
    private float bulletsPerClip = 20; //20颗子弹每个弹夹
    private float intervalShootingTime = 0;
	
	/// <summary>
	/// Static, so the Start of each enemy overwrites the value that all the others see.
	/// </summary>
	private static float moveFight = 0.3f; //走动中射击的几率
    private static float moveToMoveFight = 0.15f;//走动初状态进入射击状态的几率
	/// <summary>
	/// The scene object named towardto, looked up lazily by whichever turning or sight method runs
	/// first; all aiming, sight lines and tracers use its position.
	/// </summary>
	private static Transform towardPlayer;
    private float DoPlayTime = 0;
    private float DoNavTime = 0;
    /// <summary>
    /// Set in FindPlayerOrSearch when sight is blocked; true lets FindingPlayer head for moveTarget
    /// during the first three search windows.
    /// </summary>
    private bool bUseMoveTarget = true;
    /// <summary>
    /// Last animation name sent. The Play helpers compare against it, so an animation is requested
    /// once per change instead of every frame.
    /// </summary>
    private string prePlayAnimName = string.Empty;
    public Transform headobj;//射线射出点
    /// <summary>
    /// Counts expired search windows; at 3 the enemy stops using moveTarget, and regaining sight
    /// resets it to 0.
    /// </summary>
    private int findingPlayerCount = 0;
    /// <summary>
    /// Limits what both Linecast sight tests can hit.
    /// </summary>
    public LayerMask layerMask;
	
	/// <summary>
	/// Set when a win on an odd level above 2 requests an ad.
	/// </summary>
	public static bool ForAd = false;
    /// <summary>
    /// Lower bound for the rival kill counts that MakeRankData generates.
    /// </summary>
    public static int MinEnemy = 0;
    /// <summary>
    /// Rival kill counts for the custom-mode leaderboard, kept in descending order by MakeRankData
    /// and read by RushRank.
    /// </summary>
    public static int[] Datas = new int[10];
    public float MoveShootRandom;

    public GameObject Head;
    /// <summary>
    /// Time of the last random fake-point pick on sniper levels; 0 means no pick yet.
    /// </summary>
    public float FindTime;

    /// <summary>
    /// Both weapons draw the same 0.5 to 0.55 s interval, drawn again each time this runs, which is
    /// in Start and on every fighting frame.
    /// </summary>
    void setGunProperty()
    {
        if (gunType == EnemyWeaponType.AK47)
        {
            shootTimeInterval = UnityEngine.Random.Range(0.5f, 0.55f);
        }
        else
        {
            shootTimeInterval = UnityEngine.Random.Range(0.5f, 0.55f);
        }
    }
	
    /// <summary>
    /// Per-enemy setup. The agent, waypoints and difficulty values set here are used without
    /// further checks by every AI method.
    /// </summary>
    void Start() {
	fireEffectParticleSystem = fireEffect.GetComponent<ParticleSystem>();
	// Only the chosen gun's object stays active, and its muzzle becomes shootPos.
	gunType = (EnemyWeaponType) Random.Range(0, 2);

        if (gunType == EnemyWeaponType.AK47)
        {
            m4a1Obj.SetActiveRecursively(false);
            bulletsPerClip = 30;
			shootPos = ak47ShootPos;
        }
        else
        {
            ak47Obj.SetActiveRecursively(false);
            bulletsPerClip = 30;
			shootPos = m4a1ShootPos;
        }

        // Only the first enemy to start pays for the tag searches; the rest reuse the static
        // arrays.
        if (Enemy.gangsterPoints == null)
        {
            gangsterPoints = GameObject.FindGameObjectsWithTag("GangstersPoint");
        }

        if (Enemy.hidePoints == null)
        {
            hidePoints = GameObject.FindGameObjectsWithTag("GangstersHidePoint");
        }
        // Cached once; Killed later destroys this component.
        man = GetComponent<NavMeshAgent>();
        BfTexture();

        #region 难度系数

        // Custom mode scales with Data.DiRenZhiLi, and every other mode uses 1. Example with 10:
        // defense 0.3 - 0.1 = 0.2, move-fight cap 0.3, move-to-fight cap 0.6, attack 2.7, hit cap
        // 0.35, reward (int)(4 / 0.2) = 20.
        int diFangNanDuXiShu;
        if (Data.MoShi == Data.Mode.Custom)
        {
            diFangNanDuXiShu = (int)Data.DiRenZhiLi;
        }
        else
        {
            diFangNanDuXiShu = 1;
        }
        // 防御力
        defense = 0.3f - diFangNanDuXiShu * 0.01f;
        // Floor: from a coefficient of 10 upward, defense stays at 0.2.
        if (defense < 0.2f)
        {
            defense = 0.2f;
        }
        //移动中射击几率
        moveFight = diFangNanDuXiShu * 0.02f + 0.1f;
        // The capped value is only the upper end; the chance actually used is drawn once per
        // enemy, between 0.1 and that value.
        if (moveFight > 0.5f)
        {
            moveFight = 0.5f;
        }
        moveFight = Random.Range(0.1f, moveFight);
        //走动初状态进入射击状态的几率
        moveToMoveFight = diFangNanDuXiShu * 0.05f + 0.1f;
        if (moveToMoveFight >= 0.8f)
        {
            moveToMoveFight = 0.8f;
        }
        moveToMoveFight = Random.Range(0.1f, moveToMoveFight);
        //攻击力
        attackforce = diFangNanDuXiShu * 0.15f + 1.2f;
        // The 45 cap is reached only at a coefficient of 292, since (45 - 1.2) / 0.15 = 292.
        if (attackforce > 45)
        {
            attackforce = 45;
        }
        //命中几率
        hitPlayRandom = 0.3f + diFangNanDuXiShu * 0.005f;
        // The 0.8 cap is reached at a coefficient of 100.
        if (hitPlayRandom > 0.8f)
        {
            hitPlayRandom = 0.8f;
        }
        // Example at coefficient 1: the cap is 0.305, so each enemy hits with a chance somewhere
        // between 0.15 and 0.305.
        hitPlayRandom = Random.Range(0.15f, hitPlayRandom);
        // MoveShootRandom copies the hit chance. The reward below is (int)(4 / defense): 13 at
        // coefficient 1, since 4 / 0.29 is about 13.8, and 20 once defense reaches its 0.2 floor.
        MoveShootRandom = hitPlayRandom;
        //击杀奖励
        rewardCoins = (int)(4 / defense);
        #endregion

        setGunProperty();
        // Every enemy begins in RandomWalk, not in Idle.
        gState = EnemyState.RandomWalk;
    }

    /// <summary>
    /// When play is not running, each frame only stops the agent. In the RenWu mode the enemy also
    /// stays frozen during tutorial steps 4 to 12 of level 1 and 13 to 16 of level 2. DoPlay runs
    /// before DoAi, so a state entered this frame gets its animation on the next frame.
    /// </summary>
    void Update()
    {
        
        if (Data.MoShi == Data.Mode.RenWu)
        {
            if (Data.YouxiZhuangTai != Data.GState.GAME_PLAY || Player.isGameOver || (TutorialManager.TutorialIndex >= 4 && TutorialManager.TutorialIndex <= 12 && UIMenuBase.CurrentSelectLevel == 1) || (TutorialManager.TutorialIndex >= 13 && TutorialManager.TutorialIndex <= 16 && UIMenuBase.CurrentSelectLevel == 2))
            {
                // This check also fails once Killed has destroyed the agent, because Unity
                // compares a destroyed component equal to null.
                if (man && man.enabled)
                {
                    man.Stop();
                }
                return;
            }
        }
        else if(Data.YouxiZhuangTai != Data.GState.GAME_PLAY || Player.isGameOver)
        {
            if (man && man.enabled)
            {
                man.Stop();
            }
            return;
        }

        DoPlay();
        DoAi();
    }

    /// <summary>
    /// Once the user has fired, each frame may first hand this enemy a role from the shared quotas;
    /// then the handler for its state runs.
    /// </summary>
    void DoAi() {
        //当用户射击时将敌人变为AI敌人
        if (FireBtnEvent.isUserShoot)
        {
            // Picked once, from gangster points or hide points with equal chance, and kept until
            // FindingPlayer or Fighting clears it.
            if (!moveTarget)
            {
                GameObject targetTo;
                if (Random.value > 0.5f)
                {
                    targetTo = gangsterPoints[Random.Range(0, gangsterPoints.Length)];
                }
                else
                {
                    targetTo = hidePoints[Random.Range(0, hidePoints.Length)];
                }

               
                if (targetTo)
                {
                    moveTarget = targetTo.transform;
                }
            }

            // Roles are handed out in priority order: a fighting slot first (from Idle, ReadyFight
            // or RandomWalk), then random walk, then hide (both only from Idle). Example: with
            // caps 2, 1, 1 and 2, 0, 0 taken, an Idle enemy gets RandomWalk.
            if (hasFightingGCount < fightingGCount && (gState == EnemyState.Idle || gState == EnemyState.ReadyFight || gState == EnemyState.RandomWalk))
            {
                gState = EnemyState.Fighting;
                hasFightingGCount++;
            }

            else if (hasRandomWalkGCount < randomWalkGCount && gState == EnemyState.Idle)
            {
                gState = EnemyState.RandomWalk;
                hasRandomWalkGCount++;
            }

            else if (hasHideGCount < hideGCount && gState == EnemyState.Idle)
            {
                gState = EnemyState.Hide;
                hasHideGCount++;
            }
        }

        // Reload and Die have no case here; in those states only DoPlay and outside calls act.
        switch (gState)
        {
            case EnemyState.Idle:
                DoIdleAi();
                break;
            case EnemyState.Hide:
                DoHideAi();
                break;
            case EnemyState.RandomWalk:
                DoRandowWalkAi();
                break;
            case EnemyState.ReadyFight:
                DoReadyFightAi();
                break;
            case EnemyState.Fighting:
                DoFightingAi();
                break;
            case EnemyState.FindingPlayer:
                DoFindingPlayerAi();
                break;
            case EnemyState.FightHide:
                DoFightHideAi();
                break;
        }
    }

    /// <summary>
    /// Moves between random hidePos-tagged cover points for two seconds, then switches to
    /// FindingPlayer. A new point is drawn each time the enemy comes within 1 unit of the current
    /// one.
    /// </summary>
    private void DoFightHideAi()
    {
        if (this.ContinuedHideTime == 0)
        {
            this.ContinuedHideTime = Time.time;
        }
        if (!fightHidePos)
        {
            // The tag search runs again for each new point, so cover points are read from the
            // scene as it is at that moment.
            GameObject[] shelves = GameObject.FindGameObjectsWithTag("hidePos");
            int ran = Random.Range(0, shelves.Length);
            fightHidePos = shelves[ran].transform;
        }

        if (man != null && fightHidePos != null)
        {
            man.SetDestination(fightHidePos.position);
        }

        // run uses speed 3.5 and anything else 1.7, the same speeds as the other movement states.
        if (gHide == MoveType.run)
        {
            man.speed = 3.5f;
        }
        else
        {
            man.speed = 1.7f;
        }

        if (Vector3.Distance(transform.position, fightHidePos.position) < 1)
        {
            fightHidePos = null;
        }

        if ((Time.time - this.ContinuedHideTime) >= 2)
        {
            gState = EnemyState.FindingPlayer;
            this.ContinuedHideTime = 0;
        }
    }

    void DoFindingPlayerAi() //寻找玩家
    {
        if (!playerObj)
        {
            playerObj = GameObject.Find("_Player");
        }

        // Each search window lasts 3 to 5 seconds. When it ends, moveTarget is dropped and the
        // window count rises, so after three windows the enemy stops using moveTarget.
        if (starTime == 0)
        {
            starTime = Time.time;
            TIMELONG = Random.Range(3f, 5);
        }

        if (Time.time - starTime >= TIMELONG)
        {
            moveTarget = null;
            starTime = 0;
            this.findingPlayerCount = this.findingPlayerCount + 1;
        }


        // The walk and run cases differ only in agent speed, 1.7 against 3.5.
        switch (gFindingPlayer)
        {
            case MoveType.walk:
                // Heads for moveTarget while bUseMoveTarget holds and fewer than three windows
                // have passed; if moveTarget has been cleared, the agent keeps its previous
                // destination.
                if (this.bUseMoveTarget && this.findingPlayerCount < 3)
                {
                    
                    if (moveTarget)
                    {
                        man.SetDestination(moveTarget.position);
                    }
                }
					 else
                {
                   // Outside sniper levels the fallback goal is the player's own position. On
                   // sniper levels it is a random fake-tagged point, chosen again at most every 5
                   // seconds.
                   if (!UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].SniperLevel)
                        {
                            if (playerObj)
                            {
                                man.SetDestination(playerObj.transform.position);
                            }
                        }
                        else
                        {
                            if (this.FindTime == 0 || (Time.time - this.FindTime) > 5)
                            {
                                this.FindTime = Time.time;
                                GameObject[] offSets = GameObject.FindGameObjectsWithTag("fake");
                                GameObject offSet = offSets[Random.Range(0, offSets.Length)];

                                if (offSet)
                                {
                                    man.SetDestination(offSet.transform.position);
                                }
                            }
                        }
                    }

                man.speed = 1.7f;
                // Regaining sight ends the search. gFighting None lets DoPlay choose the fighting
                // animation again, and the window count starts over.
                if (FindPlayer())
                {
                    gState = EnemyState.Fighting;
                    gFighting = FightType.None;    					
                    this.findingPlayerCount = 0;
                }
                break;
            case MoveType.run:
                if (this.bUseMoveTarget && this.findingPlayerCount < 3)
                {
                    if (moveTarget)
                    {
                        man.SetDestination(moveTarget.position);
                    }
                }
                else
                {
                  
                        if (!UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].SniperLevel)
                        {
                            if (playerObj)
                            {
                                man.SetDestination(playerObj.transform.position);
                            }
                        }
                        else
                        {
                            if (this.FindTime == 0 || (Time.time - this.FindTime) > 5)
                            {
                                this.FindTime = Time.time;
                                GameObject[] offSets = GameObject.FindGameObjectsWithTag("fake");
                                GameObject offSet = offSets[Random.Range(0, offSets.Length)];

                                if (offSet)
                                {
                                    man.SetDestination(offSet.transform.position);
                                }
                            }
                        }
                    
                }

                man.speed = 3.5f;
                if (FindPlayer())
                {
                    gState = EnemyState.Fighting;
                    gFighting = FightType.None;
                    this.findingPlayerCount = 0;
                }
                break;
        }
    }

    /// <summary>
    /// 躲藏
    /// </summary>
    void DoHideAi()
    {
        // Runs to a random hide point. Arriving within 1 unit of the agent's destination switches
        // to ReadyFight and frees the point for a later pick.
        if (!hideTarget)
        {
            hideTarget = hidePoints[Random.Range(0, hidePoints.Length)].transform;
        }
        man.SetDestination(hideTarget.position);

        if (gHide == MoveType.run)
        {
            man.speed = 3.5f;
        }
        else
        {
            man.speed = 1.7f;
        }

        if (Vector3.Distance(transform.position, man.destination) < 1)
        {
            gState = EnemyState.ReadyFight;
            hideTarget = null;
        }

        //如果没到躲藏点，而且玩家面前还发现玩家，则切换为战斗状态
        if (FindPlayer())
        {
            // FindPlayer has just made sure towardPlayer is set. A positive dot product means the
            // player lies within 90 degrees of the facing direction; the hide slot is then
            // exchanged for a fighting slot.
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            Vector3 toOther = towardPlayer.position - transform.position;
            if (Vector3.Dot(forward, toOther) > 0)
            {
                gState = EnemyState.Fighting;
                hasFightingGCount++;
                hasHideGCount--;
            }
        }
    }

    /// <summary>
    /// Wanders between waypoints, drawn like moveTarget, at the walk or run speed chosen by DoPlay.
    /// </summary>
    void DoRandowWalkAi()
    {
        if (!randomWalkTarget)
        {
            GameObject targetTo;
            if (Random.value > 0.5f)
            {
                targetTo = gangsterPoints[Random.Range(0, gangsterPoints.Length)];
            }
            else
            {
                targetTo = hidePoints[Random.Range(0, hidePoints.Length)];
            }

            randomWalkTarget = targetTo.transform;
        }

        man.SetDestination(randomWalkTarget.position);
        if (gRandomWalk == MoveType.run)
        {
            man.speed = 3.5f;
        }
        else
        {
            man.speed = 1.7f;
        }

        // On arrival the target is cleared, and a new one is drawn on the next frame.
        if (Vector3.Distance(transform.position, man.destination) < 1)
        {
            randomWalkTarget = null;
        }

        //只要前面发现玩家，则切换为“战斗状态”
        if (FindPlayer())
        {
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            Vector3 toOther = towardPlayer.position - transform.position;

            if (Vector3.Dot(forward, toOther) > 0)
            {
                // Only after the user has fired. Random.Range(0, 3) gives 0, 1 or 2: 0 and 2 (two
                // chances in three) switch to Fighting and give back the walk slot, while 1 moves
                // to FightHide on sniper levels and otherwise leaves the enemy walking.
                if (FireBtnEvent.isUserShoot == true)
                {
                    int ran = Random.Range(0, 3);
                    if (ran != 1)
                    {
                        gState = EnemyState.Fighting;
                        hasFightingGCount++;
                        hasRandomWalkGCount--;
                    }
                    else if (UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].SniperLevel)
                    {
                        gState = EnemyState.FightHide;
                        hasFightingGCount++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds position at a hide point: the agent is stopped every frame, and seeing the player in
    /// front exchanges the hide slot for a fighting slot.
    /// </summary>
    void DoReadyFightAi()
    {
        //这个状态就是隐藏状态，不能动
        man.Stop();
        //只要看到玩家，就切换为战斗状态
        if (FindPlayer())
        {
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            Vector3 toOther = towardPlayer.position - transform.position;

            if (Vector3.Dot(forward, toOther) > 0)
            {
                gState = EnemyState.Fighting;
                hasFightingGCount++;
                hasHideGCount--;
            }
        }
    }

    void DoFightingAi()
    {
        // Sniper levels run 5-second shooting windows, and each window draws a stance with
        // Random.Range(1, 3), which gives shoot or crouch_shoot.
        if (UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].SniperLevel)
        {
            if (ContinuedShootTime == 0)
            {
                ContinuedShootTime = Time.time;
                gFighting = (FightType)Random.Range(1, 3);
            }
            if (Time.time - ContinuedShootTime >= 5)
            {
                // When a window ends there is a one-in-three chance to break off to FightHide;
                // either way, the next window starts on the following frame.
                if (Random.Range(0, 3) == 1)
                {
                    gState = EnemyState.FightHide;
                    Debug.Log("1111");
                }
                ContinuedShootTime = 0;
            }
        }


        //战斗状态就是“无状态， 走动，跑动状态选一个状态”
        switch (gFighting)
        {
            // In walk or run the enemy chases moveTarget. On arrival, measured as under 1 unit
            // ignoring height, it draws shoot, crouch_shoot or walk (Range(1, 4) never yields run)
            // and clears the target.
            case FightType.walk:
            case FightType.run:
                if (man != null)
                {
                    man.SetDestination(moveTarget.position);
                }

                if (Distance2Pos(transform.position, man.destination) < 1)
                {
                    gFighting = (FightType)Random.Range(1, 4);
                    moveTarget = null;
                    starTime = Time.time;
                    TIMELONG = Random.Range(5.1f, 10.1f);
                }
                setGunProperty();
                break;
            default:
                //静止状态
                man.Stop();
                // A stationary stance lasts 5.5 to 10.5 s, after which gFighting None makes DoPlay
                // choose again.
                if (starTime == 0)
                {
                    starTime = Time.time;
                    TIMELONG = Random.Range(5.5f, 10.5f);
                }

                if (Time.time - starTime >= TIMELONG)
                {
                    gFighting = FightType.None;
                    starTime = 0;
                }
                setGunProperty();
                break;
        }

        TowardPlayerQuick();//朝向玩家

        // Shots come only from a stationary stance with a clear line. FindPlayerOrSearch may
        // itself move the enemy to FindingPlayer, and TowardPlayer returns false once aim has
        // settled or its 0.8 s allowance has passed.
        if (gFighting != FightType.run && gFighting != FightType.walk && FindPlayerOrSearch())
        {
            if (!TowardPlayer())
            {
                ShootGun();
            }
        }
    }

    /// <summary>
    /// 转向玩家（快速）
    /// </summary>
    void TowardPlayerQuick()
    {
        // Lazy lookup of the shared towardto marker.
        if (!towardPlayer)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }
        Quaternion lookRotation = Quaternion.LookRotation(towardPlayer.position - transform.position, Vector3.up);
        Vector3 beforeEuler = transform.eulerAngles;
        // With a factor of deltaTime * 20, at 60 fps each frame closes about 0.33 of the remaining
        // angle.
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 20);

        Vector3 currentEuler = transform.eulerAngles;
        // Pitch is set to zero so the body stays upright when the marker is above or below it.
        currentEuler.x = beforeEuler.z = 0;
        transform.eulerAngles = currentEuler;
    }

    /// <summary>
    /// Seeing the player always ends Idle, whichever way the enemy faces.
    /// </summary>
    void DoIdleAi()
    {
        //使他朝向玩家，如果不面朝玩家，只要前面有玩家掩体就切换为“战斗状态”
        if (FindPlayer())
        {
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            Vector3 toOther = towardPlayer.position - transform.position;
            if (Vector3.Dot(forward, toOther) > 0)
            {
                gState = EnemyState.Fighting;
                hasFightingGCount++;
            }
            else
            {
                // Random.Range(0, 10) >= 5 covers 5 to 9, an even split between fighting and
                // hiding; each choice takes the matching slot.
                int random = Random.Range(0, 10);
                if (random >= 5)
                {
                    gState = EnemyState.Fighting;
                    hasFightingGCount++;
                }
                else
                {
                    gState = EnemyState.Hide;
                    hasHideGCount++;
                }
            }
        }
    }

    /// <summary>
    /// 设置敌人的动作
    /// </summary>
    void DoPlay()
    {
        // Chooses a variant only while the state's type field is None, then delegates to a Play
        // helper; once chosen, a variant stays until other code sets it back to None.
        switch (gState)
        {
            case EnemyState.Idle:
                if (gIdle == IdleType.None)
                {
                    // Random.Range(1, 3) yields idle or crouch_idle; the MoveType rolls below
                    // likewise yield walk or run.
                    gIdle = (IdleType)Random.Range(1, 3);
                }
                PlayIdle();
                break;
            case EnemyState.Hide:
            case EnemyState.FightHide:
                if (gHide == MoveType.None)
                {
                    gHide = (MoveType)Random.Range(1, 3);
                }
                PlayHide();
                break;
            case EnemyState.RandomWalk:
                if (gRandomWalk == MoveType.None)
                {
                    gRandomWalk = (MoveType)Random.Range(1, 3);
                }
                PlayRandomWalk();
                break;
            case EnemyState.ReadyFight:
                if (gReadyFight == IdleType.None)
                {
                    gReadyFight = (IdleType)Random.Range(1, 3);
                }
                PlayReadyFight();
                break;
            case EnemyState.Fighting:
                if (gFighting == FightType.None)
                {
                    // Random.Range(1, 2) always yields shoot.
                    gFighting = (FightType)Random.Range(1, 2);
                }
                PlayFight();
                break;
            case EnemyState.FindingPlayer:
                if (gFindingPlayer == MoveType.None)
                {
                    gFindingPlayer = (MoveType)Random.Range(1, 3);
                }
                PlayFindPlayer();
                break;
            case EnemyState.Reload:
                // The reload animation follows the current stance, with standing as the default.
                switch (gFighting)
                {
                    case FightType.walk:
                    case FightType.run:
                        gReload = ReloadType.run_reload;
                        break;
                    case FightType.shoot:
                        gReload = ReloadType.stand_reload;
                        break;
                    case FightType.crouch_shoot:
                        gReload = ReloadType.crouch_reload;
                        break;
                    default:
                        gReload = ReloadType.stand_reload;
                        break;
                }
                PlayReload();
                break;
            case EnemyState.Die:
                // Die plays once: after the roll gDie is no longer None, so later frames skip it.
                // Random.Range(1, 6) gives one of the five death types.
                if (gDie == DieType.None)
                {
                    gDie = (DieType)Random.Range(1, 6);
                    PlayDie();
                }
                break;
        }
    }

    void PlayIdle()
    {
        // string.Empty + gIdle gives the member's name, for example crouch_idle. prePlayAnimName
        // is shared by every Play helper, so moving to a state whose name matches the last one
        // sent (walk in RandomWalk, then walk in FindingPlayer) sends nothing new.
        if (prePlayAnimName.Equals(string.Empty + gIdle))
        {
            return;
        }
        else
        {
            prePlayAnimName = string.Empty + gIdle;
        }

        // None is stored as the last name but never sent.
        if (gIdle != IdleType.None) 
		{
            SendMessage("playAnimByName", string.Empty + gIdle, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// The same send-on-change rule as PlayIdle, keyed on the fighting stance; resetting gFighting
    /// to None and rolling shoot again sends shoot again only if None was recorded in between.
    /// </summary>
    void PlayFight() 
	{
        string animName = string.Empty + this.gFighting;
        if (prePlayAnimName.Equals(animName))
        {
            return;
        }
        else
        {
            prePlayAnimName = animName;
        }

        if (gFighting != FightType.None)
        {
            SendMessage("playAnimByName", animName, SendMessageOptions.DontRequireReceiver);
        }
    }

    void PlayReadyFight() {
        if (prePlayAnimName.Equals(string.Empty + gReadyFight))
        {
            return;
        }
        else
        {
            prePlayAnimName = string.Empty + gReadyFight;
        }

        if (gReadyFight != IdleType.None)
        {
            SendMessage("playAnimByName", string.Empty + gReadyFight, SendMessageOptions.DontRequireReceiver);
        }
    }

    void PlayHide() {
        if (prePlayAnimName.Equals(string.Empty + gHide))
        {
            return;
        }
        else
        {
            prePlayAnimName = string.Empty + gHide;
        }

        if (gHide != MoveType.None)
        {
            SendMessage("playAnimByName", string.Empty + gHide, SendMessageOptions.DontRequireReceiver);
        }
    }

    void PlayReload() {
        if (prePlayAnimName.Equals(string.Empty + gReload))
        {
            return;
        }
        else
        {
            prePlayAnimName = string.Empty + gReload;
        }

        if (gReload != ReloadType.None) 
		{
            SendMessage("playAnimByName", string.Empty + gReload, SendMessageOptions.DontRequireReceiver);
        }
    }

    void PlayDie()
    {
        if (prePlayAnimName.Equals(string.Empty + gDie))
        {
            return;
        }
        else
        {
            prePlayAnimName = string.Empty + gDie;
        }

        if (gDie != DieType.None)
        {
            SendMessage("playAnimByName", string.Empty + gDie, SendMessageOptions.DontRequireReceiver);
        }
    }

    void PlayFindPlayer()
    {
        if (prePlayAnimName.Equals(string.Empty + gFindingPlayer))
        {
            return;
        }
        else
        {
            prePlayAnimName = string.Empty + gFindingPlayer;
        }

        if (gFindingPlayer != MoveType.None)
        {
            SendMessage("playAnimByName", string.Empty + gFindingPlayer, SendMessageOptions.DontRequireReceiver);
        }
    }

    void PlayRandomWalk()
    {
        if (prePlayAnimName.Equals(string.Empty + gRandomWalk))
        {
            return;
        }
        else
        {
            prePlayAnimName = string.Empty + gRandomWalk;
        }

        if (gRandomWalk != MoveType.None)
        {
            SendMessage("playAnimByName", string.Empty + gRandomWalk, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Random.Range(0, 3) gives 0 to 2, choosing one of three body textures from Resources with
    /// equal chance.
    /// </summary>
    void BfTexture()
    {
       int ran = Random.Range(0, 3);
        switch (ran)
        {
          case 0:
              bfObj.renderer.material.mainTexture = (Texture)Resources.Load("role");
                break;
          case 1:
              bfObj.renderer.material.mainTexture = (Texture)Resources.Load("role_02");
                break;
          case 2:
              bfObj.renderer.material.mainTexture = (Texture)Resources.Load("role_03");
                break;
          default:
              bfObj.renderer.material.mainTexture = (Texture) Resources.Load("role_03");
                break;
        }
    }

    /// <summary>
    /// Measures distance on the ground plane only: (0, 0, 0) and (0, 5, 0.5) are 0.5 apart.
    /// </summary>
    float Distance2Pos(Vector3 pos1, Vector3 pos2)
    {
        pos1.y = pos2.y = 0;
        return Vector3.Distance(pos1, pos2);
    } 
	
	//射击点烟雾粒子
    void ShootGun()
    {
        // Zero means no shot has been timed yet; the first call starts the clock, so the first
        // shot comes one interval later.
        if (beginShootTime == 0)
        {
            beginShootTime = Time.time;
        }

        // Example: with a 0.52 s interval and 30 rounds, a clip lasts about 15.6 s of steady fire.
        if (Time.time - beginShootTime >= shootTimeInterval)
        {
            //找到player才打子弹，否则不打子弹
            if (!FindPlayer())
            {
                return;
            }

			//射击点烟雾粒子生成
			fireEffect.transform.position = shootPos.position;
			fireEffect.transform.rotation = shootPos.rotation;
			fireEffectParticleSystem.Play();
			
            if (!playerObj)
            {
                playerObj = GameObject.Find("_Player");
            }

            //按命中几率打到玩家
            if (Random.Range(0f, 1f) <= hitPlayRandom)
            {
                //打到玩家上
                if (playerObj)
                {
                    // The float roll includes both ends; with hitPlayRandom at 0.3, about 30% of
                    // shots call the player's ApplyDamage with attackforce and draw a tracer at
                    // the marker.
                    playerObj.SendMessage("ApplyDamage", attackforce, SendMessageOptions.DontRequireReceiver);
                    Instantiate(GameController.instance.LineEffectTran, fireEffect.transform.position, Quaternion.LookRotation(-fireEffect.transform.position + towardPlayer.position));
                }
            }
            //未打到玩家
            else
            {
                // A miss aims the tracer 1.2 to 2.4 units above or below and 1.2 to 2.4 units left
                // or right of the marker, so the miss point is at least 1.2 units off on both
                // axes.
                Vector3 pos = towardPlayer.position;
                if (Random.Range(0, 10) >= 5)
                {
                    pos.y += Random.Range(1.2f, 2.4f);
                }
                else
                {
                    pos.y += Random.Range(-2.4f, -1.2f);
                }

                if (Random.Range(0, 10) >= 5)
                {
                    pos.x += Random.Range(1.2f, 2.4f);
                }
                else
                {
                    pos.x += Random.Range(-2.4f, -1.2f);
                }
                Instantiate(GameController.instance.LineEffectTran, fireEffect.transform.position, Quaternion.LookRotation(-fireEffect.transform.position + pos));
            }

            // One round is spent per shot, whether it hits or misses.
            bulletsPerClip--;

            beginShootTime = Time.time;//重置射击时间

            if (gunType == EnemyWeaponType.AK47)
            {
                SendMessage("AK47ShootSound");
            }
            else
            {
                SendMessage("M4a1ShootSound");
            }
        }

        // Checked on every call, not only after a shot. Reload sets beginShootTime back to 0, so
        // the next clip starts with a full interval of waiting.
        if (bulletsPerClip <= 0)
        {
            gState = EnemyState.Reload;
            beginShootTime = 0;

            if (gunType == EnemyWeaponType.AK47)
            {
                SendMessage("AK47ReloadSound");
            }
            else
            {
                SendMessage("M4a1ReloadSound");
            }
        }
    }

    /// <summary>
    /// Turns toward the marker like TowardPlayer and returns true while the yaw still changed by
    /// more than 0.2 degrees this frame.
    /// </summary>
    bool TowardPlayer2()
    {
        if (!towardPlayer)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }
        Quaternion lookRotation = Quaternion.LookRotation(towardPlayer.position - transform.position, Vector3.up);
        Vector3 beforeEuler = transform.eulerAngles;
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 5);

        Vector3 deltaEuler = beforeEuler - transform.rotation.eulerAngles;

        Vector3 currentEuler = transform.eulerAngles;
        currentEuler.x = deltaEuler.z = 0;
        transform.eulerAngles = currentEuler;

        if (Mathf.Abs(deltaEuler.y) > 0.2f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Turns one step with a factor of deltaTime * 5 and returns false, which allows firing, when
    /// the yaw changed by at most 0.1 degrees this frame; while the enemy is still turning, it
    /// allows one shot per 0.8 s.
    /// </summary>
    bool TowardPlayer()
    {
        if (!towardPlayer)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }
        Quaternion lookRotation = Quaternion.LookRotation(towardPlayer.position - transform.position, Vector3.up);
        Vector3 beforeEuler = transform.eulerAngles;
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 5);

        // Euler change caused by this frame's slerp, used as the measure of how much turning is
        // left.
        Vector3 deltaEuler = beforeEuler - transform.rotation.eulerAngles;

        Vector3 currentEuler = transform.eulerAngles;
        currentEuler.x = deltaEuler.z = 0;
        transform.eulerAngles = currentEuler;

        if (Mathf.Abs(deltaEuler.y) <= 0.1f)
        {
            return false;
        }
        else
        {
            if (Time.time - intervalShootingTime > 0.8f)
            {
                intervalShootingTime = Time.time;
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 发射射线，发现玩家
    /// </summary>
    bool FindPlayerOrSearch()
    {
        // Lazy lookup of the shared towardto marker, so this can run before any turning method.
        if (!towardPlayer)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }
        Vector3 currentPlayerPos = towardPlayer.position;

        //射出射线点当作射手射出点
        RaycastHit hit;
        // Linecast from the head to the marker against layerMask. No hit at all counts as seeing
        // the player, and so does a hit on the object named _Player.
        if (Physics.Linecast(headobj.position, currentPlayerPos, out hit, layerMask))
        {
            // Blocked: switch to FindingPlayer and choose the search goal. Off map index 3,
            // moveTarget is always skipped; on map 3, Random.Range(1, 100) gives 1 to 99, so with
            // Data.DiRenZhiLi at 10 the values 1 to 60 (60 out of 99) skip it.
            if (hit.collider.gameObject.name != "_Player")
            {
                gState = EnemyState.FindingPlayer;
                if (Data.CurMapIndex != 3)
                {
                    bUseMoveTarget = false; 
                }
                else
                {
                    if (Random.Range(1, 100) <= Data.DiRenZhiLi + 50)
                    {
                        bUseMoveTarget = false;
                    }
                    else
                    {
                        bUseMoveTarget = true;
                    }
                }
                
                return false;
            }

            Debug.Log("findplayer");
            return true;
        }
        return true;
    }

    /// <summary>
    /// 发射射线，发现玩家
    /// </summary>
    bool FindPlayer()
    {
        // Same sight test as FindPlayerOrSearch, but it changes no state, so the other states can
        // poll it every frame.
        if (!towardPlayer)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }
        Vector3 currentPlayerPos = towardPlayer.position;

        //射出射线点当作射手射出点
        RaycastHit hit;
        if (Physics.Linecast(headobj.position, currentPlayerPos, out hit, layerMask))
        {
            if (hit.collider.gameObject.name != "_Player")
            {
                return false;
            }

            Debug.Log("findplayer");
            return true;
        }
        return true;
    }


    /// <summary>
    /// Refills to 20 rounds and returns to Fighting unless the enemy is dead; gFighting is left as
    /// it was, so the same stance resumes.
    /// </summary>
    void ReloadComplete()
    {
        if (this.gState != EnemyState.Die)
        {
            bulletsPerClip = 20;
            gState = EnemyState.Fighting;
        }
    }

    /// <summary>
    /// 用户是否打到敌人身上
    /// </summary>
    public void ApplyDamage(bool bHitHead)
    {
        // Any hit on a living enemy forces it into Fighting before damage is applied, so a hit
        // that does not kill also makes it fight.
        if (this.gState != EnemyState.Die)
        {
            if (this.gState != EnemyState.Fighting)
            {
                // An enemy that held no fighting slot takes one, since Killed releases it.
                if (this.gState == EnemyState.Idle || this.gState == EnemyState.Hide || this.gState == EnemyState.RandomWalk || this.gState == EnemyState.ReadyFight)
                {
                    hasFightingGCount++;
                }
                this.gState = EnemyState.Fighting;
            }

            Killed(bHitHead);
        }
    }

    /// <summary>
    /// Keeps the body in the scene for 2 seconds after death, then destroys its whole GameObject.
    /// </summary>
    IEnumerator DestoryEnmey()
    {
        yield return new WaitForSeconds(2);
        Destroy(GetComponent<Transform>().gameObject);
    }

    /// <summary>
    /// Applies one hit's damage. When health reaches 0 it runs all the kill bookkeeping: counters,
    /// reward, slot release, agent removal, delayed destroy, leaderboard and the end-of-wave check.
    /// </summary>
    public void Killed(bool bHitHead)
    {
        // Setting isUserShoot switches the DoAi of every enemy into quota assignment.
        FireBtnEvent.isUserShoot = true;//敌人死亡能ai

        if (bHitHead)
        {
            // Damage is the current gun's entry in Data.QiangShaShangLi times defense, doubled for
            // the head. Example: an entry of 50 with defense 0.29 removes 14.5 health on the body
            // and 29 on the head, so a 100-health enemy falls to four headshots.
            gBlood -= 2 * Data.QiangShaShangLi[Data.ShiYongQiang] * defense;
        }
        else
        {
            gBlood -= Data.QiangShaShangLi[Data.ShiYongQiang] * defense;
        }
        if (gBlood > 0)
        {
            // Bar fraction: 71 health sends 0.71.
            Messenger<float>.Broadcast("showEnemyBlood", gBlood * 0.01f);
            AudioManager.instance.PlayHit();
        }
        else
        {
            EnemyManager.EnemyNumbers--;
            if (UIGameIn.isAutoShoot)
            {
                Player.isPressedFire = false;
            }
            Data.KillCount++;

            gBlood = 0;
            if (bHitHead)
            {
                // Headshot reward is multiplied by 1.3 and truncated: 20 becomes 26, and 13
                // becomes 16 (from 16.9).
                rewardCoins = (int)(1.3f * rewardCoins);
                Messenger<string>.Broadcast("showKillEnemyMsg", "Headshot! +" + rewardCoins + " coins");
                AudioManager.instance.PlayNiceSound();
                Data.HeadShotCount++;
                // Turning the HeadShot object off and then on restarts its enable-time behaviour
                // even when it is already showing.
                UIGameIn.instance.HeadShot.SetActive(false);
                UIGameIn.instance.HeadShot.SetActive(true);

            }
            else
            {
                Messenger<string>.Broadcast("showKillEnemyMsg", "+" + rewardCoins + " coins");
            }

            Messenger<float>.Broadcast("showEnemyBlood", 0);
            AudioManager.instance.MoneyTakeSound();
            //保存钱数
            Data.BaoCunJinbiShu(Data.JinBiShu + rewardCoins);
            // The saved coin total grows by the reward, and the score by twice the reward.
            Data.RewardCoins += rewardCoins;
            Data.RewardScores += rewardCoins * 2;
            // Retagging here means the Gangsters tag search below no longer counts this enemy.
            gameObject.tag = "GangstersDeath";
            man.Stop();
            Data.JiShaShu++;
            Data.CustomWaveJiShaShu++;

            // When reached through ApplyDamage the state is Fighting here, so the fighting slot
            // taken there is released; enemies in Reload also hold a fighting slot.
            if (this.gState == EnemyState.Fighting || this.gState == EnemyState.Reload)
            {
                hasFightingGCount--;
            }

            gState = EnemyState.Die;
            // The agent is removed by type name; after that, man compares equal to null in Unity
            // checks.
            Destroy(GetComponent("NavMeshAgent"));
            AudioManager.instance.PlayGDie();	
            StartCoroutine("DestoryEnmey");

            //检查游戏是否该结束了
            GameObject[] gangsters = GameObject.FindGameObjectsWithTag("Gangsters");
            
			// In custom mode the leaderboard is regenerated and redrawn on every kill.
			if(Data.MoShi == Data.Mode.Custom)
			{
				Datas = MakeRankData(Data.JiShaShu);
                RushRank(Datas);
			}
			
            // No object tagged Gangsters left means the wave is over.
            if (gangsters.Length == 0)
            {
                if (Data.MoShi == Data.Mode.RenWu)
                {
                    // The RenWu mode counts as a win only when both the level's kill target and
                    // its headshot target are met; on MineLevel levels a win does nothing here.
                    if (Data.JiShaShu >= UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].EnemyNums && Data.HeadShotCount >= UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].HitHeadNums)
                    {if(UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].MineLevel) { }
                        else{
                        Messenger<bool>.Broadcast("showGameOver", true);
                        // Odd levels from 3 upward (3, 5, 7 and so on) request an ad after the win
                        // and set both ad flags.
                        if (UIMenuBase.CurrentSelectLevel > 2 && UIMenuBase.CurrentSelectLevel % 2 == 1)
                        {
                            RiseSdk.Instance.ShowAd("custom");
                            HomeKey.handAd = true;
                            ForAd = true;
                        }}
                    }
                    else
                    {
                        Messenger<bool>.Broadcast("showGameOver", false);
                    }
                }
                else
                {
                    // In other modes, a kill total equal to Data.RenWuJiShaShu sets up the next
                    // level 2 s later; any other total shows the timer and creates a new wave at
                    // once.
                    if (Data.JiShaShu == Data.RenWuJiShaShu)
                    {
                        this.Invoke("MakeNextLevel", 2);
                    }
                    else
                    {
						UIGameIn.instance.StartShowTime();
                        //生成下一波敌人
                        EnemyManager.instance.CreateOneWaveEnemy();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Puts the player's kill count among the ten rival scores and writes the ranking UI. The
    /// player takes the first slot whose rival score is at most the player's, and the later rivals
    /// move down one place: Datas 9, 7, 5 with 6 kills gives 9, 7, 6, 5 and rank 3. If no rival is
    /// at or below the player, whereMe stays 0 and no row is labelled you.
    /// </summary>
    void RushRank(int[] arr)
    {
        int id = 0;
        int whereMe = 0;
        // Eleven slots, of which the loop fills the first ten.
        int[] realArr = new int[11];
        int copyId = 0;
        bool isPass = true;
        for (int i = 0; i < realArr.Length - 1; i++)
        {
            if (Datas[i] <= Data.JiShaShu && isPass)
            {
                realArr[i] = Data.JiShaShu;
                whereMe = i + 1;
                isPass = false;
            }
            else
            {
                realArr[i] = Datas[copyId++];
            }
        }
        UIGameIn.instance.LeadRank.transform.FindChild("KillCount").transform.GetComponent<UILabel>().text = "" + Data.JiShaShu;
        UIGameIn.instance.LeadRank.transform.FindChild("id").transform.GetComponent<UILabel>().text = "" + whereMe;
        UIGameIn.instance.RushColor(whereMe);
        // Rival names are taken from RankName in order, skipping the player's row, so names stay
        // tied to positions rather than to scores.
        for (int i = 0; i < UIGameIn.instance.rankings.Length; i++)
        {
            UIGameIn.instance.rankings[i].transform.FindChild("KillCount").transform.GetComponent<UILabel>().text = "" + realArr[i];

            if (i +1 == whereMe)
            {
                UIGameIn.instance.rankings[i].transform.FindChild("name").transform.GetComponent<UILabel>().text = "you";
            }
            else
            {
                UIGameIn.instance.rankings[i].transform.FindChild("name").transform.GetComponent<UILabel>().text = UIGameIn.instance.RankName[id++];
            }
        }
    }

    /// <summary>
    /// Raises the rival scores so they keep pace with the player's kills.
    /// </summary>
    int[] MakeRankData(int BaseKill)
    {
        int[] newArr = new int[10];
        for (int j = 0; j < Datas.Length - 1; j++)
        {
            // An integer maximum is exclusive, so each of the first nine values lies between
            // MinEnemy and JiShaShu + 1; the tenth stays 0.
            newArr[j] = Random.Range(MinEnemy,Data.JiShaShu + 2);
        }
        // Sorting and then reversing gives descending order.
        System.Array.Sort(newArr);
        System.Array.Reverse(newArr);
        for (int i = 0; i < Datas.Length - 1; i++)
        {
            // A rival score can only rise. The element-wise maximum of two descending lists is
            // itself descending, and RushRank relies on that order.
            if (Datas[i] < newArr[i])
            {
                Datas[i] = newArr[i];
            }
        }
        // The last entry of Datas becomes the lower bound for the next call.
        MinEnemy = Datas[Datas.Length - 1];
        return Datas;
    }

    /// <summary>
    /// Called by name through Invoke from Killed, 2 seconds after the final kill.
    /// </summary>
    void MakeNextLevel()
    {
        EnemyManager.instance.SetNextLvEnemy();
    }

    /// <summary>
    /// These static counters outlive any single enemy and are shared by all of them, so they keep
    /// their values until this runs.
    /// </summary>
    public static void ResetGangster()
    {
        hasFightingGCount = 0;
        hasHideGCount = 0;
        hasRandomWalkGCount = 0;
    }
}
