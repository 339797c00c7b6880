/*
 * Keeps one persistent top bar showing player name, money, crystals, friend points, level with
 * experience, and stamina. Update compares each UserData value with a cached copy and rewrites
 * only the labels and sliders that changed. It then ticks stamina through UserData.CallStamina
 * every frame and shows or hides the full-recovery time.
 */
using UnityEngine;

public class Header : MonoBehaviour
{
	static private Header single = null;
	static public Header Single
	{
		get
		{
			return single;
		}
	}
	
	public GameObject objHeader;
	
	//上画面
	public UILabel PlayerName;
	public UILabel StaminaValueLabel;
    public UILabel StaminaFullValueLabel;
	public UILabel MoneyValueLabel;
	public UILabel CrystalValueLabel;
	public UILabel FriendValueLabel;
	public UILabel PlayerLevelLabel;
	public UILabel StaminaRecoverTimeLabel;
	public UILabel StaminaRecoverFullTimeLabel;
	public UILabel AfterExpLabel;
	public UISlider StaminaSlider;
	public UISlider ExpSlider;
	public GameObject RecoveryFullTime;
	
	public GameObject objBtnHelp;
	
	public GameObject objHback;
	
	private Vector3 pos_transform;


	
	/// <summary>
	/// Caches start at -1 so the first Update writes every value; playerName starts empty, which is
	/// why Start also sets the name label.
	/// </summary>
	private int mon = -1;
	private int level = -1;
	private int exp = -1;
	private int nextLvMax = -1;
	private int stamina = -1;
	private int maxStamina = -1;
	private int crystal = -1;
	private int friendPoint = -1;
	private string playerName = string.Empty;
	#region Monobehaviour methods.

	void Awake()
	{
		// The first header becomes the instance and survives scene loads; duplicates destroy
		// themselves.
		if( null == single )
		{
			single = this;
		}
		else
		{
			DestroyObject(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
	
	void Start()
	{
		objHeader.name = "Header";
		objHeader.transform.parent = gameObject.transform;
		
		//ユーザステータス
		PlayerName.text = UserData.PlayerName;
		
		//高さを保持（親オブジェクトが消された場合に再度設定するため）
		pos_transform = base.transform.localPosition;
		
		UserData.ReCalcNextExp();
	}
	
	void Update()
	{
		if(mon != UserData.Money)
		{//お金
			mon = (int)UserData.Money;
			MoneyValueLabel.text = mon.ToString();
		}
		if (exp != UserData.Exp || level != UserData.Level)
		{
			level = UserData.Level;
			exp = UserData.Exp;
			nextLvMax = UserData.NextLvMax;
			PlayerLevelLabel.text = level.ToString();
			// The slider shows progress inside the level: exp 30 with NextLvMax 120 gives 0.25,
			// and 90 is shown as remaining.
			ExpSlider.value = (float)exp / (float)nextLvMax;
			AfterExpLabel.text = (nextLvMax - exp).ToString();
		}
		if (stamina != UserData.Stamina || maxStamina != UserData.MaxStamina)
		{
			stamina = UserData.Stamina;
			maxStamina = UserData.MaxStamina;
			// Stamina 15 of 60 fills the slider to 0.25.
			StaminaSlider.value = (float)stamina / (float)maxStamina;
			StaminaValueLabel.text = stamina.ToString();
			StaminaFullValueLabel.text = maxStamina.ToString();
		}
		if (crystal != UserData.Crystal)
		{
			crystal = (int)UserData.Crystal;
			CrystalValueLabel.text = crystal.ToString();
		}
		if (friendPoint != UserData.FriendPoint)
		{
			friendPoint = (int)UserData.FriendPoint;
			FriendValueLabel.text = friendPoint.ToString();			
		}
		if (playerName != UserData.PlayerName)
		{
			playerName = UserData.PlayerName;
			PlayerName.text = playerName;
		}
		
		//スタミナカウント
		UserData.CallStamina();
		//残り時間
		string staminaRecoveryTime = UserData.GetStaminaFullRecoveryTimeStr();
		// An empty string hides the recovery block; any text shows it.
		if (staminaRecoveryTime.Length > 0)
		{
			RecoveryFullTime.SetActive(true);
			StaminaRecoverFullTimeLabel.text = staminaRecoveryTime;
		}
		else
		{
			RecoveryFullTime.SetActive(false);
		}

	}
	
	#endregion


	void OnDestroy()
	{
		if (single == this)
		{
			single = null;
		}
	}
}
