/*
 * Runs one game of up to five balls as a state machine. ChangeGameState checks a move with
 * VerifyStateChange, stores it and raises HasGameStateChanged; LateUpdate then calls the matching
 * handler. Handlers that finish clear GameStateChangeStarted, while the others are called again on
 * each frame. Handlers move on through ChangeGameStateAgain, which first waits for the end of the
 * frame. Update watches the current ball's BallState to leave Playing, and in ReadyToShoot it
 * turns a mouse hold into a shot power for BallController.ShootBall.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public enum GameState
{
    Prepare, BallPrep, NewResult, Playing, Paused, ReadyToShoot, GameOver
}
public class GameController : MonoBehaviour {

    #region REFACTORED_STUFF__FROM__08_16_DO_NOT_USE_REFERENCES_BELOW
    //Old State Manager
    public class StateManager
    {

        public bool ChangingGameState;

        public GameController Game;

        public GameState CurState = GameState.GameOver;
        public GameState PrevState = GameState.GameOver;

        public bool isPaused = true;

        public float TimeScale = 1.4f;

        public StateManager(GameController gc)
        {
            Game = gc;
        }

        /// <summary>
        /// Returns false while a change is pending. At timeScale 0 it switches at once; otherwise
        /// it marks a change pending and starts a GameUI coroutine on the controller to call
        /// ActuallyChangeGameState. It returns true in both of those cases.
        /// </summary>
        public bool RequestChangeGameState(GameState newGameState)
        {
            if (ChangingGameState)
            {
                if (Time.timeScale == 0)
                {
                    Debug.Log("Timescale == 0");

                }
                return false;
            }
            if (Time.timeScale == 0)
                {
                    ActuallyChangeGameState(newGameState);
                }
                else
                {
                    ChangingGameState = true;
                    Game.StartCoroutine(GameUI.ChangeGameStateAfterEndOfFrame(ActuallyChangeGameState, newGameState));
                }

            return true;

        }
        /// <summary>
        /// Records the previous state and runs the handler (Paused has none). It then clears the
        /// pending flag and stores the new state.
        /// </summary>
        void ActuallyChangeGameState(GameState gs)
        {
            PrevState = CurState;
            switch (gs)
            {
                case GameState.Prepare:
                    {
                        Game.Prepare();
                        break;
                    }

                case GameState.BallPrep:
                    {
                        Game.BallPrep();
                        break;
                    }

                case GameState.NewResult:
                    {
                        Game.NewResult();
                        break;
                    }

                case GameState.Playing:
                    {
                        Game.Playing();
                        break;
                    }

                case GameState.Paused:
                    {
                        break;
                    }

                case GameState.ReadyToShoot:
                    {
                        Game.ReadyToShoot();
                        break;
                    }

                case GameState.GameOver:
                    {
                        Game.GameOver();
                        break;
                    }
            }
            ChangingGameState = false;
            CurState = gs;
        }
    }

    /// <summary>
    /// Static guard in NewResult: once it is set, later NewResult calls return before doing any
    /// work.
    /// </summary>
    public static bool WaitingTillNewResultIsProcessed = false;

    #endregion
    #region BALLCREDITGAMESETSTUFF
    public GameSet GS;
    /// <summary>
    /// The number of balls handed out this game. Prepare sets it to 0, and RequestBall uses it as
    /// the next index into Balls.
    /// </summary>
    public int BallsRequested;
    public Transform BallSpawn;
    /// <summary>
    /// Pool of ball objects, each with a BallController. RequestBall reads indices 0 to 4, so the
    /// pool needs at least five.
    /// </summary>
    public GameObject[] Balls;
    /// <summary>
    /// Null from Prepare until the first RequestBall; outside Playing, Update returns early while
    /// it is null.
    /// </summary>
    public BallController CurrentBall;
    #endregion

    #region Gamestateandsignalstuff

    /// <summary>
    /// Set by ChangeGameState and consumed by LateUpdate.
    /// </summary>
    public bool HasGameStateChanged;
    public GameState GameState = GameState.GameOver;
    public GameState PreviousState = GameState.GameOver;
    public bool GameTimeFrozen = true;

    #endregion


    //Is One Part OF GoodBall, The Other Is Magic Number
    public GameObject RollOverSuperLine, RollOverCorners;

    #region Holdingstuff
    public GameObject PowerMeterGameObject;
    public Slider PowerMeter;
    public Image PowerMeterBG;
    [ColorUsage(true)]
    public Color SliderColMin, SliderColMid, SliderColMax;
    /// <summary>
    /// Meter values up to SliderMinEndVal show SliderColMin, values up to SliderMiddleEndVal show
    /// SliderColMid, and higher values show SliderColMax.
    /// </summary>
    [Range(3000f, 7500f)]
    public float SliderMinEndVal;
    [Range(5000f, 12500f)]
    public float SliderMiddleEndVal;
    #endregion


    /// <summary>
    /// The Gate Object, has pallet colliders
    /// </summary>
    public GameObject Gate;


    /// <summary>
    /// True while a state is being handled; LateUpdate calls the handler again each frame until the
    /// handler clears it.
    /// </summary>
    private bool GameStateChangeStarted;

    #region Cards On/Off
    /// <summary>
    /// Game-level copies of the feature goals. Lit means a ball can still earn the feature, PreHit
    /// means the GameSet already has it active, and LiteHit means a ball earned it this game.
    /// </summary>
    private bool cornersLit, cornersLiteHit, cornersPreHit;
    private bool superPreHit;

    private bool superLit;
    private bool superLiteHit; // Used in CardFeature

    private bool magicNumberLit;
    private bool magicNumberHit; //Used in CardView

    #endregion

    #region Eventstuff

    /// <summary>
    /// True between mouse down and mouse up in ReadyToShoot; Paused clears it.
    /// </summary>
    private bool Holding;

    #endregion

    /// <summary>
    /// The number of true entries in GS.isCards, counted in Prepare for the log.
    /// </summary>
    private int activeCards;
    /// <summary>
    /// The hole a ball must land in for the magic number; BroadcastMagicNumberHit sets it to -88.
    /// </summary>
    private int magicNumberVal;

    /// <summary>
    /// Grows or shrinks by 0.1 per Update while holding; shot power is 1000 times this value.
    /// </summary>
    private float HoldTimer;
    private float shootMultiplier = 1000f;
    /// <summary>
    /// Direction of the meter sweep: true counts up toward 15000, false counts down toward 1500.
    /// </summary>
    private bool addOperation = true;

    #region LoadingWheel_MainStates

    /// <summary>
    /// Requests for the current state are ignored, so when Update starts repeated coroutines for
    /// the same target, only the first changes anything. A refused move is only logged, and the
    /// state is kept.
    /// </summary>
    public void ChangeGameState(GameState NewState)
    {
        if ( NewState != GameState )
        {
            if (VerifyStateChange(NewState))
            {
                PreviousState = GameState;
                GameState = NewState;
                HasGameStateChanged = true;
            }
            else
            {
                Debug.LogError("Attempt Failed, The source must be removed from the script...");
            }
        }
    }

    /// <summary>
    /// Marks the change as started before dispatching. Paused has no handler and leaves the flag
    /// set.
    /// </summary>
    void HandleGameStateChange()
    {
        GameStateChangeStarted = true;
        switch (GameState)
        {
            case (GameState.Prepare):
                {
                    Prepare();
                    break;

                }
            case (GameState.BallPrep):
                {
                    BallPrep();
                    break;
                }
            case (GameState.NewResult):
                {
                    NewResult();
                    break;
                }
            case (GameState.Playing):
                {
                    Playing();
                    break;
                }
            case (GameState.Paused):
                {
                    break;
                }
            case (GameState.ReadyToShoot):
                {

                    ReadyToShoot();
                    break;
                }
            case (GameState.GameOver):
                {
                    GameOver();
                    break;
                }
        }
    }

    /// <summary>
    /// A new flag is dropped here while the previous handler is still marked started. GameState has
    /// already changed by then, so the next frame's pass runs the new state's handler.
    /// </summary>
    public void LateUpdate()
    {
        if (HasGameStateChanged)
        {
            HasGameStateChanged = false;
            if (!GameStateChangeStarted)
                HandleGameStateChange();
            else
            {
            }
        }
        else
        {
            if (GameStateChangeStarted)
                HandleGameStateChange();
        }
    }

    bool VerifyStateChange(GameState NewState)
    {
        // A GameOver request runs the end-of-game work here, before the transition is checked. It
        // shows the GameOver view, submits the score for a payout, reports and displays it, and
        // opens the leaderboard when the payout is 100 or more and the user is signed in. This
        // happens even if the switch below refuses the move.
        if (NewState == GameState.GameOver)
        {
            Debug.Log("You reall got to clean up this code reroute for game over state change..like come on bro what the fuck");
            UI.UIez.ShowView(UIView.GameOver);
            
                int payout = UI._Instance.cardDisplayState.GameOver_SubmitScore();

                UI._Instance.GooglePlayGod.FinishedGame(payout);
                Debug.Log("Payout: "+payout);
                if(payout>=100 && Social.localUser.authenticated)
                    UI._Instance.GooglePlayGod.ShowLeaderboard(GPGSIds.leaderboard_highest_payout);
            
            UI._Instance._txtPayout.text = payout.ToString();
            
        }
        // The allowed moves are: GameOver to Prepare, Prepare to BallPrep, BallPrep to
        // ReadyToShoot or GameOver, ReadyToShoot to Playing or Paused, Playing to Paused,
        // NewResult or ReadyToShoot, NewResult to BallPrep, GameOver or (a relift in hole 66)
        // ReadyToShoot, and Paused to Playing or Paused.
        switch (GameState)
        {
            case GameState.GameOver:
                {
                    if (NewState == GameState.Prepare) // Only acceptable game state change out of game over state
                        return true;
                    else
                        return false;
                }
            case GameState.Prepare:
                {
                    if (NewState == GameState.BallPrep)
                        return true;
                    else
                        return false;
                }
            case GameState.BallPrep:
                {
                    if (NewState == GameState.ReadyToShoot ||NewState == GameState.GameOver)
                        return true;
                    else
                        return false;
                }
            case GameState.ReadyToShoot:
                {
                    if (NewState == GameState.Playing || NewState == GameState.Paused)
                        return true;
                    else
                        return false;
                }
            case GameState.Playing:
                {
                    if (NewState == GameState.Paused || NewState == GameState.NewResult || NewState == GameState.ReadyToShoot)
                        return true;
                    else
                        return false;
                }
            case GameState.NewResult:
                {
                    if (NewState == GameState.BallPrep ||NewState == GameState.GameOver || NewState == GameState.ReadyToShoot)
                        return true;
                    else
                        return false;
                }
            case GameState.Paused:
                {
                    if (NewState == GameState.Playing || NewState == GameState.Paused)
                        return true;
                    else
                        return false;
                }
            // Every GameState value has a case above, so only a value outside the enum reaches
            // this branch.
            default:
                {
                    Debug.LogError
                        (
                        string.Format("Its possible that you have not planned for this transition of gamestates, if it is a legal transition then you must add it to your gamecontrollers logic." +
                            "\r\nProbably not a legal transition, called from an unexpected source" +
                             "\r\nPREVIOUS_STATE: {0}\tCURRENT_STATE: {1}\tREQUESTED_STATE: {2}", PreviousState.ToString(), GameState.ToString(), NewState.ToString())
                        );
                    return false;
                }
        }
    }

    void Prepare()
    {
        GameHitReportCard.ResetReportCard();
        BallsRequested = 0;

        // Both rollover sprites start shown, and the checks below hide the ones for features that
        // are lit but not yet hit.
        RollOverCorners.GetComponent<SpriteRenderer>().enabled = true; //Forces On For Gameset To Control
        RollOverSuperLine.GetComponent<SpriteRenderer>().enabled = true;

        CurrentBall = null;

        //Attempt to Get A GameSet (Consume). If its Empty fall back to a 10 credit game
        if (!GameDefinition._Instance.ConsumableGSLoaded)
        {
            Debug.LogError("NO GAMESET IN GAME DEFINITION~~~~~TO TEMPORARILY AVOID ERRORS. WILL USE NEW 10 CREDIT GAMESET");
            GS = new GameSet(10);
        }
        else
        {
            GS = GameDefinition._Instance.ConsumeGame();
        }
        //Settign GameStats Up
        activeCards = 0;
        foreach (var card in GS.isCards)
        {
            if (card)
                activeCards++;
        }

        cornersLit = GS.isCornersPossible;
        superLit = GS.isSuperLinesPossible;

        cornersLiteHit = false;
        superLiteHit = false;

        cornersPreHit = GS.isCornersActive;
        superPreHit = GS.isSuperLinesActive;

        magicNumberLit = GS.isMagicNumber[0];// 0 Index is Active Flag
        magicNumberVal = GS.MagicNumberValue;

        Debug.LogFormat("Cards Active: {0}\tCornersLit/Active: {1}/{2}\tSuperLit/Active: {3}/{4}\t MagicActive/Number: {5},{6}",
            activeCards.ToString(),
            cornersLit, cornersPreHit,
            superLit, superPreHit,
            magicNumberLit, magicNumberVal);

        //Backwards From What You Think
        if (cornersLit)
        {
            if(!cornersPreHit)
                RollOverCorners.GetComponent<SpriteRenderer>().enabled = false;
            else
            {
                RollOverCorners.GetComponent<SpriteRenderer>().enabled = true;
                cornersLit = false;

            }
        }
        if (superLit)
        {
            if (!superPreHit)
                RollOverSuperLine.GetComponent<SpriteRenderer>().enabled = false;
            else
            {

                RollOverSuperLine.GetComponent<SpriteRenderer>().enabled = true;
                superLit = false;
            }
        }


        // Reset comes first because SetGoalsForBall only turns flags on; without it, goals from
        // the previous game would carry over.
        foreach (var ball in Balls)
        {
            ball.GetComponent<BallController>().Reset();
            ball.GetComponent<BallController>().SetGoalsForBall(superLit, cornersLit, magicNumberLit, magicNumberVal);
        }

        // Prepare leaves GameStateChangeStarted set. The next LateUpdate therefore drops the
        // BallPrep flag raised at the end of this frame, and BallPrep runs one frame later.
        StartCoroutine(ChangeGameStateAgain(GameState.BallPrep));
    }

    //Still In Use - Pause Menu
    public void _CMDPAUSEGAME_()
    {
        PreviousState = GameState;
        GameState = GameState.Paused;
    }

    /// <summary>
    /// Returns to the state saved when the game was paused, again with no check and no handler.
    /// </summary>
    public void _CMDUNPAUSEGAME_()
    {
        GameState = PreviousState;
    }

    [System.Obsolete("REWRITE CODE")]
    void Pausing()
    {
    }
    [System.Obsolete("REWRITE CODE")]
    void Resuming()
    {
    }
    void GameOver()
    {
        // GetComponentsInChildren(false) skips inactive holes.
        foreach (var h in GetComponentsInChildren<HoleController>(false))
        {
            h.Reset();
        }
        // Stops physics until the ReadyToShoot handler sets the speed back to 1.4.
        Time.timeScale = 0f;
        GameStateChangeStarted = false;
        UnityEngine.Debug.Log("Calling Game Over From Game Controller");
        CardView.ResetCards();
        UI.UIez.PerformCommonUITrans(UITransEnum.InsertCredits_2_GameOver);
    }

    void NewResult()
    {
        if (CurrentBall.FinalResult != 66)
        {
            // This path leaves GameStateChangeStarted set, so LateUpdate calls NewResult on each
            // frame; the static flag makes those calls return after the first pass.
            if (WaitingTillNewResultIsProcessed) return;
            WaitingTillNewResultIsProcessed = true;


            var BallReport = CurrentBall.bhp;
            // A null report is rebuilt from the ball's FinalResult and its rollover properties.
            if (BallReport.isNull)
            {
                Debug.LogError("Current ball has a null ball report, attempting to create a legit one ?? problem ya");
                BallReport = new BallHitReport(CurrentBall.FinalResult, CurrentBall.CollidedWithCornersRollOver, CurrentBall.CollidedWithSuperLinesRollOver);
            }
            

            // Each active card scores the report, and then every card registers the landed number
            // as well.
            foreach (var card in CardStateDisplay._ActiveCards)
            {
                card.HandleNewResult(BallReport);
            }

            foreach(var c in CardView.CardArray)
            {
                c.RegisterHit(BallReport.FinalResult);//Its just to make sure..
            }

            UI._Instance.DelayUIViewCoroutine(UIView.InsertCredits, 0.5f, true);
            UI._Instance.cardDisplayState.OnShowForcedPanelButtons();
        }
        else
        {
            StartCoroutine(ChangeGameStateAgain(GameState.ReadyToShoot));
            GameStateChangeStarted = false;
        }
        
        
        
        
    }

    
    void ReadyToShoot()
    {
        // Sets the speed to 1.4 unless returning from Playing. The second check forces 1.4 anyway,
        // so the speed is 1.4 whenever this handler finishes.
        if (PreviousState != GameState.Playing)
        {
            Time.timeScale = 1.4f;
        }

        if(Time.timeScale!=1.4f)
        {
            Debug.LogError("-----------------------------Check Script Kiddies---------------------------------");
            Time.timeScale = 1.4f;
        }

        GameStateChangeStarted = false;
    }

    void Playing()
    {
        // Restores the speed only after Paused; coming from ReadyToShoot, the speed set there is
        // kept.
        if(PreviousState== GameState.Paused)
        {
            Time.timeScale = 1.4f; 
        }
       
        GameStateChangeStarted = false;
    }

    void BallPrep()
    {
        // A ball handed out leads to ReadyToShoot; when no ball is left, the game ends.
        if (RequestBall())
        { 
            GameStateChangeStarted = false;
            StartCoroutine(ChangeGameStateAgain(GameState.ReadyToShoot));
        }
        else
        {
            GameStateChangeStarted = false;
            StartCoroutine(ChangeGameStateAgain(GameState.GameOver));
        }
    }
    IEnumerator  ChangeGameStateAgain(GameState NewState, float WaitSeconds = 0f)
    {
        // A nonzero WaitSeconds adds a delay first. The end-of-frame wait always follows, so the
        // change is flagged after this frame's LateUpdate and handled in a later frame.
        if (WaitSeconds != 0f)
            yield return new WaitForSeconds(WaitSeconds);

        yield return new WaitForEndOfFrame();

        ChangeGameState(NewState);
    }

    bool RequestBall()
    {
        //Not Ball Prep or New Result Crid Case...
        if (GameState != GameState.BallPrep && GameState != GameState.NewResult)
        {
            return false;
        }
        if (BallsRequested <= 4)
        {
            CurrentBall = Balls[BallsRequested].GetComponent<BallController>();
            CurrentBall.LiftBall(BallSpawn.transform.position);
            CurrentBall.SetGoalsForBall(superLit, cornersLit, magicNumberLit, magicNumberVal);
            // The gate becomes a trigger so the new ball can pass, and BallController makes it
            // solid again when the ball leaves it.
            Gate.GetComponent<PolygonCollider2D>().isTrigger = true;
            BallsRequested++;

            return true;

        }
        else
        {
            return false;
        }

    }

    //Called from the CurrentBall
    #region BallHitFunctionReportStuff

    internal void BroadcastCornersLiteHit()
    {
        cornersLiteHit = true;
        cornersLit = false;
    }

    internal void BroadcastSuperLineLiteHit()
    {
        superLiteHit = true;
        superLit = false;
    }

    internal void BroadcastMagicNumberHit()
    {
        magicNumberLit = false;
        magicNumberHit = true;
        // The same -88 that BallController.Reset uses for no target.
        magicNumberVal = -88; //Symbolic
    }
    #endregion

    #endregion

    #region Holding
    /// <summary>
    /// Sweeps HoldTimer by 0.1 per Update, with no frame-time scaling. Example: about 150 frames
    /// reach 15000; the next step passes 15000, pins the meter there and turns the sweep downward.
    /// It turns upward again once power falls to 1500 or less.
    /// </summary>
    void AddToPowerMeter()
    {
        if (addOperation)
        {
            HoldTimer += 0.1f;
            shootPower = shootMultiplier * HoldTimer;
            if (shootPower > 15000f)
            {
                PowerMeter.value = 15000f;
                addOperation = false;
            }
            else
            {
                PowerMeter.value = shootPower;
            }

        }
        else
        {
            HoldTimer -= 0.1f;
            shootPower = shootMultiplier * HoldTimer;
            if (shootPower <= 1500f)
            {
                PowerMeter.value = 1500f;
                addOperation = true;
            }
            else
            {
                PowerMeter.value = shootPower;
            }
        }
    }

    /// <summary>
    /// Picks the background colour by band. Example: with SliderMinEndVal 5000 and
    /// SliderMiddleEndVal 10000, a value of 7000 shows SliderColMid.
    /// </summary>
    void UpdatePowerMeterDisplay()
    {

        if (PowerMeter.value <= SliderMinEndVal)
        {
            PowerMeterBG.color = SliderColMin;
        }
        else if (PowerMeter.value > SliderMinEndVal && PowerMeter.value <= SliderMiddleEndVal)
        {
            PowerMeterBG.color = SliderColMid;
        }
        else if (PowerMeter.value > SliderMiddleEndVal)
        {

            PowerMeterBG.color = SliderColMax;
        }
    }

    private float debugTimer;
    #endregion.

    #region SHOOTING_LOGIC
    private float shootPower;


    #endregion

    #region GameState_VS__Controlled
    public void Update()
    {

        // While paused, any hold is dropped and the meter hidden on each frame, and nothing else
        // in Update runs.
        if (GameState == GameState.Paused)
        {
            HoldTimer = 0f;
            debugTimer = 0f;
            Holding = false;
            PowerMeterGameObject.SetActive(false);
            return;
        }
        if (GameState == GameState.Playing)
        {
            // Reset sets a landed ball to Null, so Null during Playing means a result is ready;
            // Ready means ReliftBall sent the ball back to the lift. These coroutines start each
            // frame until the state changes, and ChangeGameState ignores the repeats.
            if (CurrentBall.BallState == BallState.Null)
            {
                //Ball Dead
                StartCoroutine(ChangeGameStateAgain(GameState.NewResult));
                return;
            }
            else if (CurrentBall.BallState == BallState.Ready)
            {
                //return to ready to shoot state?
                StartCoroutine(ChangeGameStateAgain(GameState.ReadyToShoot)); //Weird one...
                return;
            }
        }
        if(CurrentBall==null)
        {
            return;
        }
        if (GameState == GameState.ReadyToShoot)
        {

            // The ball has left the lift, so the game moves to Playing.
            if(CurrentBall.BallState != BallState.Ready)
            {
                StartCoroutine(ChangeGameStateAgain(GameState.Playing));
                return;
            }

            // Mouse down starts a hold from zero and shows the meter in the lowest colour.
            if (Input.GetMouseButtonDown(0))
            {
                Holding = true;
                PowerMeterGameObject.SetActive(true);
                PowerMeterBG.color = SliderColMin;
                PowerMeter.value = 0;
                HoldTimer = 0;
                shootPower = 0f;
            }

            if (Holding)
            {
                AddToPowerMeter();
                UpdatePowerMeterDisplay();



                // On release, power is recomputed from HoldTimer rather than read from the meter,
                // plus a random bonus from 1000 to 9999; ShootBall then clamps it to 2500–15000.
                // Example: HoldTimer 3.0 and bonus 4000 give 7000. A press and release in the same
                // frame gives 100 plus the bonus, at most 10099.
                if (Input.GetMouseButtonUp(0))
                {
                    // The gate is made a trigger again before the push so the ball can get past
                    // it.
                    Gate.GetComponent<PolygonCollider2D>().isTrigger = true;
                    shootPower = shootMultiplier * HoldTimer;
                    System.Random r = new System.Random();
                    int randomBonus = r.Next(1000, 10000);
                    shootPower += randomBonus;
                    Debug.Log("Shooting With Power = " + shootPower+"\t(Timer = "+HoldTimer+")");
                    HoldTimer = 0;
                    debugTimer = 0;
                    Holding = false;
                    PowerMeterGameObject.SetActive(false);
                    

                    CurrentBall.ShootBall(shootPower); ;
                }
                else
                {
                    
                }


            }

         }
    }




    #endregion
}
