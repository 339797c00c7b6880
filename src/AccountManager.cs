/*
 * Runs in-app purchases for a shop: it fetches the shop list from the server, queries the store
 * for those product IDs, buys one, and posts the store receipt to the server before reporting
 * through the ok, ng or miss callbacks. A single persistent instance owns a P_Store whose events
 * it binds in OnEnable and unbinds in OnDisable. Initialize(true) runs IEInit, InitWebConnect,
 * Init and QueryInventory in turn, and Buy is rejected until Init has run and billing support is
 * reported. During a purchase, isCheckReceipt moves from START to OK_END or NG_END while
 * IESuccessAccounting waits on it, and isAccounting blocks a second Buy until an outcome clears
 * it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using LitJson;
using protectWeb;
using UnityEngine;

using Prime31;

public class AccountManager : MonoBehaviour
{
    /// <summary>
    /// Describes one shop product: its server id, store product ID, price digits, display price,
    /// currency symbol and quantity, built either from a server shop-list entry or from a store
    /// SKU.
    /// </summary>
    public class ItemInfo
    {
        /// <summary>
        /// Server-side shop id, which IECheckReceipt sends as shop_id.
        /// </summary>
        public int id;
        public string productID;
        /// <summary>
        /// Price with currency signs, spaces and commas removed; the inventory sort parses it with
        /// int.Parse, so by then it must be whole digits.
        /// </summary>
        public string price;
        /// <summary>
        /// Price as shown to the player, e.g. "NT$" + "150" gives "NT$150".
        /// </summary>
        public string RealPrice;
        public string currencySymbol;
        /// <summary>
        /// Quantity granted, taken from the entry's num or from the digits at the end of the
        /// product ID.
        /// </summary>
        public int num;

        public GoogleSkuInfo product;

        /// <summary>
        /// Expects the keys id, productID, price, currencySymbol and num; a missing key throws
        /// KeyNotFoundException and a non-numeric id throws FormatException.
        /// </summary>
        public ItemInfo(Dictionary<string, string> _productList)
        {
            id = int.Parse(_productList["id"]);
            productID = _productList["productID"];
            price = GetPrice(_productList["price"]);
            // Runs after GetPrice, so the symbol passed in replaces the one GetPrice picked.
            currencySymbol = _productList["currencySymbol"];

            // An empty num falls back to the number carried by the product ID, e.g. "shop.gem100"
            // gives 100.
            if (String.IsNullOrEmpty(_productList["num"]))
                num = GetNum(productID);
            else
                num = GetNum(_productList["num"]);
            RealPrice = currencySymbol + price;
        }
        /// <summary>
        /// Store SKU variant: RealPrice keeps the store's formatted price text, and the symbol is
        /// fixed to NT$ after GetPrice has set its own.
        /// </summary>
        public ItemInfo(GoogleSkuInfo _product)
        {
            product = _product;
            productID = product.productId;
            price = GetPrice(product.price);
            RealPrice = product.price;
            currencySymbol = "NT$";
            num = GetNum(productID);
        }

        /// <summary>
        /// Takes the text after the last dot, strips every non-digit and parses the rest, e.g.
        /// "shop.item.gem500" gives "gem500", then "500", then 500; a final segment with no digits
        /// makes int.Parse throw.
        /// </summary>
        public int GetNum(string productID)
        {
            String[] result = productID.Split('.');
            string strResult = result[result.Length - 1];
            strResult = Regex.Replace(strResult, @"[^\d]", "");
            int t_num = int.Parse(strResult);

            return t_num;
        }
        /// <summary>
        /// Also sets currencySymbol as a side effect: a yen sign found after the first character
        /// selects it, and anything else selects NT$. It then removes yen, full-width dollar,
        /// dollar, space and comma characters, so "$ 1,490" returns "1490".
        /// </summary>
        public string GetPrice(string _price)
        {
            if (_price.IndexOf("￥") > 0)
            {
                currencySymbol = "￥";
            } else {
                currencySymbol = "NT$";
            }
            string str = _price.Replace(@"^[0-9]+$", "");
            str = str.Replace("￥", "");
            str = str.Replace("＄", "");
            str = str.Replace("$", "");
			str = str.Replace(" ", "");
			str = str.Replace(",", "");
            Debug.Log("replace : " + str);
            return str;
        }
    }

    public string public_key = string.Empty;

    /// <summary>
    /// Store wrapper whose events drive the purchase flow; Awake or Initialize creates it on
    /// demand.
    /// </summary>
    public P_Store cStore;
    
    /// <summary>
    /// Product IDs that can be bought. The server shop list fills it, and a successful inventory
    /// query replaces it with the store's SKU IDs sorted by trailing number; Buy(int) indexes into
    /// this list.
    /// </summary>
    public List<string> itemIdList;

    /// <summary>
    /// Product details from the server shop list, sorted by price after the inventory query, so its
    /// order does not follow itemIdList and lookups go by productID.
    /// </summary>
    public List<ItemInfo> info;

    /// <summary>
    /// Progress of server receipt verification; IEWaitCheckReceipt keeps waiting until it reaches
    /// OK_END or NG_END.
    /// </summary>
    private enum CheckReceipt
    {
        NONE = 0,
        START,      //参照開始
        STAY,       //対照中
        NG_END,     //対照失敗
        OK_END,     //対照成功
    }
    private CheckReceipt isCheckReceipt;

    /// <summary>
    /// Backing field of the singleton: Awake sets it to the first instance, and OnDestroy clears it
    /// only when the destroyed object is that instance.
    /// </summary>
    private static AccountManager Instance = null;
    public static AccountManager instance
    {
        get { return Instance; }
        private set { Instance = value; }
    }

    /// <summary>
    /// True from the moment Buy accepts a request until the failure handlers or IESuccessAccounting
    /// clear it; while it is set, further Buy calls are ignored.
    /// </summary>
    private bool isAccounting;
    /// <summary>
    /// Purchases are allowed only once Init has sent the inventory query and the store has reported
    /// billing support.
    /// </summary>
    public bool isInitSetting
    {
        get { return isInit && isBillingSupported;}
    }
    public bool isBillingSupported;
    /// <summary>
    /// Set once the store answers the inventory query, whether the query succeeded or failed.
    /// </summary>
    public bool isIncentory;
    public bool isInit;

    public int accountingItemsValue
    {
        get { return itemIdList.Count; }
    }

    #region EventDelegate
    /// <summary>
    /// Web connection shared by the shop-list and receipt requests; each request clears it and
    /// installs its own callback before connecting.
    /// </summary>
    PWWebConnect connect;
    /// <summary>
    /// Index into itemIdList of the item being bought, kept so IECheckReceipt can find its server
    /// shop id.
    /// </summary>
    int buy_id;
    /// <summary>
    /// Callbacks for verified success, failed verification and failed purchase; SetOKEvent,
    /// SetNGEvent and SetMISSEvent replace them.
    /// </summary>
    EventDelegate ok_event = new EventDelegate();
    EventDelegate ng_event = new EventDelegate();
    EventDelegate miss_event = new EventDelegate();

    #endregion

    #region Unity Function

    //----------------------------------------
    //! Awake. MonoBehaviourPatch Class
    /*!
        MonoBehaviour::Awake
    */
    //---------------------------------------- 
    void Awake()
    {
        // The first instance survives scene loads, and any later copy destroys its own GameObject.
        if (AccountManager.instance == null)
        {
            AccountManager.instance = this;
            DontDestroyOnLoad(this.gameObject);
            // Passing false skips IEInit here, so the shop list is fetched only when Initialize is
            // called again with true.
            Initialize(false);
        }else{
            Destroy(this.gameObject);
            return;
        }
        if (cStore == null)
            cStore = new P_Store();

    }

    //----------------------------------------
    //! Start. MonoBehaviourPatch Class
    /*!
        MonoBehaviour::Start
    */
    //---------------------------------------- 
    void Start()
    {
    }

    #endregion

    /// <summary>
    /// Resets all purchase state and restarts the store wrapper; with init true it also starts
    /// fetching the shop list.
    /// </summary>
    public void Initialize(bool init = true)
    {
        if (cStore == null)
            cStore = new P_Store();

        if (itemIdList == null)
            itemIdList = new List<string>();
        else
            itemIdList.Clear();


        if (info == null)
            info = new List<ItemInfo>();
        else
            info.Clear();

        if (connect == null)
            connect = gameObject.GetSafeObjectComponent<PWWebConnect>();
        else
            connect.Clear();

        // Either flag being set shows an earlier store session, which is unbound before Init is
        // called again.
        if (isIncentory || isBillingSupported)
            cStore.UnBind();

        public_key = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
        cStore.g_publicKey = public_key;
        cStore.Init();

        isCheckReceipt = CheckReceipt.NONE;

        isBillingSupported = false;

        isIncentory = false;

        isAccounting = false;

        isInit = false;

        cStore.autoBuy = false;

        if (init)
        {
            StartCoroutine("IEInit");
        }

    }

    /// <summary>
    /// Called by InitWebConnect once the shop list is read. It marks setup as done and asks the
    /// store for every listed product ID; an empty list is only logged, and the query still goes
    /// out with no IDs.
    /// </summary>
    public void Init()
    {
        if (itemIdList.Count == 0)
        {
            Debug.LogError("AccountManager1.Init() NOT SET itemIdList ");
        }
        
        Rensaren.Debugger.PushLog("AccountManager1::Init()");
        string[] itemId = itemIdList.ToArray();
        Prime31.Utils.logObject(itemId);

        // Set before the query, so isInitSetting turns true as soon as billing support is also
        // reported.
        isInit = true;

        cStore.QueryInventory(itemId);
    }

    //----------------------------------------
    //! OnEnable. MonoBehaviour CLASS .
    /*!
        有効時処理
    */
    //---------------------------------------- 
    void OnEnable() 
    {
        // The store's own hook runs before this object's handlers are attached, and in OnDisable
        // after they are removed.
        if (cStore != null)
            cStore.OnEnable();

        // add all the event handlers
        AndroidOnEnable();
        iOSOnEnable();
    }

    //----------------------------------------
    //! OnDisable. MonoBehaviour CLASS .
    /*!
        無効時処理
    */
    //---------------------------------------- 
    void OnDisable() 
    {
        AndroidOnDisable();
        iOSOnDisable();

        if (cStore != null)
            cStore.OnDisable();
    }

    /// <summary>
    /// Clears the singleton only if it points at this object, so destroying a duplicate leaves the
    /// live instance in place.
    /// </summary>
    void OnDestroy()
    {
        if (cStore != null)
            cStore.UnBind();

        if (AccountManager.instance != null && AccountManager.instance == this)
            AccountManager.instance = null;
    }

    /// <summary>
    /// Ignores the request when setup is incomplete, a purchase is already running, or the ID is
    /// not in itemIdList. Otherwise it sets isAccounting and starts the store purchase one frame
    /// later.
    /// </summary>
    public void Buy(string itemID)
    {
        if (!isInitSetting)
            return ;

        if (this.isAccounting)
            return ;

        IEnumerable<string> query = itemIdList.Where(p => p == itemID);
        string bItem = query.FirstOrDefault();

        if (string.IsNullOrEmpty(bItem))
            return;

        isAccounting = true;
        // Started and stopped by name, so a pending IEStartBuy is cancelled before a new one
        // starts.
        StopCoroutine("IEStartBuy");
        StartCoroutine("IEStartBuy", itemID);
    }

    /// <summary>
    /// Buys by position in itemIdList, which after the inventory query is ordered by the trailing
    /// number of the product ID. Rejected calls clear MenuShopBuyCrystalManager.isWaitBuy.
    /// </summary>
    public void Buy(int id)
    {
        if (!isInitSetting)
        {
            MenuShopBuyCrystalManager.isWaitBuy = false;
            return ;
        }

        if (id >= itemIdList.Count)
        {
            MenuShopBuyCrystalManager.isWaitBuy = false;
            return ;
        }

        // Kept for IECheckReceipt, which maps this index back to a server shop id.
        buy_id = id;
        Buy(itemIdList[id]);
    }

    public void ReLoad()
    {
        cStore.Reload(itemIdList.ToArray());
    }

    public List<string> GetPriceAndCurrency()
    {
        List<string> price = new List<string>();

        return price;
    }

    /// <summary>
    /// Orders product IDs by the number after the last dot rather than alphabetically: "x.gem60"
    /// sorts before "x.gem500" because 60 − 500 is negative. An ID whose last segment has no digits
    /// makes int.Parse throw.
    /// </summary>
    private void itemIdListSort()
    {
        itemIdList.Sort((string a, string b) =>
        {
            //指定のフォーマットで取得
            var tempA = a;
            var tempB = b;

            String[] resultA = tempA.Split('.');
            string strResultA = resultA[resultA.Length - 1];

            strResultA = Regex.Replace(strResultA, @"[^\d]", "");

            int tempNumA = int.Parse(strResultA);

            String[] resultB = tempB.Split('.');
            string strResultB = resultB[resultB.Length - 1];

            strResultB = Regex.Replace(strResultB, @"[^\d]", "");

            int tempNumB = int.Parse(strResultB);

            return tempNumA - tempNumB;
        });
    }

    /// <summary>
    /// Each setter replaces the previous target, so only the most recent MonoBehaviour and method
    /// name receive that outcome.
    /// </summary>
    public void SetOKEvent(MonoBehaviour t, string method)        { ok_event = new EventDelegate(t, method); }
    public void SetNGEvent(MonoBehaviour t, string method)        { ng_event = new EventDelegate(t, method); }
    public void SetMISSEvent(MonoBehaviour t, string method)      { miss_event = new EventDelegate(t, method); }

    #region IEnumerator

    /// <summary>
    /// Clears both lists and waits a frame, then posts user_id, app_type 0 and the token, when one
    /// is present, to the shop-list URL; InitWebConnect handles the reply.
    /// </summary>
    public IEnumerator IEInit()
    {
        itemIdList.Clear();
        info.Clear();
        yield return null;

        string url = "";

        connect.Clear();
        connect.ClearCallback();

        url = Constants.URLs.shop_list_url;
        connect.Init(url, false, true);
        connect.AddCallBack(new PWEventDelegate(this, "InitWebConnect"));

        connect.AddForm("user_id", UserData.UserID.ToString(), true);

        connect.AddForm("app_type", "0", false);

        if (!string.IsNullOrEmpty(SaveUser.Token))
        {
            connect.AddForm("token", SaveUser.Token, true);
        }

        connect.Connect();

        yield break;
    }

    /// <summary>
    /// Reads the shop-list reply. A non-zero error_code or a transport error shows an error popup
    /// and stops, which leaves isInit false so Buy stays rejected; otherwise the active entries
    /// replace itemIdList and info, and Init queries the store.
    /// </summary>
    void InitWebConnect(bool result, object notice)
    {
        int errorCode = 0;
        string errorText = string.Empty;

        if (result)
        {
            // Disposes the WWW response once its text has been read.
            using (WWW readMessage = notice as WWW)
            {
                if (string.IsNullOrEmpty(readMessage.error))
                {
                    Debug.Log(readMessage.text);

                    Dictionary<string, object> dic = LitJsonMapper.ToDictionary(readMessage.text);
                    errorCode = int.Parse(dic.GetSafeValue("error_code").ToString());
                    errorText = dic.GetSafeValue("error_text").ToString();

                    if (errorCode != 0)
                    {
                        ErrorCodeCheck.instance.DrawPopUp(errorCode, ref connect);
                        return;


                    }

                    //info サーバーの
                    itemIdList.Clear();
                    info.Clear();

                    Debug.Log("shop_list : " + errorCode);

                    var jsonarray = dic["shop_list"];
                    if (jsonarray != typeof(string))
                    {
                        var jsonArray = jsonarray as List<Dictionary<string, object>>;

                        string timeFormat = "yyyy-MM-dd HH:mm:ss";
                        for (int i = 0; i < jsonArray.Count; i++)
                        {
                            Dictionary<string, object> temp_data = jsonArray[i];
                            // Times are parsed as "yyyy-MM-dd HH:mm:ss" and compared with the
                            // device's local clock; text in any other format makes ParseExact
                            // throw.
                            DateTime startTime = DateTime.ParseExact(temp_data["start_datetime"].ToString(), timeFormat, null);
                            DateTime endTime = DateTime.ParseExact(temp_data["end_datetime"].ToString(), timeFormat, null);
                            DateTime nowTime = DateTime.Now;

                            // Both bounds are exclusive: an entry starting at 12:00:00 is listed
                            // only once the clock is past 12:00:00, and it is dropped from its end
                            // time on.
                            if (nowTime.CompareTo(startTime) > 0 && nowTime.CompareTo(endTime) < 0)
                            {
                                // Only entries whose sale_flg is "0" are offered, and a product ID
                                // repeated in the list keeps just its first entry.
                                if (temp_data["sale_flg"].ToString() == "0")
                                {
                                    string productid = temp_data["product_id"].ToString();
                                    if (!itemIdList.Contains(productid))
                                    {
                                        Debug.Log("productid : " + productid);
                                        itemIdList.Add(productid);

                                        Dictionary<string, string> dicInfo = new Dictionary<string, string>();
                                        dicInfo.Add("id", temp_data["id"].ToString());
                                        dicInfo.Add("productID", productid);
                                        dicInfo.Add("price", temp_data["price"].ToString());
                                        dicInfo.Add("num", temp_data["num"].ToString());
                                        // Server prices are always labelled NT$ here.
                                        dicInfo.Add("currencySymbol", "NT$");

                                        ItemInfo tempInfo = new ItemInfo(dicInfo);

                                        info.Add(tempInfo);
                                    }
                                }
                            }

                        }
                    }

                    // Runs even when no entry qualified, in which case it sends an empty inventory
                    // query.
                    Init();

                }
                else
                {
                    ErrorCodeCheck.instance.DrawPopUp(-1, ref connect);
                }
            }
        }
        else
        {
            ErrorCodeCheck.instance.DrawPopUp(-1, ref connect);
        }
    }

    /// <summary>
    /// Waits one frame before handing the product ID to the store.
    /// </summary>
    IEnumerator IEStartBuy(string itemID)
    {
        yield return null;

        Debug.Log("itemID : " + itemID);
        cStore.Purchase(itemID);
    }

    /// <summary>
    /// Receipt kept so that a failed verification request can be resent with the same data.
    /// </summary>
    object reciptObj;

    /// <summary>
    /// Posts the receipt to the purchase endpoint; update_data is JSON holding the shop id of the
    /// item at buy_id, app_type 0, and the receipt dictionary as a nested JSON string.
    /// ConnectinRecipt handles the reply.
    /// </summary>
    IEnumerator IECheckReceipt(object obj)
    {
        reciptObj = obj;
        yield return null;

        string url = Constants.URLs.API.shop_buy_url;

        connect.Clear();
        connect.Init(url, false, true);
        connect.AddCallBack(new PWEventDelegate(this, "ConnectinRecipt"));
        connect.AddForm("user_id", UserData.UserID.ToString(), true);

        if (!string.IsNullOrEmpty(SaveUser.Token))
        {
            connect.AddForm("token", SaveUser.Token, true);
        }

        Hashtable table = new Hashtable();
        // Matches by productID rather than by index, because info and itemIdList are sorted by
        // different keys.
        IEnumerable<ItemInfo> temp = info.Where(p => p.productID == itemIdList[buy_id]);
        var tempInfo = temp.FirstOrDefault();
        // With no matching entry nothing is sent, and isCheckReceipt is left unchanged.
        if (tempInfo == null)
            yield break;

        table.Add("shop_id", tempInfo.id);
        table.Add("app_type", 0);

        Dictionary<string, string> data = obj as Dictionary<string, string>;

        table.Add("receipt", JsonMapper.ToJson(data));

        Debug.Log("user_id : " + UserData.UserID.ToString() + "\n" + "shop_id : " + tempInfo.id + "\n" + "update_data : " + JsonMapper.ToJson(table) + "\n");

        connect.AddForm("update_data", JsonMapper.ToJson(table), true);
        connect.Connect();



        yield break;
    }

    /// <summary>
    /// Handles the verification reply. A transport failure resends the stored receipt, and a
    /// non-zero error_code sets NG_END. On success the first user_status entry is applied to
    /// UserData and OK_END is set, which IEWaitCheckReceipt is polling for.
    /// </summary>
    void ConnectinRecipt(bool result, object notice)
    {
        if (result)
        {
            using (WWW readMessage = notice as WWW)
            {
                Debug.Log(readMessage.text);

                int errorCode = -1;
                int status = -1;
                string errorText = string.Empty;

                if (string.IsNullOrEmpty(readMessage.error))
                {
                    Dictionary<string, object> dic = LitJsonMapper.ToDictionary(readMessage.text);
                    errorCode = int.Parse(dic.GetSafeValue("error_code").ToString());
                    errorText = dic.GetSafeValue("error_text").ToString();

                    if (errorCode != 0)
                    {
                        Debug.Log("error_text : " + errorText);
                        isCheckReceipt = CheckReceipt.NG_END;

                        return;
                    }
                    status = int.Parse(dic.GetSafeValue("status").ToString());

                    var jsonarray = dic.GetSafeValue("user_status");
                    if (jsonarray != typeof(string))
                    {
                        var jsonArray = jsonarray as List<Dictionary<string, object>>;
                        UserData.SetUserDataWithDictonary(jsonArray[0]);
                    }

                    Debug.Log("error_code : " + 0);
                    isCheckReceipt = CheckReceipt.OK_END;
                }
                else
                {
                    StartCoroutine(IECheckReceipt(reciptObj));
                }
            }
        }
        else
        {
            StartCoroutine(IECheckReceipt(reciptObj));
        }
    }

    /// <summary>
    /// Polls once per fixed update until isCheckReceipt reaches OK_END or NG_END; NONE, START and
    /// STAY keep it waiting.
    /// </summary>
    IEnumerator IEWaitCheckReceipt()
    {
        yield return null;

        while (true)
        {
            switch (isCheckReceipt)
            {
                case CheckReceipt.NONE:
                    break;
                case CheckReceipt.START:
                    break;
                case CheckReceipt.STAY:
                    break;
                case CheckReceipt.OK_END:
                    Rensaren.Debugger.PushLog("CheckReceipt.OK_END");
                    yield break;
                case CheckReceipt.NG_END:
                    Rensaren.Debugger.PushLog("CheckReceipt.NG_END");
                    yield break;
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Runs after the store reports success. It waits for receipt verification, fires the ok or ng
    /// callback, then resets isAccounting and isCheckReceipt so the next Buy is accepted.
    /// </summary>
    IEnumerator IESuccessAccounting(object obj)
    {
        // Started by name so the StopCoroutine call below can refer to it by the same string.
        yield return StartCoroutine("IEWaitCheckReceipt");

        if (isCheckReceipt == CheckReceipt.OK_END)
            ok_event.Execute();
        if (isCheckReceipt == CheckReceipt.NG_END)
            ng_event.Execute();

        isAccounting = false;
        isCheckReceipt = CheckReceipt.NONE;
        StopCoroutine("IEWaitCheckReceipt");
    }

    #endregion

    #region Android and iOS

    #region Android

    /// <summary>
    /// Attaches every store event handler; AndroidOnDisable removes the same set, so handlers are
    /// not attached twice across enable cycles.
    /// </summary>
    private void AndroidOnEnable()
    {
        cStore.e_s_billingSupportedEvent += cStore_e_s_billingSupportedEvent;
        cStore.e_s_billingNotSupportedEvent += cStore_e_s_billingNotSupportedEvent;
        cStore.e_s_queryInventoryFailedEvent += cStore_e_s_queryInventoryFailedEvent;
        cStore.e_s_queryInventorySucceededEvent += cStore_e_s_queryInventorySucceededEvent;
        cStore.e_s_consumePurchaseFailedEvent += cStore_e_s_consumePurchaseFailedEvent;
        cStore.e_s_consumePurchaseSucceededEvent += cStore_e_s_consumePurchaseSucceededEvent;
        cStore.e_s_purchaseCompleteAwaitingVerificationEvent += cStore_e_s_purchaseCompleteAwaitingVerificationEvent;
        cStore.e_s_purchaseFailedEvent += cStore_e_s_purchaseFailedEvent;
        cStore.e_s_purchaseSucceededEvent += cStore_e_s_purchaseSucceededEvent;
    }

    /// <summary>
    /// Both success events start IESuccessAccounting, which waits for the server check begun by the
    /// awaiting-verification event.
    /// </summary>
    void cStore_e_s_purchaseSucceededEvent(GooglePurchase obj)
    {
        Rensaren.Debugger.PushLog("cStore_e_s_purchaseSucceededEvent");
        StartCoroutine(IESuccessAccounting(obj));
    }
    /// <summary>
    /// A store failure skips verification: the miss callback fires and isAccounting is cleared at
    /// once.
    /// </summary>
    void cStore_e_s_purchaseFailedEvent(string obj)
    {
        Rensaren.Debugger.PushLog("cStore_e_s_purchaseFailedEvent");
        miss_event.Execute();
        Prime31.Utils.logObject(obj);
        isAccounting = false;
    }
    void cStore_e_s_consumePurchaseSucceededEvent(GooglePurchase obj)
    {
        Rensaren.Debugger.PushLog("cStore_e_s_consumePurchaseSucceededEvent");
        StartCoroutine(IESuccessAccounting(obj));
    }
    /// <summary>
    /// Clears isAccounting without firing any callback.
    /// </summary>
    void cStore_e_s_consumePurchaseFailedEvent(string obj)
    {
        Rensaren.Debugger.PushLog("cStore_e_s_consumePurchaseFailedEvent");
        Prime31.Utils.logObject(obj);
        isAccounting = false;
    }
    /// <summary>
    /// The original JSON and the signature go to the server, and START keeps the wait in
    /// IESuccessAccounting polling until the reply arrives.
    /// </summary>
    void cStore_e_s_purchaseCompleteAwaitingVerificationEvent(string arg1, string arg2)
    {
        isCheckReceipt = CheckReceipt.START;

        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("originalJson", arg1);
        data.Add("signature", arg2);
        StartCoroutine("IECheckReceipt", data);

    }
    /// <summary>
    /// Replaces itemIdList with the SKU IDs the store returned, ordered by trailing number, and
    /// orders info by price; an empty SKU list keeps the server's list. Owned purchases in arg1 are
    /// only logged.
    /// </summary>
    void cStore_e_s_queryInventorySucceededEvent(List<GooglePurchase> arg1, List<GoogleSkuInfo> arg2)
    {
        Debug.Log("cStore_e_s_queryInventorySucceededEvent");

        Rensaren.Debugger.PushLog("arg1 : " + arg1.Count);
        Rensaren.Debugger.PushLog("arg2 : " + arg2.Count);

        foreach (var t in arg1)
        {
            Rensaren.Debugger.PushLog(t.productId);
        }

        if (arg2.Count != 0)
        {
            itemIdList.Clear();

            foreach (var t in arg2)
            {
                Rensaren.Debugger.PushLog(t.productId);
                itemIdList.Add(t.productId);
            }

            itemIdListSort();

            // Sorts in ascending order by whole-number price, e.g. "150" comes before "300" since
            // 150 − 300 < 0; a price with any other characters left makes int.Parse throw.
            info.Sort((x, y) =>
            {
                var a = x.price;
                var b = y.price;

                Debug.Log("price1 : " + a);
                Debug.Log("price2 : " + b);

                int result1 = int.Parse(a);
                int result2 = int.Parse(b);
                return result1 - result2;
            });
        }

        // Set on success or failure alike, so Initialize knows the store session needs unbinding.
        isIncentory = true;
    }
    
    void cStore_e_s_queryInventoryFailedEvent(string obj)
    {
        Debug.Log("cStore_e_s_queryInventoryFailedEvent");
        isIncentory = true;
    }
    /// <summary>
    /// Together with isInit, this makes isInitSetting true.
    /// </summary>
    void cStore_e_s_billingSupportedEvent()
    {
        Debug.Log("cStore_e_s_billingSupportedEvent");
        isBillingSupported = true;
    }
    void cStore_e_s_billingNotSupportedEvent(string obj)
    {
        Debug.Log("cStore_e_s_billingNotSupportedEvent");
        isBillingSupported = false;
    }

    private void AndroidOnDisable()
    {
        if (cStore != null)
        {
            cStore.e_s_billingSupportedEvent -= cStore_e_s_billingSupportedEvent;
            cStore.e_s_billingNotSupportedEvent -= cStore_e_s_billingNotSupportedEvent;
            cStore.e_s_queryInventoryFailedEvent -= cStore_e_s_queryInventoryFailedEvent;
            cStore.e_s_queryInventorySucceededEvent -= cStore_e_s_queryInventorySucceededEvent;
            cStore.e_s_consumePurchaseFailedEvent -= cStore_e_s_consumePurchaseFailedEvent;
            cStore.e_s_consumePurchaseSucceededEvent -= cStore_e_s_consumePurchaseSucceededEvent;
            cStore.e_s_purchaseCompleteAwaitingVerificationEvent -= cStore_e_s_purchaseCompleteAwaitingVerificationEvent;
            cStore.e_s_purchaseFailedEvent -= cStore_e_s_purchaseFailedEvent;
            cStore.e_s_purchaseSucceededEvent -= cStore_e_s_purchaseSucceededEvent;
        }
    }

    #endregion

    #region iOS

    private void iOSOnEnable()
    {

    }
    
    private void iOSOnDisable()
    {
        if (cStore != null)
        {
        }
    }

    #endregion

    #endregion
}
