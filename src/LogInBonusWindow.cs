/*
 * Shows the daily login-bonus calendar and its reward popups. Start sends a request with the user
 * id, app version and saved token. LoginBonusApiCallback parses the JSON reply into per-day reward
 * structs, builds one icon per original day and stamps the days already claimed. CoroutineUpdate
 * then fades the panel in, animates today's stamp and opens the first result popup, moving
 * LoginBonus_fsm from NONE to EVERYDAY_RESULT or TOTAL_RESULT. TapPopUpOK goes from the daily
 * popup to the total-days popup, or starts CoroutineDestroy, which fades the panel out and
 * destroys the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LogInBonusWindow: MonoBehaviour
{
    private UILabel labeleverydayResult;
	public LoginBonusResultPop popup_result;

    /// <summary>
    /// Streak count from user_bonus_count, counted from 1: day N of the streak is the icon named
    /// N-1.
    /// </summary>
    private int loginBonusNum;
    private int totalLoginNum;

    /// <summary>
    /// Length of the original reward run; it is also the number of calendar icons built.
    /// </summary>
    private int originBonusDays;
    /// <summary>
    /// Length of the loop run, whose rewards are shown once the streak reaches originBonusDays.
    /// </summary>
    private int loopBonusDays;
    /// <summary>
    /// Added in Awake so it exists before Start configures it; ClosePopUp reuses it to resend the
    /// same request.
    /// </summary>
    private protectWeb.PWWebConnect loginbonus_api;
    private Transform objList;
    private GameObject objResult;

    /// <summary>
    /// Called with an empty string after the fade-out, but only when set.
    /// </summary>
    private Action<string> cbFunc;

    /// <summary>
    /// Set by the callback when the reply carries daily or total-days data; if both stay false the
    /// window destroys itself.
    /// </summary>
    private bool isLoginBonusEveryDays = false;
    private bool isLoginBonusTotalDays = false;

	private string error_code = String.Empty;
	private string error_text = String.Empty;

    public GameObject spItemBg;

    /// <summary>
    /// Raw order, type and value lines from the reply. The callback allocates them again on each
    /// successful reply, before Setlogin_bonus_every_days fills them.
    /// </summary>
    List<LOGIN_BONUS> loginBonusSplitList;
    List<LOGIN_BONUS> looploginBonusSplitList;

    /// <summary>
    /// Today's daily reward, passed to the popup in mode 0.
    /// </summary>
    LOGIN_BONUS_EVERYDAY everydayBonus;
    /// <summary>
    /// Indexed by order - 1. Each element merges every reward line that has that order.
    /// </summary>
    LOGIN_BONUS_EVERYDAY[] originEverydayBonuses;
    LOGIN_BONUS_EVERYDAY[] loopEverydayBonuses;
    List<LOGIN_BONUS_EVERYDAY> loginBonusList;
    /// <summary>
    /// Loop rewards, repeated until they fill up to originBonusDays calendar slots.
    /// </summary>
    List<LOGIN_BONUS_EVERYDAY> loopLoginBonusList;
    /// <summary>
    /// Reward for the total login count, passed to the popup in mode 1.
    /// </summary>
    LOGIN_BONUS_TOTALDAY totaldayBonus;

    PopUPWindow popup;


    /// <summary>
    /// Which result popup is open; TapPopUpOK reads it to decide the next step.
    /// </summary>
    [SerializeField]
    public FSM LoginBonus_fsm = FSM.NONE;
    public enum FSM
    {
        EVERYDAY_RESULT,
        TOTAL_RESULT,
        NONE
    }
	/// <summary>
	/// Blocks TapPopUpOK until CoroutineUpdate has shown the first popup.
	/// </summary>
	private bool inputWait = true;
	/// <summary>
	/// True from Start until the daily calendar is built; while it is true, ClosePopUp resends the
	/// request.
	/// </summary>
	private bool inAPIConnect = false;

    void Awake(){
        loginbonus_api = gameObject.AddComponent<protectWeb.PWWebConnect>();
	}

    // Use this for initialization
    void Start()
    {
        objList = transform.FindChild("AnchorCenter/BonusItemList/ItemList");
        objResult = transform.FindChild("AnchorCenter/Result").gameObject;

		inAPIConnect = true;
        // The reply arrives later in LoginBonusApiCallback, which is registered by method name.
        // Form fields are added after Init and before Check and Connect.
        loginbonus_api.Init(Constants.URLs.API.login_bonus_url, false, false);
        loginbonus_api.AddCallBack(new protectWeb.PWEventDelegate(this, "LoginBonusApiCallback"));
        loginbonus_api.AddForm("user_id", UserData.UserID.ToString(), true);
        loginbonus_api.AddForm("app_type", 0.ToString());
        loginbonus_api.AddForm("app_version", VersionCheckManager.now_version.ToString());
        // The token is sent only when one is saved.
        if (!String.IsNullOrEmpty(SaveUser.Token)){
            loginbonus_api.AddForm("token", SaveUser.Token, true);
        }
        loginbonus_api.Check();
        loginbonus_api.Connect();
    }

    /// <summary>
    /// Fills originEverydayBonuses and loopLoginBonusList from the every-days document. Both split
    /// lists must already be allocated, and LoginBonusApiCallback does that just before calling
    /// here.
    /// </summary>
    private void Setlogin_bonus_every_days(Dictionary<string, object> every_days_Doc){
        if (every_days_Doc == null){
            Debug.LogError("LogInBonusWindow::Setlogin_bonus_every_days::not set every_days_Doc!!!!");
            return;
        }
        // Counts come from ToString and int.Parse, so a non-numeric value throws FormatException.
        // A count of zero or less leaves the matching array null.
        originBonusDays = int.Parse(every_days_Doc["original_days"].ToString());
        if (originBonusDays > 0){
            originEverydayBonuses = new LOGIN_BONUS_EVERYDAY[originBonusDays];
        }else{
            originEverydayBonuses = null;
        }
        loopBonusDays= int.Parse(every_days_Doc["loop_days"].ToString());
        if (loopBonusDays > 0){
            loopEverydayBonuses = new LOGIN_BONUS_EVERYDAY[loopBonusDays];
        }else{
            loopEverydayBonuses = null;
        }
        List<Dictionary<string, object>> originBonusList = every_days_Doc["original_bonuses_list"] as List<Dictionary<string, object>>;
        for (int i = 0; i < originBonusList.Count; i++)
        {
            Dictionary<string, object> originBonusesDoc = originBonusList[i];
            // Each entry is one reward line: order is the day counted from 1, type picks the
            // reward kind and id_or_num is the amount or monster id.
            loginBonusSplitList.Add(new LOGIN_BONUS(int.Parse(originBonusesDoc["order"].ToString()), int.Parse(originBonusesDoc["type"].ToString()), int.Parse(originBonusesDoc["id_or_num"].ToString())));
        }
        // Type codes are 1 money, 2 free crystals, 3 friend points, 4 monster id and 5 ticket; any
        // other type only sets order. The array holds structs, so assigning through an element
        // changes it in place. Lines that share an order therefore combine into one day: order 3
        // type 1 val 500 plus order 3 type 4 val 12 give index 2 money 500 and monster 12. An
        // order outside 1..originBonusDays throws IndexOutOfRangeException.
        for (int i = 0; i < loginBonusSplitList.Count; i++)
        {
            switch (loginBonusSplitList[i].type)
            {
                case 2:
                    originEverydayBonuses[loginBonusSplitList[i].order - 1].crystal_free = loginBonusSplitList[i].val;
                    break;
                case 3:
                    originEverydayBonuses[loginBonusSplitList[i].order - 1].friend_point = loginBonusSplitList[i].val;
                    break;
                case 1:
                    originEverydayBonuses[loginBonusSplitList[i].order - 1].money = loginBonusSplitList[i].val;
                    break;
                case 5:
                    originEverydayBonuses[loginBonusSplitList[i].order - 1].ticket = loginBonusSplitList[i].val;
                    break;
                case 4:
                    originEverydayBonuses[loginBonusSplitList[i].order - 1].monster_id = loginBonusSplitList[i].val;
                    break;
                default:
                    break;
            }
            originEverydayBonuses[loginBonusSplitList[i].order - 1].order = loginBonusSplitList[i].order;
        }
        List<Dictionary<string, object>> loopBonusesList = every_days_Doc["loop_bonuses_list"] as List<Dictionary<string, object>>;
        for (int i = 0; i < loopBonusesList.Count; i++)
        {
            Dictionary<string, object> loopBonusesesDoc = loopBonusesList[i];
            looploginBonusSplitList.Add(new LOGIN_BONUS(int.Parse(loopBonusesesDoc["order"].ToString()), int.Parse(loopBonusesesDoc["type"].ToString()), int.Parse(loopBonusesesDoc["id_or_num"].ToString())));
        }
        // Same type mapping for the loop run, written into loopEverydayBonuses.
        for (int i = 0; i < looploginBonusSplitList.Count; i++)
        {
            switch (looploginBonusSplitList[i].type)
            {
                case 2:
                    loopEverydayBonuses[looploginBonusSplitList[i].order - 1].crystal_free = looploginBonusSplitList[i].val;
                    break;
                case 3:
                    loopEverydayBonuses[looploginBonusSplitList[i].order - 1].friend_point = looploginBonusSplitList[i].val;
                    break;
                case 1:
                    loopEverydayBonuses[looploginBonusSplitList[i].order - 1].money= looploginBonusSplitList[i].val;
                    break;
                case 5:
                    loopEverydayBonuses[looploginBonusSplitList[i].order - 1].ticket= looploginBonusSplitList[i].val;
                    break;
                case 4:
                    loopEverydayBonuses[looploginBonusSplitList[i].order - 1].monster_id = looploginBonusSplitList[i].val;
                    break;
                default:
                    break;
            }
            loopEverydayBonuses[looploginBonusSplitList[i].order - 1].order = looploginBonusSplitList[i].order;
        }
        // Cycles through the loop rewards until the list holds originBonusDays entries. With 7
        // original days and 3 loop days it holds loop[0], 1, 2, 0, 1, 2, 0. The outer loop only
        // supplies enough passes; the count check ends the filling.
        if (loopEverydayBonuses != null){
            Debug.Log("loopList is as shortry as originbonusdays");
            for (int k =0; k < originBonusDays; k++){
                for (int o=0; o<loopEverydayBonuses.Length; o++){
                    if (loopLoginBonusList.Count >= originBonusDays){
                        break;
                    }
                    loopLoginBonusList.Add(loopEverydayBonuses[o]);
                }
            }
        }
    }

    /// <summary>
    /// Receives the login-bonus reply. If flg is false, the result is null or the WWW reports an
    /// error, it shows the generic -1 error popup and returns with inAPIConnect still true. On
    /// success it reads the counts and rewards, builds the calendar, then starts CoroutineUpdate or
    /// destroys the window.
    /// </summary>
    public void LoginBonusApiCallback(bool flg, object objReturn)
    {
        if (flg && objReturn != null)
        {
            // Fresh lists for each reply, so parsing a later reply after a reconnect does not
            // append to old entries.
            loginBonusSplitList = new List<LOGIN_BONUS>();
            looploginBonusSplitList = new List<LOGIN_BONUS>();
            loginBonusList = new List<LOGIN_BONUS_EVERYDAY>();
            loopLoginBonusList = new List<LOGIN_BONUS_EVERYDAY>();
            using (var www = objReturn as WWW){
                if (String.IsNullOrEmpty(www.error))
                {
                    Debug.Log("LoginBonusApiCallback : " + www.text);
                    var root = LitJsonMapper.ToDictionary(www.text);
                    if (root == null)
                    {
                        Debug.LogError("not root object");
                    }
                    // A non-zero error_code is passed to ErrorCodeCheck, which also gets the
                    // connection by ref. The method then returns without building anything.
                    error_code = root["error_code"].ToString();
                    error_text = root["error_text"].ToString();
                    if (error_code != "0")
                    {
                        if (popup == null)
                        {
                            Debug.Log("ERROR:::::LoginBonusApiCallback");
                            ErrorCodeCheck.instance.DrawPopUp(int.Parse(error_code), ref loginbonus_api);
                        }
                        return;
                    }
					// Without user_bonus_count the window is destroyed and nothing is shown.
					if (!root.ContainsKey("user_bonus_count")){
						Destroy(this.gameObject);
						return;
					}
                    loginBonusNum = int.Parse(root["user_bonus_count"].ToString());
                    totalLoginNum = int.Parse(root["user_bonus_count_total"].ToString());
                    List<Dictionary<string, object>> everyDays_List = root["login_bonus_every_days"] as List<Dictionary<string, object>>;
                    // isLoginBonusEveryDays is set here even when the first element turns out to
                    // be a string and is skipped.
                    if (!String.IsNullOrEmpty(root["login_bonus_every_days"].ToString())){
                        isLoginBonusEveryDays = true;
                        if (everyDays_List[0].GetType() != typeof(string))
                        {//nullなら空文字になるのだが型が違うのでここで吸収
                            Setlogin_bonus_every_days(everyDays_List[0]);//さっきと二重でとるのはメンドイから一個目だけとることにする。
                        }
                        // Today's reward is a one-element list, or a string when there is none. In
                        // the string case every field of everydayBonus stays zero, so zeros reach
                        // the popup.
                        object everyBonus_list_objct = root["get_login_bonus_every_days"];
                        if (everyBonus_list_objct.GetType() != typeof(string))
                        {
                            List<Dictionary<string, object>> everyBonus_list = everyBonus_list_objct as List<Dictionary<string, object>>;
                            Dictionary<string, object> everyBonus_dict = null;
                            everyBonus_dict = everyBonus_list[0];
                            everydayBonus = new LOGIN_BONUS_EVERYDAY();
                            everydayBonus.order = int.Parse(everyBonus_dict["order"].ToString());
                            everydayBonus.friend_point = int.Parse(everyBonus_dict["friend_points"].ToString());
                            everydayBonus.crystal_free = int.Parse(everyBonus_dict["crystals_free"].ToString());
                            everydayBonus.money = int.Parse(everyBonus_dict["money"].ToString());
                            everydayBonus.ticket = int.Parse(everyBonus_dict["ticket"].ToString());
                            everydayBonus.monster_id = int.Parse(everyBonus_dict["monster_id"].ToString());
                        }else{
                            everydayBonus = new LOGIN_BONUS_EVERYDAY();
                        }
                    }

                    // A list's ToString is its type name, so any list value passes this check;
                    // only an empty string skips the total-days block.
                    if (!String.IsNullOrEmpty(root["get_login_bonus_total_days"].ToString())){
                        isLoginBonusTotalDays = true;
                        Debug.Log("get_login_bonus_total_days");

                        object totalBonus_list_objct = root["get_login_bonus_total_days"];
                        if (totalBonus_list_objct.GetType() != typeof(string))
                        {
                            List<Dictionary<string, object>> totalBonus_list = totalBonus_list_objct as List<Dictionary<string, object>>;
                            Dictionary<string, object> totalBonus_dict = null;
                            totalBonus_dict = totalBonus_list[0];
                            totaldayBonus = new LOGIN_BONUS_TOTALDAY();
                            totaldayBonus.total_days = int.Parse(totalBonus_dict["total_days"].ToString());
                            totaldayBonus.friend_points = int.Parse(totalBonus_dict["friend_points"].ToString());
                            totaldayBonus.crystal_free = int.Parse(totalBonus_dict["crystals_free"].ToString());
                            totaldayBonus.money = int.Parse(totalBonus_dict["money"].ToString());
                            totaldayBonus.ticket = int.Parse(totalBonus_dict["ticket"].ToString());
                            totaldayBonus.monster_id = int.Parse(totalBonus_dict["monster_id"].ToString());
                            Debug.Log(totaldayBonus.total_days + " : " + totaldayBonus.money + " : " + totaldayBonus.crystal_free + " : " + totaldayBonus.friend_points);
                        }else{
                            totaldayBonus = new LOGIN_BONUS_TOTALDAY();
                        }
                    }
                }else{
                    ErrorCodeCheck.instance.DrawPopUp(-1, ref loginbonus_api);
                    return;
                }
            }
        }else{
			ErrorCodeCheck.instance.DrawPopUp(-1, ref loginbonus_api);
			return;
		}
        // Builds one LoginItemIcon per original day. Each icon is named by its index so that
        // CoroutineUpdate can find today's icon with FindChild.
        if (isLoginBonusEveryDays)
        {
            var objItem = Resources.Load("Prefab/Menu/LoginItemIcon") as GameObject;
            for (int i = 0; i < originBonusDays; i++)
            {
                var obj = Instantiate(objItem) as GameObject;
                obj.name = i.ToString();
                // The position and scale are reset after parenting; the UIGrid Reposition after
                // the loop lays the icons out.
                obj.transform.parent = objList;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;

                // Working copy of the streak, folded into 1..originBonusDays in the stamp step
                // below.
                int voidlogingBonusNum = loginBonusNum;


                UISprite spItem = obj.transform.FindChild("SpItem").GetComponent<UISprite>();
                UILabel labelVal = obj.transform.FindChild("LabelVal").GetComponent<UILabel>();
                MonsterIconFunc monsterIcon = obj.transform.FindChild("MonsterIcon").GetComponent<MonsterIconFunc>();
                // Once the streak reaches originBonusDays, the calendar shows the loop rewards.
                // loopLoginBonusList then holds up to originBonusDays entries. Without a loop run it
                // is empty, and the original rewards are shown instead.
                if (originBonusDays > loginBonusNum || i >= loopLoginBonusList.Count){
                    // Icon priority is crystals, then monster, then the larger of money and friend
                    // points, with a tie going to friend points: 500 money and 500 friend points
                    // show friend_icon. Tickets are never displayed. A day with no positive reward
                    // keeps the prefab's default icon state.
                    if (originEverydayBonuses[i].crystal_free > 0){
                        spItem.gameObject.SetActive(true);
                        labelVal.gameObject.SetActive(true);
                        spItem.spriteName = "crystal_icon";
                        labelVal.text = originEverydayBonuses[i].crystal_free.ToString();
                        monsterIcon.gameObject.SetActive(false);
                    }
                    else if(originEverydayBonuses[i].monster_id > 0){
                        spItem.gameObject.SetActive(false);
                        labelVal.gameObject.SetActive(false);
                        monsterIcon.gameObject.SetActive(true);
                        monsterIcon.Param = new CharacterParameter(originEverydayBonuses[i].monster_id);
                    }
                    else if (originEverydayBonuses[i].money > 0 && originEverydayBonuses[i].money > originEverydayBonuses[i].friend_point)
                    {
                        spItem.gameObject.SetActive(true);
                        labelVal.gameObject.SetActive(true);
                        monsterIcon.gameObject.SetActive(false);
                        spItem.spriteName = "coin_icon";
                        labelVal.text = originEverydayBonuses[i].money.ToString();
                    }else if (originEverydayBonuses[i].friend_point > 0 && originEverydayBonuses[i].friend_point >= originEverydayBonuses[i].money)
                    {
                        spItem.gameObject.SetActive(true);
                        labelVal.gameObject.SetActive(true);
                        monsterIcon.gameObject.SetActive(false);
                        spItem.spriteName = "friend_icon";
                        labelVal.text = originEverydayBonuses[i].friend_point.ToString();
                    }
                }
                else
                {
                    // Same priority as the original branch, read from the loop list at the same
                    // index.
                    if (loopLoginBonusList[i].crystal_free > 0){
                        spItem.gameObject.SetActive(true);
                        labelVal.gameObject.SetActive(true);
                        monsterIcon.gameObject.SetActive(false);
                        spItem.spriteName = "crystal_icon";
                        labelVal.text = loopLoginBonusList[i].crystal_free.ToString();
                    }
                    else if (loopLoginBonusList[i].monster_id > 0)
                    {
                        spItem.gameObject.SetActive(false);
                        labelVal.gameObject.SetActive(false);
                        monsterIcon.gameObject.SetActive(true);
                        monsterIcon.Param = new CharacterParameter(loopLoginBonusList[i].monster_id);
                    }
                    else if (loopLoginBonusList[i].money > 0 && loopLoginBonusList[i].money > loopLoginBonusList[i].friend_point)
                    {
                        spItem.gameObject.SetActive(true);
                        labelVal.gameObject.SetActive(true);
                        monsterIcon.gameObject.SetActive(false);
                        spItem.spriteName = "coin_icon";
                        labelVal.text = loopLoginBonusList[i].money.ToString();
                    }else if(loopLoginBonusList[i].friend_point > 0 && loopLoginBonusList[i].friend_point >= loopLoginBonusList[i].money)
                    {
                        spItem.gameObject.SetActive(true);
                        labelVal.gameObject.SetActive(true);
                        monsterIcon.gameObject.SetActive(false);
                        spItem.spriteName = "friend_icon";
                        labelVal.text = loopLoginBonusList[i].friend_point.ToString();
                    }
                }
                // Tweens are switched off first. Earlier days get a static stamp, and today's icon
                // is left unstamped so CoroutineUpdate can animate it.
                SetStampTween(obj, false);
                // Inside the original run, with 7 days and a streak of 3, icons 0 and 1 are
                // stamped and icon 2 is today.
                if (loginBonusNum < originBonusDays){
                    if (i < (loginBonusNum - 1)){
                        obj.transform.FindChild("Stamp").FindChild("SpStamp").GetComponent<UISprite>().enabled = true;
                    }
                    else{
                        obj.transform.FindChild("Stamp").FindChild("SpStamp").GetComponent<UISprite>().enabled = false;
                    }
                }
                else{
                    // Folds the streak into 1..originBonusDays: with 7 days, 10 becomes 3 (icons 0
                    // and 1 stamped) and 14 becomes 7 (icons 0 to 5 stamped), because subtraction
                    // happens only while the value is strictly greater. With zero days no icon is
                    // built, so this loop is never reached.
                    while (voidlogingBonusNum > originBonusDays)
                    {
                        voidlogingBonusNum -= originBonusDays;
                    }
                    if (i < voidlogingBonusNum - 1){
                        obj.transform.FindChild("Stamp").FindChild("SpStamp").GetComponent<UISprite>().enabled = true;
                    }
                    else{
                        obj.transform.FindChild("Stamp").FindChild("SpStamp").GetComponent<UISprite>().enabled = false;
                    }
                }
            }
            objList.GetComponent<UIGrid>().Reposition();
            Debug.Log(loginBonusNum);
            // The popup message is set and hidden here; CoroutineUpdate sets it again before
            // showing it.
            CharacterParameter param = null;
            if (everydayBonus.monster_id > 0)
            {
                param = new CharacterParameter(everydayBonus.monster_id);
            }
            else
            {
                param = new CharacterParameter();
            }
            popup_result.SetMessage(0, loginBonusNum, everydayBonus.money, everydayBonus.crystal_free, everydayBonus.friend_point, param);
            popup_result.gameObject.SetActive(false);
			// Cleared only on this daily path; after this, ClosePopUp no longer resends the
			// request.
			inAPIConnect = false;
			// Asks the home menu to refresh its present count. This expects the current sub
			// controller to carry a MenuHomeManager.
			var menu_home_manager = UIController.Instance.currentSubCtrl.gameObject.GetComponent<MenuHomeManager>();
			menu_home_manager.GetPresentNum();
        }
        // With neither bonus kind present there is nothing to show.
        if (!isLoginBonusEveryDays && !isLoginBonusTotalDays)
        {
			Destroy(this.gameObject);
        }else{
            StartCoroutine("CoroutineUpdate");
        }
    }

    /// <summary>
    /// With flg true it forces the stamp sprite on and plays the stamp's tweens over 0.8 seconds.
    /// With flg false it only stops the tweens and leaves the sprite as the caller set it.
    /// </summary>
    private void SetStampTween(GameObject objIcon, bool flg)
    {
        if (flg)
        {
            objIcon.transform.FindChild("Stamp").FindChild("SpStamp").GetComponent<UISprite>().enabled = true;
        }
        GameObject objStamp = objIcon.transform.FindChild("Stamp").gameObject;
        UITweener[] tweens = objStamp.GetComponents<UITweener>();
        foreach (UITweener tween in tweens)
        {
            tween.duration = 0.8f;
            tween.enabled = flg;
        }
    }

    /// <summary>
    /// Runs once after a successful reply. It hides the item background when there is no daily
    /// calendar, then fades the panel in at 0.05 alpha per frame, about 20 frames. After a second
    /// it animates today's stamp and opens the first popup. inputWait is cleared only at the end,
    /// so taps during the animation are ignored.
    /// </summary>
    IEnumerator CoroutineUpdate()
    {
        if (!isLoginBonusEveryDays)
        {
            spItemBg.SetActive(false);
        }
        UIPanel panel = GetComponent<UIPanel>();
        panel.alpha = 0;
        gameObject.transform.localPosition = Vector3.zero;
        while (panel.alpha < 1f)
        {
            panel.alpha += 0.05f;
            yield return 0;
        }
        panel.alpha = 1f;
        yield return new WaitForSeconds(1f);

        if (isLoginBonusEveryDays)
        {
            GameObject obj;
            // Inside the run today's icon is loginBonusNum - 1, so a streak of 3 gives icon 2; a
            // streak equal to originBonusDays gives the last icon.
            if (loginBonusNum <= originBonusDays)
            {
                obj = objList.FindChild((loginBonusNum - 1).ToString()).gameObject;
            }
            else
            {
                // Past the original run, today's icon is found by folding the streak into the
                // calendar, as done when the icons are stamped.
                obj = objList.FindChild(((loginBonusNum - 1) % originBonusDays).ToString()).gameObject;
            }
            SetStampTween(obj, true);
            yield return new WaitForSeconds(1f);
        }

        // The daily popup comes first. The total-days popup opens here only when there is no daily
        // data; otherwise it waits for TapPopUpOK.
        if (!popup_result.gameObject.activeInHierarchy && LoginBonus_fsm == FSM.NONE && isLoginBonusEveryDays)
        {
            popup_result.gameObject.SetActive(true);
            CharacterParameter param = null;
            if (everydayBonus.monster_id > 0)
            {
                param = new CharacterParameter(everydayBonus.monster_id);
            }else{
                param = new CharacterParameter();
            }
            popup_result.SetMessage(0, loginBonusNum, everydayBonus.money, everydayBonus.crystal_free, everydayBonus.friend_point, param);
            popup_result.CallLoginBonusPopUp();
            LoginBonus_fsm = FSM.EVERYDAY_RESULT;
        }
        else if(isLoginBonusTotalDays)
        {
            CharacterParameter param = null;
            if (totaldayBonus.monster_id > 0)
            {
                param = new CharacterParameter(totaldayBonus.monster_id);
            }
            else
            {
                param = new CharacterParameter();
            }
            popup_result.gameObject.SetActive(true);
            // Mode 1 passes total_days in the slot where mode 0 passes the streak count.
            popup_result.SetMessage(1, totaldayBonus.total_days, totaldayBonus.money, totaldayBonus.crystal_free, totaldayBonus.friend_points, param);
            popup_result.CallLoginBonusPopUp();
            LoginBonus_fsm = FSM.TOTAL_RESULT;
        }
		inputWait = false;
    }

    /// <summary>
    /// Fades out at 0.03 alpha per frame, about 34 frames, then unloads unused assets and destroys
    /// the window.
    /// </summary>
    IEnumerator CoroutineDestroy()
    {
        UIPanel panel = GetComponent<UIPanel>();
        while (panel.alpha > 0)
        {
            panel.alpha -= 0.03f;
            yield return 0;
        }
        panel.alpha = 0;
        if (cbFunc != null)
        {
            cbFunc(String.Empty);
        }
		Resources.UnloadUnusedAssets();
		Destroy(this.gameObject);
    }

    /// <summary>
    /// Ignored until CoroutineUpdate finishes. From EVERYDAY_RESULT it closes the popup, then shows
    /// the total-days popup or fades out. From TOTAL_RESULT it closes the popup and fades out. In
    /// NONE it does nothing.
    /// </summary>
    public void TapPopUpOK()
	{
        Debug.Log(LoginBonus_fsm + "====");
		if (!inputWait)
		{
            if (LoginBonus_fsm == FSM.EVERYDAY_RESULT)
            {
                popup_result.ClosePopup();
                if (isLoginBonusTotalDays)
                {
                    CharacterParameter param = null;
                    if (totaldayBonus.monster_id > 0)
                    {
                        param = new CharacterParameter(totaldayBonus.monster_id);
                    }
                    else
                    {
                        param = new CharacterParameter();
                    }
                    popup_result.SetMessage(1, totaldayBonus.total_days, totaldayBonus.money, totaldayBonus.crystal_free, totaldayBonus.friend_points, param);
                    popup_result.CallLoginBonusPopUp();
                    LoginBonus_fsm = FSM.TOTAL_RESULT;
                }else{
                    StartCoroutine("CoroutineDestroy");
                }
            }
            else if (LoginBonus_fsm == FSM.TOTAL_RESULT)
            {
                popup_result.ClosePopup();
                StartCoroutine("CoroutineDestroy");
            }
		}
	}

    /// <summary>
    /// Resends the same prepared request if no successful daily reply has been handled yet;
    /// otherwise it does nothing.
    /// </summary>
    private void ClosePopUp()
    {
        if (inAPIConnect)
        {
            loginbonus_api.Connect();
        }
    }

    /// <summary>
    /// One day of the daily calendar; reward kinds that are not set stay zero.
    /// </summary>
    private struct LOGIN_BONUS_EVERYDAY
    {
        public int order;
        public int friend_point;
        public int crystal_free;
        public int money;
        public int ticket;
        public int monster_id;

        public LOGIN_BONUS_EVERYDAY(int order, int friend_point, int crystal_free, int money, int ticket, int monster_id)
        {
            this.order = order;
            this.friend_point = friend_point;
            this.crystal_free = crystal_free;
            this.money = money;
            this.ticket = ticket;
            this.monster_id = monster_id;
        }
    }

    /// <summary>
    /// Reward for reaching a total login count.
    /// </summary>
    struct LOGIN_BONUS_TOTALDAY
    {
        public int total_days;
        public int friend_points;
        public int crystal_free;
        public int money;
        public int ticket;
        public int monster_id;

        public LOGIN_BONUS_TOTALDAY(int total_days, int friend_points, int crystal_free, int money, int ticket, int monster_id)
        {
            this.total_days = total_days;
            this.friend_points = friend_points;
            this.crystal_free = crystal_free;
            this.money = money;
            this.ticket = ticket;
            this.monster_id = monster_id;
        }
    }


    /// <summary>
    /// One reward line from the reply; Setlogin_bonus_every_days maps its type code to a field.
    /// </summary>
    private struct LOGIN_BONUS//デシリアライズ用
    {
        public int order;
        public int type;
        public int val;
        public LOGIN_BONUS(int order, int type, int val)
        {
            this.order = order;
            this.type = type;
            this.val = val;
        }
    }
}
