/*
 * Forwards in-app billing requests from C# to a Java object through Unity's Android bridge.
 * GetInstance lazily builds one wrapper, whose constructor fetches that Java object from its
 * class's static getInstance; every other method passes its arguments by method name to that
 * object and returns nothing.
 */
using UnityEngine;

public class IABManager {
    public static IABManager _instance;
    public AndroidJavaObject _iabManager;
    public IABManager() {
        // The Java class name and every method name string below are looked up at run time, so
        // each must match the Java side exactly, including its spelling.
        AndroidJavaClass jc = new AndroidJavaClass("jp.mivabex.iabgoogle.IABManager");
        _iabManager = jc.CallStatic<AndroidJavaObject>("getInstance");
    }

    /// <summary>
    /// Creates the wrapper on the first call and returns that same one on later calls.
    /// </summary>
    public static IABManager GetInstance() {
        if (_instance == null) {
            _instance = new IABManager();
        }
        return _instance;
    }

    public void Init(string publicKey) {
        _iabManager.Call("init", publicKey);
    }

    public void FinishedApp() {
        _iabManager.Call("finishedApp");
    }


    public void QueryInventoryAsync() {
        _iabManager.Call("queryInventoryAsync");
    }

    public void QueryInventoryAsyncAndConsume() {
        _iabManager.Call("queryInventoryAsyncAndConsume");
    }

    public void BuyUnmanagedProduct(string productId) {
        _iabManager.Call("buyUnmanagedProduct", productId);
    }

    public void BuyProductAndNotComsume(string productId, string developerPayload) {
        _iabManager.Call("buyProductAndNotComsume", productId, developerPayload);
    }

    /// <summary>
    /// Passes string.Empty as the payload, so the Java method always receives two string arguments.
    /// </summary>
    public void BuyProductAndNotComsume(string productId) {
        string developerPayload = string.Empty;
        _iabManager.Call("buyProductAndNotComsume", productId, developerPayload);
    }

    public void BuyProductAndComsume(string productId, string developerPayload) {
        _iabManager.Call("buyProductAndComsume", productId, developerPayload);
    }

    public void BuyProductAndComsume(string productId) {
        string developerPayload = string.Empty;
        _iabManager.Call("buyProductAndComsume", productId, developerPayload);
    }

    public void ComsumeProduct(string productId) {
        _iabManager.Call("comsumeProduct", productId);
    }

    public void SubscribeProduct(string productId, string developerPayload) {
        _iabManager.Call("subscribeProduct", productId, developerPayload);
    }

    public void SubscribeProduct(string productId) {
        string developerPayload = string.Empty;
        _iabManager.Call("subscribeProduct", productId, developerPayload);
    }

    public void GetProductDetail(string productId) {
        _iabManager.Call("getProductDetail", productId);
    }

    /// <summary>
    /// All ids travel as a single string argument, which this method passes through unparsed.
    /// </summary>
    public void GetAllProductsDetail(string productIds) {
        _iabManager.Call("getAllProductsDetail", productIds);
    }
}
