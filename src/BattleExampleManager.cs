/*
 * Plays a scripted tutorial by moving a hand pointer object each frame. Main runs the step
 * delegate at index Progress, converts the step's SuspectedPositionX/Y through PositionData, and
 * places TutorialHandObject there. Each step sets the position and State, then calls
 * ProgressingExampleProgress. That method counts calls in EffectTime and moves Progress to the
 * next delegate once the step's call count is reached. SetTutorialHandObject must be called before
 * Main, and SetTutorailBattleManager before MoveSelectCard, which passes the unconverted position
 * and State to TutorialBattleManager.
 */
using UnityEngine;

public class BattleExampleManager {
	//ポインタの移動を裏で処理しアニメーションみたいに表示する処理
	//進行状態
	private int Progress;
	private int EffectTime;
	/// <summary>
	/// Each value is how many calls a step lasts. ProgressingExampleProgress counts EffectTime up
	/// first and advances once it reaches the value, so 0 and 1 both mean one call, 3 means three
	/// calls, and HANDCARD_PUT (3 + 2) means five.
	/// </summary>
	private const int PROGRESSING_TIME_01_START           = 0;
	private const int PROGRESSING_TIME_01_SELECT_CARD     = PROGRESSING_TIME_01_START + 3;
	private const int PROGRESSING_TIME_01_HANDCARD_PUT    = PROGRESSING_TIME_01_SELECT_CARD + 2;

	private const int PROGRESSING_TIME_02_START           = 0;
	private const int PROGRESSING_TIME_02_SELECT_CARD_PLACE = PROGRESSING_TIME_02_START + 3;
	private const int PROGRESSING_TIME_02_HANDCARD_PUT    = PROGRESSING_TIME_02_SELECT_CARD_PLACE + 2;
	
	private const int PROGRESSING_TIME_03_START           = 0;
	private const int PROGRESSING_TIME_03_SELECT_CARD_PLACE = PROGRESSING_TIME_03_START + 3;
	private const int PROGRESSING_TIME_03_HANDCARD_PUT    = PROGRESSING_TIME_03_SELECT_CARD_PLACE + 2;

	private const int PROGRESSING_TIME_04_START           = 0;
	private const int PROGRESSING_TIME_04_SELECT_CARD     = PROGRESSING_TIME_04_START + 3;
	/// <summary>
	/// Equal to SELECT_CARD (START + 3), so where a sequence has both steps, each lasts three
	/// calls.
	/// </summary>
	private const int PROGRESSING_TIME_04_SELECT_CARD_PLACE = PROGRESSING_TIME_04_START + 3;
	private const int PROGRESSING_TIME_04_HANDCARD_PUT    = PROGRESSING_TIME_04_SELECT_CARD_PLACE + 2;
	
	private const int PROGRESSING_TIME_05_START           = 0;
	private const int PROGRESSING_TIME_05_SELECT_CARD_PLACE = PROGRESSING_TIME_05_START + 3;
	private const int PROGRESSING_TIME_05_HANDCARD_PUT    = PROGRESSING_TIME_05_SELECT_CARD_PLACE + 2;
	
	private const int PROGRESSING_TIME_06_START           = 0;
	private const int PROGRESSING_TIME_06_SELECT_CARD_PLACE = PROGRESSING_TIME_06_START + 3;
	private const int PROGRESSING_TIME_06_HANDCARD_PUT    = PROGRESSING_TIME_06_SELECT_CARD_PLACE + 2;
	
	private const int PROGRESSING_TIME_07_START           = 0;
	private const int PROGRESSING_TIME_07_SELECT_CARD_PLACE = PROGRESSING_TIME_07_START + 3;
	private const int PROGRESSING_TIME_07_HANDCARD_PUT    = PROGRESSING_TIME_07_SELECT_CARD_PLACE + 2;
	
	private const int PROGRESSING_TIME_08_START           = 0;
	private const int PROGRESSING_TIME_08_SELECT_CARD     = PROGRESSING_TIME_08_START + 3;
	private const int PROGRESSING_TIME_08_SELECT_CARD_PLACE  = PROGRESSING_TIME_08_START + 3;
	private const int PROGRESSING_TIME_08_HANDCARD_PUT    = PROGRESSING_TIME_08_SELECT_CARD_PLACE + 2;

	private const int PROGRESSING_TIME_09_START           = 0;
	private const int PROGRESSING_TIME_09_SELECT_CARD     = PROGRESSING_TIME_09_START + 3;
	private const int PROGRESSING_TIME_09_SELECT_CARD_PLACE  = PROGRESSING_TIME_09_START + 3;
	private const int PROGRESSING_TIME_09_HANDCARD_PUT    = PROGRESSING_TIME_09_SELECT_CARD_PLACE + 2;
	
	private const int PROGRESSING_TIME_10_START           = 0;
	private const int PROGRESSING_TIME_10_SELECT_CARD     = PROGRESSING_TIME_10_START + 3;
	private const int PROGRESSING_TIME_10_SELECT_CARD_PLACE = PROGRESSING_TIME_10_START + 3;
	private const int PROGRESSING_TIME_10_HANDCARD_PUT    = PROGRESSING_TIME_10_SELECT_CARD_PLACE + 2;
	
	private const int PROGRESSING_TIME_11_WAIT = 100;
	
	
	
	
	/// <summary>
	/// Receives the data MoveSelectCard forwards; null until SetTutorailBattleManager is called.
	/// </summary>
	private TutorialBattleManager tutorialBattleManager;
	
	//予想される座標x
	private float SuspectedPositionX;
	//予想される座標y
	private float SuspectedPositionY;
	
	//1はセルクトしているところ
	//3は終了するところ
	private int State;
	
	
	
	/// <summary>
	/// Looked up by the object name "_PositionData" in Init and again in the Start steps of 04 to
	/// 10; converts step coordinates into the hand's local position.
	/// </summary>
	private FieldAndBattle.PositionData m_PositionData;
	
	
	/// <summary>
	/// Shown by BattleExample_01_Start and hidden by the final wait step; must be set before the
	/// first Main call because Main moves it every frame.
	/// </summary>
	GameObject TutorialHandObject;
	
	public BattleExampleManager()
	{
		// Init runs here, so the scene must already contain the "_PositionData" object when this
		// class is constructed.
		Init();
	}
	
	//毎ループ呼ばれる
	private void ProgressingExampleProgress(int Time)
	{
		// Trace for Time 3: successive calls give EffectTime 1, 2, 3, and the third call moves
		// Progress on; with Time 0 the first call already advances.
		EffectTime++;
		//指定時間以上経過しているのなら次のプログレスに進む
		if (EffectTime >= Time)
		{
			// The counter is counted before this test, so the next step starts at
			// EffectTime 0.
			EffectTime = 0;
			Progress ++;
		}
	}

	/// <summary>
	/// Returns to the first step with the hand target at (0, 0) and State 0, rebuilds the step
	/// table and refetches the position data; calling it again restarts the sequence.
	/// </summary>
	public void Init()
	{
		SuspectedPositionX = 0f;
		SuspectedPositionY = 0f;
		//0は待っているだけ
		//1はセルクトしているところ
		//2移動したところで
		//3は終了するところ
		
		State = 0;
		Progress = 0;
		EffectTime = 0;
		
		//初期操作
		SettingExampleFunctions ();
		//ポジションデータのゲットオブジェクト
		m_PositionData = GameObject.Find("_PositionData").GetComponent<FieldAndBattle.PositionData>();
	}



	/// <summary>
	/// Order here is play order and Progress indexes it directly, so adding or removing an entry
	/// shifts every later step; steps inside a sequence move relative to the position the previous
	/// step left.
	/// </summary>
	public void SettingExampleFunctions()
	{
		exampleMethod = new ExampleFunctionDelegate[]
		{
			//最初のカード選択
			BattleExample_01_Start,
			BattleExample_01_SelectCard,
			BattleExample_01_HandCardPut,
			
			//最初のカード選択 (カードを置きます)
			BattleExample_02_Start,
			BattleExample_02_SelectCardPlace,
			BattleExample_02_HandCardPut,
			
			//最初のカード選択 (カードを置きます
			BattleExample_03_Start,
			BattleExample_03_SelectCardPlace,
			BattleExample_03_HandCardPut,
			
			//カード残り数操作
			BattleExample_04_Start,
			BattleExample_04_SelectCard,
			BattleExample_04_SelectCardPlace,
			BattleExample_04_HandCardPut,
			
			//カードを下に置く操作
			BattleExample_05_Start,
			BattleExample_05_SelectCardPlace,
			BattleExample_05_HandCardPut,
			
			//カードを下(上と同じ下)に置く操作
			BattleExample_06_Start,
			BattleExample_06_SelectCardPlace,
			BattleExample_06_HandCardPut,
			
			//カードを下の下(上と同じ下の下)に置く操作
			BattleExample_07_Start,
			BattleExample_07_SelectCardPlace,
			BattleExample_07_HandCardPut,
			
			//カード残り数選択(DETAIL)
			BattleExample_08_Start,
			BattleExample_08_SelectCard,
			BattleExample_08_SelectCardPlace,
			BattleExample_08_HandCardPut, 
			
			//カードを一番上に置く操作
			BattleExample_09_Start,
			BattleExample_09_SelectCardPlace,
			BattleExample_09_HandCardPut, 
			
			//カードを上(DETAIL)に置く操作
			BattleExample_10_Start,
			BattleExample_10_SelectCard,
			BattleExample_10_SelectCardPlace,
			BattleExample_10_HandCardPut, 
			
			//待機
			BattleExample_11_Wait,
		};
	}
	
	
	public void Main(){
		
		// The step may advance Progress for the next call. The table has 34 entries and only the
		// last one, the wait step, never advances, so Progress stops at index 33.
		exampleMethod[Progress]();
		
		// Copies are converted because ConversionPosition takes ref arguments; converting the
		// fields in place would feed converted values into the next step's relative moves and
		// convert them again next frame.
		float x = SuspectedPositionX;
		float y = SuspectedPositionY;
		
		m_PositionData.ConversionPosition (ref x, ref y);
		
		TutorialHandObject.transform.localPosition = new Vector3(x, y, 0f);
	}
	
	
	/// 一番上の予測
	/// 
	void BattleExample_01_Start(){
		TutorialHandObject.SetActive (true);
		SuspectedPositionX = 330;
		SuspectedPositionY = 528.5f;
		State = 1;

		ProgressingExampleProgress (PROGRESSING_TIME_01_START);
	}
	void BattleExample_01_SelectCard(){
		
		// Applied on each of three calls: 330 - 3 × 31.333333 ≈ 236.
		SuspectedPositionX -= 31.333333f;
		State = 2;
		ProgressingExampleProgress (PROGRESSING_TIME_01_SELECT_CARD);
	}
	void BattleExample_01_HandCardPut(){
		// The previous step leaves State 2, so the first of this step's five calls sets 3 and it
		// stays 3 for the rest, which GetState and MoveSelectCard report meanwhile.
		if (State == 2)
		{
			State = 3;
		}
		else if (State == 2)
		{
			State = 0;
		}
		ProgressingExampleProgress (PROGRESSING_TIME_01_HANDCARD_PUT);
	}
	
	
	/// 上から２番目の予測
	/// 
	void BattleExample_02_Start(){
		SuspectedPositionX = 424;
		SuspectedPositionY = 528.5f;
		State = 1;
		
		ProgressingExampleProgress (PROGRESSING_TIME_02_START);
	}
	void BattleExample_02_SelectCardPlace(){
		
		float x = 94;
		float y = 90;
		
		// Over three calls (424, 528.5) moves by (-94, -90) to about (330, 438.5).
		SuspectedPositionX -= x / 3;
		SuspectedPositionY -= y / 3;
		State = 2;
		ProgressingExampleProgress (PROGRESSING_TIME_02_SELECT_CARD_PLACE);
	}
	void BattleExample_02_HandCardPut(){
		if (State == 2)
		{
			State = 3;
		}
		else if (State == 2)
		{
			State = 0;
		}
		ProgressingExampleProgress (PROGRESSING_TIME_02_HANDCARD_PUT);
	}
	
	
	/// 一番下の予測
	/// 
	void BattleExample_03_Start(){
		SuspectedPositionX = 330;
		SuspectedPositionY = 528.5f;
		State = 1;
		
		ProgressingExampleProgress (PROGRESSING_TIME_03_START);
	}
	void BattleExample_03_SelectCardPlace(){
		
		float y = 90;
		
		// Three calls lower Y by 90 in total, 528.5 to 438.5, while X stays 330.
		SuspectedPositionY -= y / 3;
		State = 2;
		ProgressingExampleProgress (PROGRESSING_TIME_03_SELECT_CARD_PLACE);
	}
	void BattleExample_03_HandCardPut(){
		if (State == 2)
		{
			State = 3;
		}
		else if (State == 2)
		{
			State = 0;
		}
		ProgressingExampleProgress (PROGRESSING_TIME_03_HANDCARD_PUT);
	}


	/// 二つ目を選択する時の予測
	/// 
	void BattleExample_04_Start(){
		// The position component is fetched again here and in each later Start step, each of which
		// lasts one call since its time is 0.
		m_PositionData = GameObject.Find("_PositionData").GetComponent<FieldAndBattle.PositionData>();
		SuspectedPositionX = 142;
		SuspectedPositionY = 528.5f;
		State = 1;
		
		ProgressingExampleProgress (PROGRESSING_TIME_04_START);
	}
	void BattleExample_04_SelectCard(){
		
		// Three calls give 142 + 94 ≈ 236, after which SelectCardPlace lowers Y to 438.5.
		SuspectedPositionX += 31.333333f;
		State = 2;
		ProgressingExampleProgress (PROGRESSING_TIME_04_SELECT_CARD);
	}
	void BattleExample_04_SelectCardPlace(){
		
		float y = 90;
		
		SuspectedPositionY -= y / 3;
		State = 2;
		ProgressingExampleProgress (PROGRESSING_TIME_04_SELECT_CARD_PLACE);
	}
	void BattleExample_04_HandCardPut(){
		if (State == 2)
		{
			State = 3;
		}
		else if (State == 2)
		{
			State = 0;
		}
		ProgressingExampleProgress (PROGRESSING_TIME_04_HANDCARD_PUT);
	}
	
	
	/// カード残り数選択時の予測(X-(足し算))
	/// 
	void BattleExample_05_Start(){
		m_PositionData = GameObject.Find("_PositionData").GetComponent<FieldAndBattle.PositionData>();
		SuspectedPositionX = 48;
		SuspectedPositionY = 528.5f;
		State = 1;
		
		ProgressingExampleProgress (PROGRESSING_TIME_05_START);
	}
	void BattleExample_05_SelectCardPlace(){
		
		float y = 90;
		
		SuspectedPositionY -= y / 3;
		State = 2;
		ProgressingExampleProgress (PROGRESSING_TIME_05_SELECT_CARD_PLACE);
	}
	void BattleExample_05_HandCardPut(){
		if (State == 2)
		{
			State = 3;
		}
		else if (State == 2)
		{
			State = 0;
		}
		ProgressingExampleProgress (PROGRESSING_TIME_05_HANDCARD_PUT);
	}
	
	
	/// カード残り数選択時の予測(X-(足し算))
	/// 
	void BattleExample_06_Start(){
		m_PositionData = GameObject.Find("_PositionData").GetComponent<FieldAndBattle.PositionData>();
		SuspectedPositionX = 48;
		SuspectedPositionY = 528.5f;
		State = 1;
		
		ProgressingExampleProgress (PROGRESSING_TIME_06_START);
	}
	void BattleExample_06_SelectCardPlace(){
		
		float y = 90;
		
		SuspectedPositionY -= y / 3;
		State = 2;
		ProgressingExampleProgress (PROGRESSING_TIME_06_SELECT_CARD_PLACE);
	}
	void BattleExample_06_HandCardPut(){
		
		if (State == 2)
		{
			State = 3;
		}
		else if (State == 2)
		{
			State = 0;
		}
		
		ProgressingExampleProgress (PROGRESSING_TIME_06_HANDCARD_PUT);
	}
	
	/// カード残り数選択時の予測(X-(×))
	/// 
	void BattleExample_07_Start(){
		m_PositionData = GameObject.Find("_PositionData").GetComponent<FieldAndBattle.PositionData>();
		SuspectedPositionX = 236;
		SuspectedPositionY = 528.5f;
		State = 1;
		
		ProgressingExampleProgress (PROGRESSING_TIME_07_START);
	}
	void BattleExample_07_SelectCardPlace(){
		
		float y = 90;
		
		SuspectedPositionY -= y / 3;
		State = 2;
		ProgressingExampleProgress (PROGRESSING_TIME_07_SELECT_CARD_PLACE);
	}
	void BattleExample_07_HandCardPut(){
		
		if (State == 2)
		{
			State = 3;
		}
		else if (State == 2)
		{
			State = 0;
		}
		
		ProgressingExampleProgress (PROGRESSING_TIME_07_HANDCARD_PUT);
	}
	
	
	/// カード残り数選択時の予測(一番下を選択)
	/// 
	void BattleExample_08_Start(){
		m_PositionData = GameObject.Find("_PositionData").GetComponent<FieldAndBattle.PositionData>();
		SuspectedPositionX = 48;
		SuspectedPositionY = 528.5f;
		State = 1;
		
		ProgressingExampleProgress (PROGRESSING_TIME_08_START);
	}
	void BattleExample_08_SelectCard(){
		
		// Twice the usual step: three calls give 48 + 188 ≈ 236.
		SuspectedPositionX += 62.666667f;
		State = 2;
		ProgressingExampleProgress (PROGRESSING_TIME_08_SELECT_CARD);
	}
	void BattleExample_08_SelectCardPlace(){
		
		float y = 90;
		
		SuspectedPositionY -= y / 3;
		State = 2;
		ProgressingExampleProgress (PROGRESSING_TIME_08_SELECT_CARD_PLACE);
	}
	void BattleExample_08_HandCardPut(){
		
		if (State == 2)
		{
			State = 3;
		}
		else if (State == 2)
		{
			State = 0;
		}
		
		ProgressingExampleProgress (PROGRESSING_TIME_08_HANDCARD_PUT);
	}
	
	/// カード残り数選択時の予測(一番下を選択)
	/// 
	void BattleExample_09_Start(){
		m_PositionData = GameObject.Find("_PositionData").GetComponent<FieldAndBattle.PositionData>();
		SuspectedPositionX = 330;
		SuspectedPositionY = 528.5f;
		State = 1;
		
		ProgressingExampleProgress (PROGRESSING_TIME_09_START);
	}
	void BattleExample_09_SelectCard(){
		
		SuspectedPositionX += 31.333333f;
		State = 2;
		ProgressingExampleProgress (PROGRESSING_TIME_09_SELECT_CARD);
	}
	void BattleExample_09_SelectCardPlace(){
		
		float y = 90;
		
		SuspectedPositionY -= y / 3;
		State = 2;
		ProgressingExampleProgress (PROGRESSING_TIME_09_SELECT_CARD_PLACE);
	}
	void BattleExample_09_HandCardPut(){
		
		if (State == 2)
		{
			State = 3;
		}
		else if (State == 2)
		{
			State = 0;
		}
		
		ProgressingExampleProgress (PROGRESSING_TIME_09_HANDCARD_PUT);
	}
	
	/// カード残り数選択時の予測(一番上を選択
	/// 
	void BattleExample_10_Start(){
		m_PositionData = GameObject.Find("_PositionData").GetComponent<FieldAndBattle.PositionData>();
		SuspectedPositionX = 424;
		SuspectedPositionY = 528.5f;
		State = 1;
		
		ProgressingExampleProgress (PROGRESSING_TIME_10_START);
	}
	void BattleExample_10_SelectCard(){
		
		// Three calls give 424 - 188 ≈ 236; the next step then moves to about (142, 438.5).
		SuspectedPositionX -= 62.666667f;
		State = 2;
		ProgressingExampleProgress (PROGRESSING_TIME_10_SELECT_CARD);
	}
	void BattleExample_10_SelectCardPlace(){
		float x = 94;
		float y = 90;
		
		SuspectedPositionX -= x / 3;
		SuspectedPositionY -= y / 3;
		State = 2;
		ProgressingExampleProgress (PROGRESSING_TIME_10_SELECT_CARD_PLACE);
	}
	void BattleExample_10_HandCardPut(){
		
		if (State == 2)
		{
			State = 3;
		}
		else if (State == 2)
		{
			State = 0;
		}
		
		ProgressingExampleProgress (PROGRESSING_TIME_10_HANDCARD_PUT);
	}
	
	
	/// <summary>
	/// Never calls ProgressingExampleProgress, so Main keeps running this step every frame; the
	/// hand stays hidden and State stays 0 until Init restarts the sequence.
	/// </summary>
	void BattleExample_11_Wait(){
		TutorialHandObject.SetActive (false);
		if (State != 0)
		{
			State = 0;
		}
	}
	
	
	
	
	
	public void SetTutorialHandObject(GameObject newObject)
	{
		TutorialHandObject = newObject;
	}
	
	public void SetTutorailBattleManager(TutorialBattleManager newData)
	{
		tutorialBattleManager = newData;
	}
	
	/// <summary>
	/// Sends the raw step coordinates, not the converted ones Main uses, plus the current State;
	/// tutorialBattleManager must be set first.
	/// </summary>
	public void MoveSelectCard()
	{
		tutorialBattleManager.MoveSelectCard (SuspectedPositionX, SuspectedPositionY, State);
	}
	
	/// <summary>
	/// Lets callers follow the steps: 1 after a Start, 2 while moving, 3 during a HandCardPut, 0 at
	/// the wait.
	/// </summary>
	public int GetState()
	{
		return State;
	}
	
	
	
	
	/// <summary>
	/// exampleMethod stays null until SettingExampleFunctions runs, which Init does.
	/// </summary>
	private delegate void ExampleFunctionDelegate();
	private ExampleFunctionDelegate[] exampleMethod;
}
