/*
 * Drives one pooled pinball ball. LiftBall activates it at the spawn point in the Ready state, and
 * ShootBall pushes it only while it sits in the lift. Trigger callbacks track the lift, the
 * rollover lanes and the holes. A hole scores once the ball has stayed in its trigger for enough
 * physics callbacks. LandHole then builds a BallHitReport, and Reset returns the ball to the
 * inactive Null state that GameController.Update watches for. Rollover hits and the magic target
 * are per-ball state: SetGoalsForBall sets them and Reset clears them, so goals must be given
 * after Reset for each ball.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Null is the pooled, inactive state set by Awake and Reset, and LiftBall reactivates the object
/// only from Null. Ready means the ball sits in the lift, InPlay means it has left it, and Dead
/// means it landed in a scoring hole.
/// </summary>
public enum BallState
{
    Ready = 0,
    InPlay,
    Dead,
    Home,
    Shooting,
    Null

}

public class BallController : MonoBehaviour
{
    public Rigidbody2D body;
    /// <summary>
    /// OnTriggerStay2D overwrites this with the body's velocity before reading it.
    /// </summary>
    private Vector2 CurrentVelocity=new Vector2(0, -10f);

    #region Landing on HOLE
    public GameObject ResultHole;
    public HoleController HoleController;
    /// <summary>
    /// result is -1 while no hole has been scored. FinalResult keeps the landed hole number after
    /// Reset clears result.
    /// </summary>
    public int result = -1;
    public int FinalResult = -1;
    public BallState BallState = BallState.Null;
    /// <summary>
    /// GameController.NewResult reads this report; ReliftBall replaces it with
    /// BallHitReport.NullReport().
    /// </summary>
    public BallHitReport bhp;
    public IEnumerator Test()
    {
        yield return GameUI.WaitForSecondsToCallSomeAction(LandHole, 0.125f);
    }
    
    private Vector3 BallSpawnPos;
    /// <summary>
    /// The hole number that sets MagicNumberHitFlag on landing. -88 is the value that Reset and the
    /// SetGoalsForBall default use.
    /// </summary>
    private int MagicTargetVal;

    /// <summary>
    /// A lit flag means this ball can still earn the feature. Only SetGoalsForBall sets them; a
    /// rollover hit or Reset clears them.
    /// </summary>
    private bool superLit, cornersLit, goalsSet;

    public bool SuperLiteHitFlag, CornersLiteHitFlag, MagicNumberHitFlag;

    private bool _SR, _CR;
    public bool Ready;

    /// <summary>
    /// Only a true assignment does anything, and only the first one in a ball's life. It records
    /// the hit, and if superlines were lit for this ball it also updates the feature on active
    /// cards and plays sound 5. Clearing superLit stops a second pass from firing again. The getter
    /// returns the recorded hit until Reset.
    /// </summary>
    public bool CollidedWithSuperLinesRollOver
    {
        get { return _SR; }
        set
        {
            if (value)
            {
                if (!SuperLiteHitFlag)
                {
                    if (superLit)
                    {
                        CardView.ChangeFeatureStateOnActiveCards(CardFeature.SuperLines, 1);
                        PlaySFX(5);
                    }
                    SuperLiteHitFlag = true;
                    superLit = false;
                    _SR = true;
                }
            }

        }
    }
    /// <summary>
    /// Works like CollidedWithSuperLinesRollOver, using the corners feature and its own flags.
    /// </summary>
    public bool CollidedWithCornersRollOver
    {
        get { return _CR; }
        set
        {
            if (value)
            {
                if (!CornersLiteHitFlag)
                {
                    if (cornersLit)
                    {
                        CardView.ChangeFeatureStateOnActiveCards(CardFeature.Corners, 1);
                        PlaySFX(5);
                    }
                    CornersLiteHitFlag = true;
                    cornersLit = false;
                    _CR = true;
                }
            }

        }
    }

    /// <summary>
    /// Only turns flags on; a false argument leaves an earlier true in place, so callers rely on
    /// Reset to clear them. The magic target changes only when magic is true.
    /// </summary>
    public void SetGoalsForBall(bool superline=false, bool corners=false, bool magic=false, int magicv=-88)
    {
        if (superline) superLit = true;
        if (corners) cornersLit = true;
        if (magic) MagicTargetVal = magicv;
        goalsSet = true;
    }

    /// <summary>
    /// True from entering a Hole trigger until the ball leaves it or lands; OnTriggerStay2D counts
    /// only while it is set.
    /// </summary>
    public bool TouchingHole;

    public int counter;
    /// <summary>
    /// The number of stay callbacks needed before landing. OnTriggerEnter2D sets it to 7, and
    /// OnTriggerStay2D may raise it to 12.
    /// </summary>
    public int counterlimit=10;

    private float GravY=-10f;
    /// <summary>
    /// Counts stay callbacks while the ball is over a hole. From the fifth callback on, a vertical
    /// speed of at most 10 raises the limit from 7 to 12, so a slow ball must stay longer; the !=
    /// 12 test stops the check once the limit is raised. Example: a ball falling at -14 through
    /// callbacks 5 and 6 lands on the 7th, while one at -6 on callback 5 lands on the 12th.
    /// </summary>
    public void OnTriggerStay2D(Collider2D collision)
    {
        if (TouchingHole)
        {
            counter++;

            if (counter >= 5 && counterlimit != 12 )
            {
                CurrentVelocity = body.velocity;
                if (Mathf.Abs(CurrentVelocity.y) <= 10f)
                {

                    //not falling GRAVITY TOO STRONG
                    {
                        counterlimit = 12;

                    }
                }
            }

            if (counter >= counterlimit)
            {
                // The hole comes from the collider of the callback that reaches the limit, with
                // its HoleController found on it or a parent. TouchingHole is cleared before
                // LandHole so that later callbacks stop counting.
                ResultHole = collision.gameObject;

                HoleController = ResultHole.GetComponentInParent<HoleController>();
                TouchingHole = false;
                LandHole();
            }
        }
    }


    public void OnTriggerEnter2D(Collider2D other)
    {

        // Entering the lift makes ShootBall work again.
        if (other.CompareTag("BallLift"))
        {
            BallState = BallState.Ready;
            Ready = true;
        }

        if (other.CompareTag("RollOverSuperLines"))
        {
            CollidedWithSuperLinesRollOver = true;

            // GetComponentsInChildren includes the rollover object itself, so its own sprite is
            // shown too. GameController.Prepare hides these sprites for features that are lit but
            // not yet hit.
            SpriteRenderer[] rendererChildren = other.GetComponentsInChildren<SpriteRenderer>();
            foreach (var ren in rendererChildren)
            {
                ren.enabled = true;

            }
        }

        if (other.CompareTag("RollOverCorners"))
        {
            CollidedWithCornersRollOver = true;

            SpriteRenderer[] rendererChildren = other.GetComponentsInChildren<SpriteRenderer>();
            foreach (var ren in rendererChildren)
            {
                ren.enabled = true;

            }
        }

        // A dead ball ignores holes, so it cannot start counting on another hole before Reset.
        if (BallState != BallState.Dead)
        {
            if (other.CompareTag("Hole"))
            {
                // A second enter while already counting is only logged; the count is not
                // restarted.
                if (TouchingHole)
                {
                    Debug.Log("TriggerEnter2D called while it is already enabled");

                }
                else
                {

                    //Ball can track collider possiblities..
                    TouchingHole = true;

                    // Each new hole starts a fresh count with the fast-fall limit of 7.
                    counter = 0;
                    counterlimit = 7;
                    GravY = body.velocity.y;
                }

            }
        } 



    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("BallLift"))
        {
            // Leaving the lift plays sound 3 and ends Ready, so later ShootBall calls do nothing
            // until the ball is lifted again.
            PlaySFX(3);
            BallState = BallState.InPlay;
            Ready = false;
        }
        if (collision.gameObject.CompareTag("Gate"))
        {
            // Makes the gate's collider solid once the ball has passed. GameController turns it
            // back into a trigger when a ball is requested or shot.
            collision.isTrigger = false;
        }

        if (collision.gameObject.CompareTag("Hole"))
        {
            // Leaving the hole drops the count, so landing needs all its stay callbacks within one
            // visit.
            TouchingHole = false;
            counter = 0;
        }
    }

    public void OnCollisionExit2D(Collision2D collision)
    {
        // Each bounce off a spring, bumper or gate plays that clip at a random volume from 0.001
        // to 0.1; other tags play nothing.
        float vol = Random.Range(0.001f, 0.1f);

        switch (collision.collider.tag)
        {
            case "Spring":
                AudioManager._Instance.GameplayAudioSrc.PlayOneShot(AudioManager._Instance.GameSoundArray[5], vol);

                break;
            case "Bumper":
                AudioManager._Instance.GameplayAudioSrc.PlayOneShot(AudioManager._Instance.GameSoundArray[6], vol);

                break;
            case "Gate":
                AudioManager._Instance.GameplayAudioSrc.PlayOneShot(AudioManager._Instance.GameSoundArray[7], vol);
                break;

        }
    }
    #endregion.



    public CircleCollider2D circleCollider2D;

    public void PlaySFX(int index)
    {
        Debug.Log("Attempting TO Play Game Sound #" + index);
        AudioManager._Instance.PlayGameSound(index);
    }
    

    public void LandHole()
    {
        PlaySFX(0);

        // Hole 66 sends the ball back to the lift instead of scoring.
        if (HoleController.HoleNumber == 66) ReliftBall();
        else
        {
            result = HoleController.HoleNumber;

            // Dead stops OnTriggerEnter2D from counting any other hole before Reset.
            BallState = BallState.Dead;

            FinalResult = HoleController.HoleNumber;

            // Shows the hole's ball clone and turns off its pull; HoleController.Reset restores
            // both at game over.
            HoleController.BallLanded();


            // MagicTargetVal is compared with every landed hole; Reset clears it, so a target
            // left from an earlier game does not score.
            if (result == MagicTargetVal)
            {
                MagicNumberHitFlag = true;
                UI._Instance.BroadcastMagicNumberHit();
            }
            if (SuperLiteHitFlag)
            {
                UI._Instance.BroadcastSuperLineLiteHit();
            }
            if (CornersLiteHitFlag)
            {
                UI._Instance.BroadcastCornersLiteHit();
            }
            goalsSet = false;

            // The report must be built before Reset, because Reset clears both rollover flags.
            bhp = new BallHitReport(result, CornersLiteHitFlag, SuperLiteHitFlag);

            // Reset deactivates the ball and sets Null, which GameController.Update reads during
            // Playing as the signal to move to NewResult.
            Reset();
        }   
    }

    /// <summary>
    /// The report is nulled and the ball keeps its InPlay state. LiftBall therefore sets Ready
    /// without reactivating it, and GameController.Update then moves from Playing back to
    /// ReadyToShoot. The ball keeps its rollover flags and goals.
    /// </summary>
    public void ReliftBall()
    {
        bhp = BallHitReport.NullReport();
        ResultHole = null;
        HoleController = null;
        LiftBall(BallSpawnPos);
    }
    


    /// <summary>
    /// Puts the ball back in the pool: inactive and in Null state. Feature flags, lit goals and the
    /// magic target are cleared too, so the next game's goals start afresh.
    /// </summary>
    public void Reset()
    {
        SuperLiteHitFlag = false; CornersLiteHitFlag = false; MagicNumberHitFlag = false;
        superLit = false; cornersLit = false; MagicTargetVal = -88;

        // FinalResult is copied before result is set to -1, so the landed hole number survives
        // Reset.
        FinalResult = result;
        ResultHole = null;
        Ready = false;

        _SR = false; _CR = false;
        // An inactive ball gets no trigger or collision callbacks until LiftBall reactivates it.
        gameObject.SetActive(false);
        Vector3 pos = transform.position;
        pos.Set(transform.position.x, transform.position.y, transform.position.z - 10);
        BallState = BallState.Null;
        result = -1;
    }
    #region Launching The Ball
    /// <summary>
    /// Pushes the ball only while it is ready in the lift. A given force is clamped to 2500 to
    /// 15000. Example: 20000 becomes 15000. Without one, the default 5000 is used.
    /// </summary>
    public void ShootBall(float force=-1f)
    {
        // Ready is cleared when the ball leaves the lift, so a push is applied only while it is
        // still inside.
        if (Ready)
        {
            float forcePower = 5000f;
            // -1 means no force was given, so passing exactly -1 also gives the default.
            if (force != -1f)
            {
                force = Mathf.Clamp(force,2500f,15000f);
                forcePower = force;
            }
            else
                forcePower = Mathf.Clamp(forcePower, 2000f, 10000f);
            // In Force mode, a single call acts over one physics step rather than as an impulse.
            body.AddForce(Vector2.up * forcePower, ForceMode2D.Force);
        }
    }

    public void LiftBall(Vector3 ballSpawn)
    {
        // Only a pooled ball is reactivated; a relifted ball is already active.
        if (BallState == BallState.Null)
        {
            gameObject.SetActive(true);
        }
        
        BallState = BallState.Ready;

        Ready = true;


        // A zero position reuses the stored spawn point. Any other position is stored and used by
        // later ReliftBall calls.
        if (ballSpawn == Vector3.zero)
        {
            transform.position = BallSpawnPos;
        }
        else
        {
            transform.position = ballSpawn;
            BallSpawnPos = ballSpawn;

        }

        PlaySFX(4);
    }
    #endregion

    /// <summary>
    /// Fills in body and collider if they are not assigned, then deactivates the object so each
    /// ball starts pooled in the Null state until LiftBall.
    /// </summary>
    public void Awake()
    {
        if (body == null)
        {
            body = GetComponent<Rigidbody2D>();
        }
        if (circleCollider2D == null)
        {
            circleCollider2D = GetComponent<CircleCollider2D>();
        }

        BallState = BallState.Null;
        body.bodyType = RigidbodyType2D.Dynamic;
        circleCollider2D.enabled = true;
        body.simulated = true;

        gameObject.SetActive(false);
    }

}
