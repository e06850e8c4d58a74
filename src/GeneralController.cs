/*
 * Runs one race from load to result, reached through the lazily found Instance. Awake reads the
 * track, level and barrier choice from PlayerPrefs. Start activates that track and takes its
 * waypoints, spawn points and food slots, puts the player on a random spawn point, then gives
 * every other spawn point to a bot. After the countdown in Update, StartGame releases the player
 * and all bots, and PlayerFinish turns the bots' finish count into a score and a win or loss.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

public class GeneralController : MonoBehaviour
{
    public GameObject CountText;
    public Text Count;
    public GameObject GoText;

    public bool Go;
    public bool Win;

    public bool canStartGame;

    [SerializeField]public PlayerController PC;

    public int PlayerCount;
    public int BotCount;

    public GameManager GM;

    public float GeneralTimer;
    public Text GeneralTime;

    public Text Lap;

    public GameObject[] Gallop;
    #region singletone

    private static GeneralController instance;
    public static GeneralController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GeneralController>();
            }

            return instance;
        }
    }

    #endregion
    [Header("Собачки")]
    public GameObject[] dogs;

    [Header("Параметры трассы")]
    [SerializeField]public BotController[] bots;
    [SerializeField]Track[] tracks;
    [SerializeField]
    public GameObject dinoFirstWP, dinoLastWP;
    [SerializeField] Transform[] spawnPoint;
    [SerializeField] GameObject[] food;
    
    [Header("Параметры загружаемые")]
    [SerializeField]
    int trackNum;
    public int trackLevel;
    public bool trackEnableBarier;
    [SerializeField] int materialSelect;
    [SerializeField] int selectedAnimal;


    [Header("Статистика ")]
    public int totalCheckPoint;
    int countCheckPoint;
    int playerRandom;
    public float startCount = 3.5f;
    string TextCheckPoint
    {
        get
        {
            // Shows progress as passed over total, for example "2/5".
            return countCheckPoint.ToString()+"/"+totalCheckPoint;
        }
    }

    void Awake()
    {
        PC = PlayerController.Instance;
        LoadPlayerPrefs();
    }
    void Start()
    {
        // Order matters: SelectTrack fills spawnPoint and dinoFirstWP, SetPlayerParam picks
        // playerRandom, and InitBot needs both to skip the player's spawn.
        SelectTrack(trackNum);
        SetPlayerParam();
        InitBot();
    }

    void SetPlayerParam()
    {
        playerRandom = UnityEngine.Random.Range(0, spawnPoint.Count());
        PC.startPos = spawnPoint[playerRandom].transform;
        PC.ActivateStat();
    }

    void SelectTrack(int _trackNumber)
    {
        foreach (var item in tracks)
        {
            item.gameObject.SetActive(false);
        }
        tracks[_trackNumber].gameObject.SetActive(true);
        dinoFirstWP = tracks[_trackNumber].startWPoint;
        dinoLastWP = tracks[_trackNumber].finishWPoint;
        spawnPoint = tracks[_trackNumber].startPosition;
        for (int i = 0; i < tracks[_trackNumber].foodPosition.Length; i++)
        {
            // Each food slot gets a random prefab from food, parented under the track's food
            // parent.
            GameObject foodobj= Instantiate(food.RandomItem(), tracks[_trackNumber].foodPosition[i].transform.position, tracks[_trackNumber].foodPosition[i].transform.rotation);
            foodobj.transform.parent = tracks[_trackNumber].foodParrent;
        }

        totalCheckPoint = tracks[_trackNumber].totalCheckPoint;
        Lap.text = TextCheckPoint;
        dinoFirstWP.GetComponent<WP>().ActivateForPlayer(true);
    }
    void InitBot()
    {
        int n = 0;
        // Integer Range excludes its top, so p runs from 0 to Length - 2, one of the Length - 1
        // level offsets.
        int p = UnityEngine.Random.Range(0, spawnPoint.Length - 1);
        for (int i = 0; i < spawnPoint.Length; i++)
        {
            if (i != playerRandom)
            {
                bots[n].startPoint = spawnPoint[i];
                bots[n].trackNumber = i;
                bots[n].Target = dinoFirstWP.GetComponent<WP>().childPosition[i];
                // Offsets rotate so each bot gets a different one: with 4 spawn points and p = 1,
                // bots 0, 1 and 2 get 1, 2 and 0, each added to trackLevel.
                bots[n].Activate((n + p) % (spawnPoint.Length - 1)+trackLevel);
                n++;
            }
        }
    }
    public void PlayerFinish()
    {
        // BotCount is how many bots crossed the line before the player, so 0 is a win; barrier
        // tracks pay 50 less per place, and the Win argument falls from 3 to 1.
        switch (BotCount)
        {
            case 0:
                if (trackEnableBarier)
                {
                    GM.ScoresOnCurrentLevel = 200;
                }
                else
                {
                    GM.ScoresOnCurrentLevel = 250;
                }
                GM.Win(3);
                break;
            case 1:
                if (trackEnableBarier)
                {
                    GM.ScoresOnCurrentLevel = 150;
                }
                else
                {
                    GM.ScoresOnCurrentLevel = 200;
                }
                GM.Win(2);
                break;
            case 2:
                if (trackEnableBarier)
                {
                    GM.ScoresOnCurrentLevel = 50;
                }
                else
                {
                    GM.ScoresOnCurrentLevel = 100;
                }
                GM.Win(1);
                break;
            case 3:
                GM.Lose();
                break;
            default:
                GM.Lose();
                break;
        }
        Win = true;
        PlaySoundGame(false);
    }

    void Update()
    {
        GeneralTime.text = GeneralTimer.ToString("00.00");

        if (canStartGame)
        {
            // The "0" format shows the remaining countdown as a whole number.
            if (startCount > 0f)
            {
                Count.text = startCount.ToString("0");
                startCount -= Time.deltaTime;
            }
            else
            {
                startCount = 0f;
                // Clearing canStartGame makes StartGame run a single time.
                canStartGame = false;
                StartGame();
            }
        }
    }

    void StartGame()
    {
        // Destroys the Text component, not the CountText object.
        Destroy(Count);
        GoText.SetActive(true);
        PC.StartRun();
        foreach (var item in bots)
        {
            // Each bot starts on its next Update, which calls RunStart once it sees Go.
            item.Go = true;
        }
    }

    void LoadPlayerPrefs()
    {
        trackNum = PlayerPrefs.GetInt("TrackNum");

        trackLevel = PlayerPrefs.GetInt("levelCurrent");

        // A missing key defaults to 1, so barriers are on unless another value was saved.
        trackEnableBarier = PlayerPrefs.GetInt("TrackBarierEnable",1) == 1;
    }

    public void CheckPoint()
    {
        countCheckPoint++;
        Lap.text = TextCheckPoint;
    }

    void PlaySoundGame(bool _play)
    {
        for (int i = 0; i < Gallop.Length; i++)
        {
            Gallop[i].SetActive(_play);
        }
    }
}
