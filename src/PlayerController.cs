using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The player's animal: its skin and stats from the shop's save, its start and its race clock.
/// </summary>
public class PlayerController : MonoBehaviour
{
    private static PlayerController instance;
    public static PlayerController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PlayerController>();
            }

            return instance;
        }
    }

    public Transform startPos;
    public NavMeshAgent NMA;

    /// <summary>
    /// Spawns the selected animal with its selected skin; stats 0, 1 and 4 come from Ability at the
    /// animal's upgrade levels. The player waits on startPos with the agent off until StartRun.
    /// </summary>
    public void ActivateStat()
    {
        int animal = PlayerPrefs.GetInt("selectedanimal");
        GameObject horse = Instantiate(GeneralController.Instance.dogs[animal], startPos.position, startPos.rotation);
        horse.transform.parent = transform;
        horse.GetComponent<SkinChanging>().SetMaterial(PlayerPrefs.GetInt("matselect " + animal));

        var ability = Ability.Instance;
        NMA.speed = ability.CheckParam(0, PlayerPrefs.GetInt("upgrade_" + animal + "_0"));
        NMA.acceleration = ability.CheckParam(1, PlayerPrefs.GetInt("upgrade_" + animal + "_1"));
        NMA.angularSpeed = ability.CheckParam(4, PlayerPrefs.GetInt("upgrade_" + animal + "_4"));

        NMA.enabled = false;
        transform.position = startPos.position;
        transform.rotation = startPos.rotation;
    }

    public void StartRun()
    {
        NMA.enabled = true;
        NMA.SetDestination(GeneralController.Instance.dinoLastWP.transform.position);
    }

    /// <summary>
    /// The race clock runs while the player runs and has not finished.
    /// </summary>
    void Update()
    {
        if (NMA.enabled && !GeneralController.Instance.Win)
        {
            GeneralController.Instance.GeneralTimer += Time.deltaTime;
        }
    }
}
