/*
 * Runs a shop screen whose state is kept in PlayerPrefs: money, the selected vehicle index
 * (selectedanimal), ownership flags, per-stat upgrade levels and caps, unlocked materials and
 * track progress. Start seeds default keys and then calls UpdateShopWindow, which re-reads those
 * prefs and sets the pictures, buttons, bars, locks and cost labels to match. The vehicle and
 * upgrade purchase handlers call it again afterwards. Buy is the shared gate that deducts and
 * saves money or shows noMoney. Update repaints the money label and the material highlight every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour 
{
	[SerializeField]
	TrasesMenu[] trases;

	public int money;
	public Text moneyText;
	public GameObject[] HelicopterPictures;
	public GameObject[] Maxupdates;		
	public GameObject BuyButton;
	public GameObject[] red;
	public GameObject noMoney;
	public Text HelicopterCostText;
	public Image[] Bars;
	public Image[] BarsMaxAvailable;

	public int[] MatCost;
	public int[] MatSelected;
	public GameObject[] UpgradeButtons;
	public GameObject[] MatButtons;
	public GameObject[] Locks;

	/// <summary>
	/// Indexed by selectedanimal, so HelicopterPictures must not be longer than this array; entry 0
	/// costs nothing and is the vehicle SetStartParams marks as bought.
	/// </summary>
	int[] HelicoptersCost = {0, 2000, 3000, 4000, 5000, 6000, 7000, 100500 };
	int[] UpgradeCost = { 200, 300, 450, 600, 900, 1200, 2000, 3500, 4500, 6000 };

	/// <summary>
	/// Rows are stat indices matching Bars and BTN_BuyUpgrade's index; columns are the current
	/// level 0..7, giving the price of the next level, e.g. stat 2 at level 3 costs 450.
	/// </summary>
	int[,] UpgradeCostStat = {
		{ 150, 250, 350, 450, 550, 650, 750, 850 },
		{ 150, 250, 350, 450, 550, 650, 750, 850 },
		{ 150, 250, 350, 450, 550, 650, 750, 850 },
		{ 150, 250, 350, 450, 550, 650, 750, 850 },
		{ 150, 250, 350, 450, 550, 650, 750, 850 }
	};

	public Text[] UpgradeCostTexts;

	public GameObject NextHelicopterButton;

	public GameObject PreviousHelicopterButton;

	public int selectedanimal;

	public int selectedmaterial;
	int i;

	private static ShopManager instance;
	/// <summary>
	/// Falls back to a scene search when read before any Awake has stored an instance.
	/// </summary>
	public static ShopManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<ShopManager>();
			}
			return instance;
		}
	}
	/// <summary>
	/// The first ShopManager to wake becomes the instance; any later one destroys its whole
	/// GameObject.
	/// </summary>
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{	
			Destroy(gameObject);
		}
	}

	void OnEnable()
	{		
			LANRIDORFlurry.Instance.pSetEventStr("Shop");		
	}

	void OnDisable()
	{
		LANRIDORFlurry.Instance.pSetEventStr("Close Shop");
	}

	/// <summary>
	/// Slot i's unlock flag lives under "selectedanimal{vehicle} {i}", e.g. vehicle 2 slot 1 uses
	/// "selectedanimal2 1"; slot 0 is never charged for, and an unowned vehicle always falls back
	/// to slot 0.
	/// </summary>
	public void SetMaterial(int i)
	{

		int value = PlayerPrefs.GetInt("selectedanimal" + selectedanimal + " " + i);

		if (PlayerPrefs.GetInt("helicopterbought_" + selectedanimal) == 1)
		{
			
			if ((value == 0) && (i != 0))
			{															
				// On a failed purchase selectedmaterial keeps its old value, and that value is
				// what gets saved below.
				if (Buy(MatCost[i]))
				{					
					PlayerPrefs.SetInt("selectedanimal" + selectedanimal + " " + i, 1);
					money = PlayerPrefs.GetInt("money");					
					PlayerPrefs.SetInt("money", money);
					UpdateShopWindow();
					selectedmaterial = i;
					GBNHZshow.Instance.Show("upgrade");
					LANRIDORFlurry.Instance.pSetEventNameKeyVal("Upgrade", "MaterialByDino _" + selectedanimal, i.ToString());
				}
			}
			else
			{
				selectedmaterial = i;
			}

				// Remembers the choice per vehicle; the "material" key set last holds the current
				// choice globally.
				PlayerPrefs.SetInt("matselect " + selectedanimal, selectedmaterial);
		}
		else
		{
			selectedmaterial = 0;
		}

		PlayerPrefs.SetInt("material", selectedmaterial);
	}

	public void UpdateShopWindow()
	{		

		money = PlayerPrefs.GetInt("money");
		selectedanimal = PlayerPrefs.GetInt("selectedanimal");		

		for (int i = 0; i < HelicopterPictures.Length; i++)
		{
			if (i == selectedanimal)
			{
				HelicopterPictures[i].SetActive(true);
			}
			else
			{
				HelicopterPictures[i].SetActive(false);
			}
		}

		// A track counts as open only when its levelOpened_ key holds exactly 1.
		for (int i = 0; i < trases.Length; i++)
		{
			if (PlayerPrefs.GetInt("levelOpened_" + i) == 1)
			{
				trases[i].IsOpen(true);
			}
			else
			{
				trases[i].IsOpen(false);
			}
		}

		if ((PlayerPrefs.HasKey("helicopterbought_" + selectedanimal)))
		{
			BuyButton.SetActive(false);
			HelicopterCostText.text = "Owned";
			SetUpgradeButtons(true);
		}
		else
		{
			BuyButton.SetActive(true);
			HelicopterCostText.text = HelicoptersCost[selectedanimal].ToString();
			SetUpgradeButtons(false);
		}

		// Hiding the arrows at both ends keeps BTN_ChangeHelicopter's index within the picture
		// range.
		if (selectedanimal <= 0)
			PreviousHelicopterButton.SetActive(false);
		else
			PreviousHelicopterButton.SetActive(true);

		if (selectedanimal >= HelicopterPictures.Length - 1)
			NextHelicopterButton.SetActive(false);
		else
			NextHelicopterButton.SetActive(true);


		for (int i = 0; i < Bars.Length; ++i)
		{
			int selected = PlayerPrefs.GetInt("upgrade_" + selectedanimal + "_" + i);
			int maxavailable = PlayerPrefs.GetInt("upgrademax_" + selectedanimal + "_" + i);

			// Level 3 fills 0.375 of the bar; a cap of 5 fills the overlay to 1 - 5/8 = 0.375,
			// covering the levels that cannot be reached.
			Bars[i].fillAmount = selected / 8f;
			BarsMaxAvailable[i].fillAmount = 1f - maxavailable / 8f;

			// The guard keeps the column index inside UpgradeCostStat's eight columns.
			if (selected < 8)
			{
				UpgradeCostTexts[i].gameObject.SetActive(true);
				UpgradeCostTexts[i].text = UpgradeCostStat[i, selected].ToString();
			}
			else
			{
				UpgradeCostTexts[i].gameObject.SetActive(false);
			}

			// This last check sets the label's final visibility: it shows only while the level
			// differs from the cap.
			if (selected == maxavailable)
				UpgradeCostTexts[i].gameObject.SetActive(false);
			else
				UpgradeCostTexts[i].gameObject.SetActive(true);
		}

		// Material slots 1 to 3 map to Locks[0] to Locks[2]; slot 0 has no lock.
		for (int i = 1; i < 4; i++)
		{
			if (PlayerPrefs.GetInt("selectedanimal" + selectedanimal + " " + i) == 1)
			{
				Locks[i - 1].SetActive(false);
			}
			else
			{
				Locks[i - 1].SetActive(true);
			}
		}

		UpdateStars();
	}

	/// <summary>
	/// Every button and label is first reset, so a vehicle that is not owned ends with all of them
	/// hidden; Maxupdates must be at least as long as UpgradeButtons.
	/// </summary>
	private void SetUpgradeButtons(bool owned)
	{		
		for (int i = 0; i < UpgradeButtons.Length; ++i)
		{
			Maxupdates[i].GetComponentInChildren<Text>().text = string.Empty;
			UpgradeButtons[i].SetActive(false);	
			Maxupdates[i].GetComponentInChildren<Text>().gameObject.SetActive(false);

			if (owned)
			{
				Maxupdates[i].GetComponentInChildren<Text>().gameObject.SetActive(true);

				if (PlayerPrefs.GetInt("upgrade_" + selectedanimal + "_" + i) < PlayerPrefs.GetInt("upgrademax_" + selectedanimal + "_" + i))
					UpgradeButtons[i].SetActive(true);
				else
					Maxupdates[i].GetComponentInChildren<Text>().text = "MAX";
			} 			
		}
	}

	/// <summary>
	/// First run is detected by the absence of "money", which this method does not write, so the
	/// defaults are written again on each Start until Buy or GiveHimSomeMoney stores money.
	/// </summary>
	private void SetStartParams()
	{
		if (!PlayerPrefs.HasKey("money"))
		{						
			PlayerPrefs.SetInt("currentmission", 1);
			PlayerPrefs.SetInt("selectedanimal", 0);
			PlayerPrefs.SetInt("helicopterbought_0", 1);
			PlayerPrefs.SetInt("levelOpened_0", 1);

			// Vehicle N starts every stat at level N, and the cap set below is N + 2, e.g. vehicle
			// 6 starts at 6 and is capped at 8.
			PlayerPrefs.SetInt("upgrade_0_0", 0);
			PlayerPrefs.SetInt("upgrade_0_1", 0);
			PlayerPrefs.SetInt("upgrade_0_2", 0);
			PlayerPrefs.SetInt("upgrade_0_3", 0);
			PlayerPrefs.SetInt("upgrade_0_4", 0);

			PlayerPrefs.SetInt("upgrade_1_0", 1);
			PlayerPrefs.SetInt("upgrade_1_1", 1);
			PlayerPrefs.SetInt("upgrade_1_2", 1);
			PlayerPrefs.SetInt("upgrade_1_3", 1);
			PlayerPrefs.SetInt("upgrade_1_4", 1);

			PlayerPrefs.SetInt("upgrade_2_0", 2);
			PlayerPrefs.SetInt("upgrade_2_1", 2);
			PlayerPrefs.SetInt("upgrade_2_2", 2);
			PlayerPrefs.SetInt("upgrade_2_3", 2);
			PlayerPrefs.SetInt("upgrade_2_4", 2);

			PlayerPrefs.SetInt("upgrade_3_0", 3);
			PlayerPrefs.SetInt("upgrade_3_1", 3);
			PlayerPrefs.SetInt("upgrade_3_2", 3);
			PlayerPrefs.SetInt("upgrade_3_3", 3);
			PlayerPrefs.SetInt("upgrade_3_4", 3);

			PlayerPrefs.SetInt("upgrade_4_0", 4);
			PlayerPrefs.SetInt("upgrade_4_1", 4);
			PlayerPrefs.SetInt("upgrade_4_2", 4);
			PlayerPrefs.SetInt("upgrade_4_3", 4);
			PlayerPrefs.SetInt("upgrade_4_4", 4);

			PlayerPrefs.SetInt("upgrade_5_0", 5);
			PlayerPrefs.SetInt("upgrade_5_1", 5);
			PlayerPrefs.SetInt("upgrade_5_2", 5);
			PlayerPrefs.SetInt("upgrade_5_3", 5);
			PlayerPrefs.SetInt("upgrade_5_4", 5);

			PlayerPrefs.SetInt("upgrade_6_0", 6);
			PlayerPrefs.SetInt("upgrade_6_1", 6);
			PlayerPrefs.SetInt("upgrade_6_2", 6);
			PlayerPrefs.SetInt("upgrade_6_3", 6);
			PlayerPrefs.SetInt("upgrade_6_4", 6);

			PlayerPrefs.SetInt("upgrademax_0_0", 2);
			PlayerPrefs.SetInt("upgrademax_0_1", 2);
			PlayerPrefs.SetInt("upgrademax_0_2", 2);
			PlayerPrefs.SetInt("upgrademax_0_3", 2);
			PlayerPrefs.SetInt("upgrademax_0_4", 2);

			PlayerPrefs.SetInt("upgrademax_1_0", 3);
			PlayerPrefs.SetInt("upgrademax_1_1", 3);
			PlayerPrefs.SetInt("upgrademax_1_2", 3);
			PlayerPrefs.SetInt("upgrademax_1_3", 3);
			PlayerPrefs.SetInt("upgrademax_1_4", 3);

			PlayerPrefs.SetInt("upgrademax_2_0", 4);
			PlayerPrefs.SetInt("upgrademax_2_1", 4);
			PlayerPrefs.SetInt("upgrademax_2_2", 4);
			PlayerPrefs.SetInt("upgrademax_2_3", 4);
			PlayerPrefs.SetInt("upgrademax_2_4", 4);

			PlayerPrefs.SetInt("upgrademax_3_0", 5);
			PlayerPrefs.SetInt("upgrademax_3_1", 5);
			PlayerPrefs.SetInt("upgrademax_3_2", 5);
			PlayerPrefs.SetInt("upgrademax_3_3", 5);
			PlayerPrefs.SetInt("upgrademax_3_4", 5);

		

			PlayerPrefs.SetInt("upgrademax_4_0", 6);
			PlayerPrefs.SetInt("upgrademax_4_1", 6);
			PlayerPrefs.SetInt("upgrademax_4_2", 6);
			PlayerPrefs.SetInt("upgrademax_4_3", 6);
			PlayerPrefs.SetInt("upgrademax_4_4", 6);

			PlayerPrefs.SetInt("upgrademax_5_0", 7);
			PlayerPrefs.SetInt("upgrademax_5_1", 7);
			PlayerPrefs.SetInt("upgrademax_5_2", 7);
			PlayerPrefs.SetInt("upgrademax_5_3", 7);
			PlayerPrefs.SetInt("upgrademax_5_4", 7);

			PlayerPrefs.SetInt("upgrademax_6_0", 8);
			PlayerPrefs.SetInt("upgrademax_6_1", 8);
			PlayerPrefs.SetInt("upgrademax_6_2", 8);
			PlayerPrefs.SetInt("upgrademax_6_3", 8);
			PlayerPrefs.SetInt("upgrademax_6_4", 8);


			// -1 marks a track without stars; UpdateStars uses the same default when reading.
			for (int i = 0; i < trases.Length; i++)
			{
				if (!PlayerPrefs.HasKey("levelStars" + i))
					PlayerPrefs.SetInt("levelStars" + i, -1);
			}
		}
	}

	void Start()
	{
		SetStartParams();
		UpdateShopWindow();
	}

	void Update()
	{		
		// Re-reading each frame keeps the label in step with any script that writes "money".
		money = PlayerPrefs.GetInt("money");
		moneyText.text = money.ToString();

		foreach (GameObject button in MatButtons)
			button.GetComponent<Image>().color = Color.white;

		// MatButtons must contain an entry at selectedmaterial.
		MatButtons[selectedmaterial].GetComponent<Image>().color = Color.cyan;
	}
		
	/// <summary>
	/// Saving straight away matters because Update reloads money from PlayerPrefs on the next
	/// frame.
	/// </summary>
	public void GiveHimSomeMoney(int amount)
	{
		money += amount;
		PlayerPrefs.SetInt("money", money);
	}

	/// <summary>
	/// next is added to the index; the new value is stored before UpdateShopWindow, which reads it
	/// back from PlayerPrefs.
	/// </summary>
	public void BTN_ChangeHelicopter(int next)
	{
		selectedanimal += next;
		SetMaterial(i);
		PlayerPrefs.SetInt("material", 0);
		PlayerPrefs.SetInt("selectedanimal", selectedanimal);
		UpdateShopWindow();
	}

	public void BTN_BuyUpgrade(int index)
	{
		string key = "upgrade_" + selectedanimal + "_" + index;
		int currentLevel = PlayerPrefs.GetInt(key);

		// Price is looked up by stat and current level, e.g. stat 1 at level 2 costs 350 and the
		// saved level becomes 3. The level is not compared with the cap here; SetUpgradeButtons
		// shows the button only below the cap.
		if (Buy(UpgradeCostStat[index, currentLevel]))
		{			
			PlayerPrefs.SetInt(key, currentLevel + 1);
			PlayerPrefs.SetInt("money", money);
			LANRIDORFlurry.Instance.pSetEventNameKeyVal("Upgrade", "Animal_" + selectedanimal + "_stat_" + index, currentLevel.ToString());
			GBNHZshow.Instance.Show("upgrade");
		}

		UpdateShopWindow();
	}

	private void UpdateStars()
	{
		for (int i = 0; i < trases.Length; i++)
		{
			trases[i].OpenStar(PlayerPrefs.GetInt("levelStars" + i, -1));
			
		}
	}

	public void btnSelectTrack(int index, int level, bool berierEnable)
	{
		// Only levels with a levelOpened_ key start; the others just refresh the window.
		if (PlayerPrefs.HasKey("levelOpened_" + level))
		{			
			PlayerPrefs.SetInt("TrackNum", index);
			PlayerPrefs.SetInt("levelCurrent", level);
			PlayerPrefs.SetInt("TrackBarierEnable", berierEnable ? 1 : 0);
			LANRIDORFlurry.Instance.pSetEventStr("Start Level " + level);
			MenuManager.Instance.btnStart();
		}
		UpdateShopWindow();
	}

	public void ExitShop()
	{
		GBNHZshow.Instance.Show("shop");		
	}
		
	/// <summary>
	/// The first successful purchase only sets ADS_buyitem to 1; later purchases also call
	/// Show("upgrade").
	/// </summary>
	public void BTN_BuyHelicopter()
	{
		
		if (Buy(HelicoptersCost[selectedanimal]))
		{
			PlayerPrefs.SetInt("helicopterbought_" + selectedanimal, 1);
			PlayerPrefs.SetInt("money", money);
			LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", "Dino №" + selectedanimal );
			GBNHZshow.Instance.Show("buyitem");
			
			if (PlayerPrefs.GetInt("ADS_buyitem") == 1)
			{
				GBNHZshow.Instance.Show("upgrade");
			}
			else
			{
				PlayerPrefs.SetInt("ADS_buyitem", 1);
			}


		}

		UpdateShopWindow();
	}

	public bool Buy(int price)
	{
		// Equal price is allowed, e.g. 300 money buys a 300 item and leaves 0.
		if (price <= money)
		{
			money -= price;
			PlayerPrefs.SetInt("money", money);
			return true;
		}
		else
		{
			noMoney.SetActive(true);
			return false;
		}			
	}

	public void SetPause(bool set)
	{
		if (set == true)
		{
			// A scale of 0 stops time-scaled updates such as physics and Time.deltaTime; 1
			// restores normal speed.
			Time.timeScale = 0.0f;
		}
		else
		{
			Time.timeScale = 1.0f;
		}
		
	}
}
