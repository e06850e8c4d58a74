/*
 * Drives one AI racer. GeneralController assigns its start point, lane and first target, then
 * calls Activate, which spawns a random dog model, reads speed, acceleration and turn rate from
 * Ability for the given level, and pins the body at the start. Once Go is set, Update enables the
 * NavMeshAgent a single time and then, each frame, jitters its speed around CurrentBotSpeed.
 * Waypoint triggers lead the bot lane by lane to the finish, where it bumps GC.BotCount, while
 * pickup and barrier triggers change CurrentBotSpeed through timed coroutines that add an amount
 * and later remove the same amount.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using System.Linq;
using System;

public class BotController : MonoBehaviour
{
    public Transform Target;
    public Transform startPoint;
    public NavMeshAgent NMA;
    public Animator AnimHorse;
    public GameObject[] Skins;

    public float MaxBotSpeed;
    public float CurrentBotSpeed;
    bool botFinish;

    public bool First;
    public bool Second;
    public bool Third;

    public bool Go;

    public int Current;
    public bool isFail;
    /// <summary>
    /// Index into each waypoint's childPosition, equal to the spawn index, so the bot keeps its own
    /// lane.
    /// </summary>
    public int trackNumber;

    [SerializeField] private int botLevel;

    /// <summary>
    /// Non-null while a Fade runs; further speed pickups are ignored until it clears.
    /// </summary>
    Coroutine speedCoroutine=null;
    int jumpHash = Animator.StringToHash("Jump");
    int runStateHash = Animator.StringToHash("Base Layer.Run");
    int jumpStateHash = Animator.StringToHash("Base Layer.Jump");
    Rigidbody rb;

    [Header("Закрытые переметры бота ")]
    [SerializeField] bool runStart;
    [SerializeField] bool jumpingNow;
    [SerializeField] bool crouchNow;
    [SerializeField] bool dieNow;
    [SerializeField] int cycleEnd;

    public Vector3 dist;

    public GeneralController GC;

    void Awake()
    {
        
    }

    public void Activate(int localLevel)
    {
        botLevel = localLevel;
        // Random.Range with ints excludes the upper bound, so every prefab in dogs can be picked.
        Current = UnityEngine.Random.Range(0, GeneralController.Instance.dogs.Count());
        rb = GetComponent<Rigidbody>();

        GameObject horse = Instantiate(GeneralController.Instance.dogs[Current], transform.position, transform.rotation);
        
        horse.transform.parent = transform;

        AnimHorse = horse.GetComponent<Animator>();
        if (AnimHorse == null)
        {
            // Falls back to the first Animator among the model's children when the root has none.
            AnimHorse = horse.GetComponentsInChildren<Animator>().First((p) => p != null);
        }
        var ability = Ability.Instance;
        // Parameter numbers 0, 1 and 4 are looked up in Ability; a number with no entry gives 0.
        MaxBotSpeed = ability.CheckParam(0, localLevel);
        NMA.acceleration = ability.CheckParam(1, localLevel);
        NMA.angularSpeed = ability.CheckParam(4, localLevel);

        // The agent stays off until RunStart, so placing the transform on the start point is not
        // fought by navigation.
        NMA.enabled = false;
        transform.position = startPoint.position;
        transform.rotation = startPoint.rotation;
        rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ |
            RigidbodyConstraints.FreezeRotationY;

        // This assignment replaces the rotation freeze above, leaving all position axes frozen
        // until RunStart sets None.
        rb.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
        CurrentBotSpeed= MaxBotSpeed;
    }

    private void OnTriggerExit(Collider other)
    {
    }
    public void OnTriggerEnter(Collider other)
    {
        #region First Check to next Trigger

        if (other.CompareTag("FirstBot"))
        {
            // botFinish keeps the same bot from being counted twice if the finish trigger fires
            // again.
            if(other.gameObject == GC.dinoLastWP && !botFinish)
            {
                botFinish = true;
                // BotCount is the number of bots finished so far; PlayerFinish turns it into the
                // player's place.
                GC.BotCount++;
                cycleEnd++;
                NMA.Stop();
                AnimHorse.SetBool("Run", false);
                Go = false;
            }
            else
            {
                // Aims at the next waypoint's slot for this lane rather than the waypoint itself.
                Target = other.GetComponent<WP>().NextWp.GetComponent<WP>().childPosition[trackNumber];
                NMA.SetDestination(Target.position);
            }

        }
        #endregion
        #region Speed
        if (other.CompareTag("SpeedDown") && speedCoroutine == null)
        {
            // Fade gives the change back after 1.5 s, so a slowdown of 5 is temporary.
            speedCoroutine = StartCoroutine(Fade(-5, other.gameObject));
        }
        if (other.CompareTag("SpeedUp") && speedCoroutine == null)
        {
            speedCoroutine = StartCoroutine(Fade(5, other.gameObject));
        }
        #endregion
        #region Jumping and crouching
        if (other.CompareTag("DownBarrier"))
        {
            Jump();
        }
        if (other.CompareTag("UpBarrier") && !crouchNow)
        {
            crouchNow = true;
            AnimHorse.SetTrigger("crouch");
            AnimHorse.SetBool("crouching",true);
        }
        #endregion
    }
    public void Jump()
    {
        AnimHorse.SetTrigger("jump");
        // Integer Range(0, 10) yields 0 to 9, so 0 and 1 give a 20 percent chance of a stumble per
        // jump; isFail stops stumbles from overlapping.
        if (UnityEngine.Random.Range(0, 10) < 2 && !isFail)
        {
            isFail = true;
            StartCoroutine(Fail());
        }
    }

    /// <summary>
    /// A 12 speed drops to 7 after 0.3s, to 0 after another 0.5s, and returns to 12 after 2s.
    /// The hold takes its share off and gives it back, so a pickup that starts or ends meanwhile still counts.
    /// </summary>
    IEnumerator Fail()
    {
        yield return new WaitForSeconds(.3f);
        AnimHorse.SetTrigger("die");
            AnimHorse.SetBool("penalty", true);
            CurrentBotSpeed -= 5f;
        yield return new WaitForSeconds(.5f);
        float cps = CurrentBotSpeed;
        CurrentBotSpeed -= cps;
        yield return new WaitForSeconds(2f);
        CurrentBotSpeed += cps + 5f;
        isFail = false;
        AnimHorse.SetBool("penalty", false);
    }
    IEnumerator Fade(int i, GameObject go)
    {
        // Deactivating the pickup's parent keeps it from firing again.
        go.transform.parent.gameObject.SetActive(false);
        CurrentBotSpeed += i;
        yield return new WaitForSeconds(1.5f);
        // Subtracting the same i restores the speed even if a Fail changed it in between.
        CurrentBotSpeed -= i;
        speedCoroutine = null;
    }

    public void RunStart()
    {
        NMA.enabled = true;
        NMA.SetDestination(Target.position);
        // Clearing every constraint frees the body frozen by Activate.
        rb.constraints = RigidbodyConstraints.None;
    }
    void Update()
    {

        dist = NMA.destination;
        #region JumpCheck
        if (jumpingNow)
        {
            if (AnimHorse.GetCurrentAnimatorStateInfo(0).nameHash == runStateHash)
            {
                AnimHorse.SetTrigger("jump");
            }
        }
        #endregion
        #region Run
        if (Go)
        {
            if (!runStart)
            {
                // runStart limits RunStart to the first frame with Go.
                runStart = true;
                RunStart();
            }
            // Picks a speed within 0.5 either side of CurrentBotSpeed each frame, so bots at equal
            // level do not run in lockstep.
            NMA.speed = UnityEngine.Random.Range(CurrentBotSpeed-0.5f,CurrentBotSpeed+0.5f);
            AnimHorse.SetBool("Run", true);
            // The ratio of actual to requested speed drives the run animation's pace, near 1 at
            // full pace.
            AnimHorse.SetFloat("speed", NMA.velocity.magnitude / NMA.speed);
        }
        #endregion
    }

    IEnumerator JumpCoroutine()
    {
        yield return new WaitForSeconds(4);
        NMA.enabled = true;
        NMA.SetDestination(dist);
    }
}
