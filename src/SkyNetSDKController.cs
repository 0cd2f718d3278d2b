/*
 * A MonoBehaviour that keeps a single persistent instance and turns string calls on its public
 * Event_ methods into static C# events with the same payload. Awake keeps the first instance,
 * destroys the GameObject of any later copy, and initializes SkyNet once. SinaStatusUpdated
 * forwards to a GameObject and method registered earlier through SetSinaStatusUpdatedCallback, so
 * that setter must run first.
 */
using UnityEngine;
using System;

public class SkyNetSDKController : MonoBehaviour
{
   /// <summary>
   /// Set only by the first Awake, so SharedInstance returns null until some instance has awoken.
   /// </summary>
   private static SkyNetSDKController instance = null ;
    public const string ERROR_VALUE = "<ERROR>" ;
    /// <summary>
    /// Counts every Awake, including copies that are then destroyed.
    /// </summary>
    private static int _instanceNo = 0 ;
    #region static
    
    #region singleton
    public static SkyNetSDKController SharedInstance()
    {
        return instance;
    }
    #endregion
    
    #region events
    public static event Action<string> __productsSynced ;
    public static event Action<string> __productPurchased ;
    public static event Action<string> __productConsumed ;
    public static event Action<string> __loggedIn ;
    public static event Action<string> __loggedOut ;
    public static event Action<string> __dashboardAppear ;
    public static event Action<string> __dashboardDisappear ;
    #endregion
    #endregion
    
    #region monobehaviour
    private void Awake()
    {
        SkyNetSDKController._instanceNo++ ;
        // A Unity object converts to false when unassigned or destroyed, so the first controller
        // to wake becomes the instance.
        if(instance)
        {
            Destroy(this.gameObject) ;
        }
        else 
        {
            instance=this ;
            DontDestroyOnLoad(this.gameObject) ;
            SkyNet.Init() ;
        }
    }
    
    private void Start()
    {
        // When SkyNet is not enabled, Start returns before attaching the current thread to the
        // Java VM.
        if(!SkyNet.IsEnabled())
            return ;
        AndroidJNI.AttachCurrentThread() ;
    }
    
    private string sinaStatusUpdatedCallbackObjectName = null ;
    private string sinaStatusUpdatedCallbackMethodName = null ;
    
    public void SetSinaStatusUpdatedCallback(string objectName, string methodName)
    {
        sinaStatusUpdatedCallbackObjectName = objectName ;
        sinaStatusUpdatedCallbackMethodName = methodName ;
    }
    
    public void SetDashboardDisappearCallback(string objectName, string methodName)
    {
        
    }
    
    public void SinaStatusUpdated()
    {
        // The target is looked up by name on each call; if it is not found, the call only logs.
        GameObject sinaStatusUpdatedCallback = GameObject.Find(sinaStatusUpdatedCallbackObjectName) ;
        if(sinaStatusUpdatedCallback != null)
        {
            SkyNet.SkyNetLog("SkyNetSDKController.SinaStatusUpdated: will send message to " + sinaStatusUpdatedCallbackObjectName
                             + "." + sinaStatusUpdatedCallbackMethodName) ;
            // SendMessage is given no argument, so the target method is called without parameters.
            sinaStatusUpdatedCallback.SendMessage(sinaStatusUpdatedCallbackMethodName) ;
        }
        else 
        {
            SkyNet.SkyNetLog("SkyNetSDKController.SinaStatusUpdated: " + sinaStatusUpdatedCallbackObjectName + " not found") ;
        }
    }
    
    #endregion
    
    #region public
    private int ptr_getVersion ;
    private int ptr_getNickname ;
    private int ptr_getUserId ;
    public string pkgName ;
    #region events
    /// <summary>
    /// Each event is checked for subscribers first, because invoking a null delegate throws
    /// NullReferenceException.
    /// </summary>
    public void Event_LoggedIn(string pData)
    {
        if(__loggedIn!=null)
            __loggedIn(pData) ;
    }
    public void Event_LoggedOut(string pData)
    {
        if(__loggedOut!=null)
            __loggedOut(pData) ;
    }
    public void Event_ProductPurchased(string pData)
    {
        if(__productPurchased!=null)
            __productPurchased(pData) ;
    }
    public void Event_ProductConsumed(string pData)
    {
        if(__productConsumed!=null)
            __productConsumed(pData) ;
    }
    public void Event_ProductsSynced(string pData)
    {
        if(__productsSynced!=null)
            __productsSynced(pData) ;
    }
    public void Event_DashboardAppear(string pData)
    {
        if(__dashboardAppear!=null)
            __dashboardAppear(pData) ;
    }
    public void Event_DashboardDisappear(string pData)
    {
        if(__dashboardDisappear!=null)
            __dashboardDisappear(pData) ;
    }
    #endregion
    #endregion
}
