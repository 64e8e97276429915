/*
 * Entry point for the cutscenes: each static Create method instantiates one prefab under the
 * current view container and calls its Show. A new cutscene replaces any the controller is still
 * tracking.
 */
using UnityEngine;
using System;



public class CutsceneAnimationController : MonoBehaviour {

    public GameObject Diamond_Prefab;
    public GameObject Gold_Prefab;
    public GameObject Stamina_Prefab;
    public GameObject Inventory_Prefab;
    public GameObject FriendSlot_Prefab;
    public GameObject FriendPoint_Prefab;

    private CutsceneAnimation _cutsceneAnimation;
    private static CutsceneAnimationController _instance;

    public void Awake()
    {
        // The last controller to wake is the one the static methods use. They read its prefab
        // fields, so one must have woken before any Create call.
        _instance = this;
    }

    public static void CreateDiamond(string title, string message, Action onComplete = null)
    {
        _instance._Create(_instance.Diamond_Prefab, title, message, onComplete); 
    }

    public static void CreateStamina(string title, string message, Action onComplete = null)
    {
        _instance._Create(_instance.Stamina_Prefab, title, message, onComplete);
    }

    public static void CreateGold(string title, string message, Action onComplete = null)
    {
        _instance._Create(_instance.Gold_Prefab, title, message, onComplete);
    }

    public static void CreateInventory(string title, string message, Action onComplete = null)
    {
        _instance._Create(_instance.Inventory_Prefab, title, message, onComplete);
    }

    public static void CreateFriendSlot(string title, string message, Action onComplete = null)
    {
        _instance._Create(_instance.FriendSlot_Prefab, title, message, onComplete);
    }

    public static void CreateFriendPoint(string title, string message, Action onComplete = null)
    {
        _instance._Create(_instance.FriendPoint_Prefab, title, message, onComplete);
    }

    /// <summary>
    /// Returns without doing anything, and without calling onComplete, when there is no view
    /// container to attach to.
    /// </summary>
    private void _Create(GameObject go, string title, string message, Action onComplete)
    {
        if (_instance == null) {
            return;
        }
        if(ViewController.currentViewContainer == null){
            return;
        }
        // Only one cutscene exists at a time. An earlier one still alive is destroyed before its
        // OK is tapped, so its onComplete never runs.
        if (this._cutsceneAnimation != null)
        {
            Destroy(this._cutsceneAnimation.gameObject);
        }
        this._cutsceneAnimation = (Instantiate(go) as GameObject).GetComponent<CutsceneAnimation>();
        this._cutsceneAnimation.transform.parent = ViewController.currentViewContainer;
        this._cutsceneAnimation.transform.localPosition = new Vector3(0.0f, 0.0f, -1300f);
        this._cutsceneAnimation.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        this._cutsceneAnimation.Show(title, message, onComplete);
    }
}
