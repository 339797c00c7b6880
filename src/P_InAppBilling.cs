using System.Collections.Generic;
using UnityEngine;
using Prime31;

#if UNITY_ANDROID

public class P_Store
{

    public bool realBuy;

    public delegate void s_queryInventorySucceededEvent(List<GooglePurchase> arg1, List<GoogleSkuInfo> arg2);
    public event s_queryInventorySucceededEvent e_s_queryInventorySucceededEvent;

    public delegate void s_queryInventoryFailedEvent(string obj);
    public event s_queryInventoryFailedEvent e_s_queryInventoryFailedEvent;

    public delegate void s_purchaseSucceededEvent(GooglePurchase obj);
    public event s_purchaseSucceededEvent e_s_purchaseSucceededEvent;

    public delegate void s_purchaseFailedEvent(string obj);
    public event s_purchaseFailedEvent e_s_purchaseFailedEvent;

    public delegate void s_purchaseCompleteAwaitingVerificationEvent(string arg1, string arg2);
    public event s_purchaseCompleteAwaitingVerificationEvent e_s_purchaseCompleteAwaitingVerificationEvent;

    public delegate void s_consumePurchaseSucceededEvent(GooglePurchase obj);
    public event s_consumePurchaseSucceededEvent e_s_consumePurchaseSucceededEvent;

    public delegate void s_consumePurchaseFailedEvent(string obj);
    public event s_consumePurchaseFailedEvent e_s_consumePurchaseFailedEvent;

    public delegate void s_billingSupportedEvent();
    public event s_billingSupportedEvent e_s_billingSupportedEvent;

    public delegate void s_billingNotSupportedEvent(string obj);
    public event s_billingNotSupportedEvent e_s_billingNotSupportedEvent;

    public bool canMakePayments;
    public bool autoBuy;

	public string g_publicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

    public void Init()
    {
        GoogleIAB.setAutoVerifySignatures(autoBuy);

        GoogleIAB.init(g_publicKey);
    }

    public void Init(string[] skus)
    {
        Init();
        QueryInventory(skus);
    }

    public void QueryInventory(string[] skus)
    {
        GoogleIAB.queryInventory(skus);
    }

    public void UnBind()
    {
        GoogleIAB.unbindService();
    }

    public void Product(string productKey, string developerPayload = "")
    {
        if (developerPayload == string.Empty)
            GoogleIAB.purchaseProduct(productKey);
        else
            GoogleIAB.purchaseProduct(productKey, developerPayload);
    }

    public void Purchase(string productKey)
    {
        zenvemex_purchase = productKey;
        GoogleIAB.consumeProduct(productKey);
        Product(productKey);
    }

    public void Products(string[] productKey)
    {
        for (int i = 0; i < productKey.Length; i++)
        {
            Product(productKey[i]);
        }

    }

    public void Purchases(string[] productKey)
    {
        for (int i = 0; i < productKey.Length; i++)
        {
            Product(productKey[i]);
            zenvemex_purchases.Add(productKey[i]);
        }

    }

    public void Reload(string[] productKey)
    {
		Debug.Log("P_Store::Reload");
        for (int i = 0; i < productKey.Length; i++)
            GoogleIAB.consumeProduct(productKey[i]);
    }



    private string zenvemex_purchase = string.Empty;
    private List<string> zenvemex_purchases = new List<string>();
    private List<GoogleSkuInfo> _g_list = new List<GoogleSkuInfo>();
    public List<GoogleSkuInfo> g_list { get { return _g_list; } }

    void GoogleIABManager_queryInventorySucceededEvent(List<GooglePurchase> arg1, List<GoogleSkuInfo> arg2)
    {
        Debug.Log("queryInventory Succeeded");
        _g_list = arg2;
        if (e_s_queryInventorySucceededEvent != null)
            e_s_queryInventorySucceededEvent(arg1, arg2);
    }

    void GoogleIABManager_queryInventoryFailedEvent(string obj)
    {
        Debug.Log("queryInventory Failed");
        Prime31.Utils.logObject(obj);

        if (e_s_queryInventoryFailedEvent != null)
            e_s_queryInventoryFailedEvent(obj);
    }

    void GoogleIABManager_purchaseSucceededEvent(GooglePurchase obj)
    {
        Debug.Log("purchase Succeeded");
        if (zenvemex_purchase != string.Empty)
        {
            GoogleIAB.consumeProduct(zenvemex_purchase);
            zenvemex_purchase = string.Empty;
        }
        if (zenvemex_purchases.Count != 0)
        {
            string[] g = new string[zenvemex_purchases.Count];
            for (int i = 0; i < g.Length; i++)
            {
                g[i] = zenvemex_purchases[i];
            }
            GoogleIAB.consumeProducts(g);
            zenvemex_purchases.Clear();
        }
        if (e_s_purchaseSucceededEvent != null)
            e_s_purchaseSucceededEvent(obj);
    }

    void GoogleIABManager_purchaseFailedEvent(string obj)
    {
        Debug.Log("purchase Failed");
        if (e_s_purchaseFailedEvent != null)
            e_s_purchaseFailedEvent(obj);
    }

    void GoogleIABManager_purchaseCompleteAwaitingVerificationEvent(string arg1, string arg2)
    {
        Debug.Log("purchase Complete Awaiting Verification");
        if (e_s_purchaseCompleteAwaitingVerificationEvent != null)
            e_s_purchaseCompleteAwaitingVerificationEvent(arg1, arg2);
    }

    void GoogleIABManager_consumePurchaseSucceededEvent(GooglePurchase obj)
    {
        Debug.Log("consume Purchase Succeeded");
        if (e_s_consumePurchaseSucceededEvent != null)
            e_s_consumePurchaseSucceededEvent(obj);
    }

    void GoogleIABManager_consumePurchaseFailedEvent(string obj)
    {
        Debug.Log("consume Purchase Failed");
        if (e_s_consumePurchaseFailedEvent != null)
            e_s_consumePurchaseFailedEvent(obj);
    }

    void GoogleIABManager_billingSupportedEvent()
    {
        Debug.Log("Billing Support Event");
        if (e_s_billingSupportedEvent != null)
            e_s_billingSupportedEvent();
    }

    void GoogleIABManager_billingNotSupportedEvent(string obj)
    {
        Debug.Log("Billing Not Supported");
        if (e_s_billingNotSupportedEvent != null)
            e_s_billingNotSupportedEvent(obj);
    }


    public void OnEnable()
    {
        // Listen to all events
        GoogleIABManager.billingNotSupportedEvent += GoogleIABManager_billingNotSupportedEvent;
        GoogleIABManager.billingSupportedEvent += GoogleIABManager_billingSupportedEvent;
        GoogleIABManager.consumePurchaseFailedEvent += GoogleIABManager_consumePurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += GoogleIABManager_consumePurchaseSucceededEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += GoogleIABManager_purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseFailedEvent += GoogleIABManager_purchaseFailedEvent;
        GoogleIABManager.purchaseSucceededEvent += GoogleIABManager_purchaseSucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += GoogleIABManager_queryInventoryFailedEvent;
        GoogleIABManager.queryInventorySucceededEvent += GoogleIABManager_queryInventorySucceededEvent;
    }

    public void OnDisable()
    {
        // Remove all event handlers
        GoogleIABManager.billingNotSupportedEvent -= GoogleIABManager_billingNotSupportedEvent;
        GoogleIABManager.billingSupportedEvent -= GoogleIABManager_billingSupportedEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= GoogleIABManager_consumePurchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= GoogleIABManager_consumePurchaseSucceededEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= GoogleIABManager_purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseFailedEvent -= GoogleIABManager_purchaseFailedEvent;
        GoogleIABManager.purchaseSucceededEvent -= GoogleIABManager_purchaseSucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= GoogleIABManager_queryInventoryFailedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= GoogleIABManager_queryInventorySucceededEvent;
    }

}
#endif


public class tes : Prime31.MonoBehaviourGUI
{
    void Start()
    {

    }

    void OnGUI()
    {
        beginColumn();
        if (GUILayout.Button("ReStart"))
        {
            AccountManager.instance.cStore.UnBind();

            StartCoroutine(AccountManager.instance.IEInit());
        }

        if (GUILayout.Button("ReLoad"))
        {
            AccountManager.instance.ReLoad();
        }
        endColumn(true);
	
        if (AccountManager.instance.isInitSetting)
        {
            foreach (string id in AccountManager.instance.itemIdList)
            {
                if (GUILayout.Button(id))
                {
                    AccountManager.instance.Buy(id);
                }
            }
        }
        endColumn();
    }
}
