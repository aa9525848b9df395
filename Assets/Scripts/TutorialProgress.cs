/*
 * Shows a four-step tutorial progress bar as a lazily created singleton placed under the object
 * named "Window". GetInstance instantiates the prefab, and Awake then gathers the step sprites,
 * starts loading a language-specific banner texture and shifts the twinkle animation object.
 * UpdateProgress maps a tutorial state string to a step count, moves the bar through uiView, and
 * marks each step Done, OnGoing or NotYet. On its first successful call it also starts an endless
 * twinkle loop. DestroyInstance removes the object and clears the static reference, so the next
 * GetInstance builds a fresh bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TutorialProgress : MonoBehaviour
{
    public UIView uiView;

    [Serializable]
    public enum ProgressState
    {
        Done,
        OnGoing,
        NotYet
    }
    [NonSerialized]
    static TutorialProgress _instance = null;

    [NonSerialized]
    static int NOT_FOUND_NUMBER = -1;
    [NonSerialized]
    static int PROGRESS_MAX = 4;

    Transform _myTrans;
    Transform myTrans
    {
        get
        {
            return _myTrans;
        }
    }

    TutorialProgressSprite[] _spriteArr;
    TutorialProgressSprite[] spriteArr
    {
        get
        {
            return _spriteArr;
        }
        set
        {
            _spriteArr = value;
        }
    }

    GameObject _tutorialTwinkleAni;

    /// <summary>
    /// The first call loads the WindowItems/TutorialProgress prefab and adds it as a child of
    /// "Window"; later calls return the cached component.
    /// </summary>
    public static TutorialProgress GetInstance()
    {
        if (!_instance)
        {
            GameObject window = GameObject.Find("Window");
            GameObject tutorialProgressPrb = (GameObject)Resources.Load("WindowItems/TutorialProgress", typeof(GameObject));
            _instance = NGUITools.AddChild(window, tutorialProgressPrb).GetComponent<TutorialProgress>();
        }

        return _instance;
    }

    public static void DestroyInstance()
    {

        if (!_instance)
        { return; }

        NGUITools.Destroy(_instance.gameObject);
        _instance = null;

    }

    public virtual void Awake()
    {
        _myTrans = transform;

        spriteArr = new TutorialProgressSprite[PROGRESS_MAX];
        for (int i = 0; i < PROGRESS_MAX; i++)
        {
            Transform spriteTrans = _myTrans.Find("ProgressSprite" + i);
            spriteArr[i] = spriteTrans.GetComponent<TutorialProgressSprite>();
        }

        // The banner loads in the background, and Awake carries on without waiting for it.
        StartCoroutine(DownloadTutorialProgressBanner());
        
        _tutorialTwinkleAni = GameObject.Find("TutorialTwinkleAnimation");

        // Raises the twinkle object by 12 local units, then sets its local z to 0.
        float changeYPos = _tutorialTwinkleAni.transform.localPosition.y + 12;
        Vector3 localPosition = _tutorialTwinkleAni.transform.localPosition;
        localPosition.y = changeYPos;
        _tutorialTwinkleAni.transform.localPosition = localPosition;
        localPosition = _tutorialTwinkleAni.transform.localPosition;
        localPosition.z = 0;
        _tutorialTwinkleAni.transform.localPosition = localPosition;
    }

    private IEnumerator DownloadTutorialProgressBanner()
    {
        UITexture bannerSprite = _myTrans.Find ("BannerSprite").GetComponent<UITexture> ();

        // Each bar gets its own material, which OnDestroy destroys along with the bar.
        Material material = new Material (Shader.Find ("Unlit/Transparent Colored"));

        bannerSprite.material = material;

        ServerAssets serverAssets = ServerAssets.GetInstance ();

        string currentLanguage = Language.CurrentLanguage ().ToString ();
        // For a language value "en", this gives "Localize/en/en_TutorialProgressTexture".
        string url = "Localize/" + currentLanguage + "/" + currentLanguage + "_TutorialProgressTexture";

        // Waits until ServerAssets finishes loading; the loaded object's mainAsset then becomes
        // the texture, and MakePixelPerfect sizes the widget to it.
        yield return serverAssets.StartCoroutine (serverAssets.LoadTargetObject(url));

        bannerSprite.material.mainTexture = (Texture)serverAssets.GetTargetObject(url).mainAsset;
        bannerSprite.MakePixelPerfect ();
    }

    // The banner's material is made in DownloadTutorialProgressBanner and goes with the bar.
    void OnDestroy()
    {
        Destroy(_myTrans.Find ("BannerSprite").GetComponent<UITexture> ().material);
    }

    /// <summary>
    /// If the state is unknown, GetProgressCount returns -1 and the sprites and twinkle stay
    /// untouched. For example, STATUS_ENHANCEMENT gives count 2, so steps 0 and 1 are Done, step 2
    /// is OnGoing and step 3 is NotYet; STATUS_TEAM_CONFIRM gives 4, marking every step Done.
    /// </summary>
    public void UpdateProgress(string tutorialState)
    {
        int count = GetProgressCount(tutorialState);

        if (count == NOT_FOUND_NUMBER)
        { return; }

        for (int i = 0; i < PROGRESS_MAX; i++)
        {
            ProgressState progressState = GetProgressState(count, i);
            spriteArr[i].UpdateSprite(progressState);
        }

        // The twinkle starts at most once per bar instance.
        if (!_isPlayedTwinkle)
        {
            _isPlayedTwinkle = true;
            StartCoroutine(PlayTutorialTwinkleAni());
        }
    }

    /// <summary>
    /// Steps before count are Done, the step equal to count is OnGoing, and later steps are NotYet.
    /// </summary>
    private ProgressState GetProgressState(int count, int index)
    {
        ProgressState progressState = default(ProgressState);
        if (index < count)
            progressState = ProgressState.Done;
        else if (index == count) 
            progressState = ProgressState.OnGoing;
        else
            progressState = ProgressState.NotYet;

        return progressState;
    }

    /// <summary>
    /// Besides returning the step, this sets uiView's portrait and landscape positions. The
    /// game-manager state places the bar low at z -10, while the other listed states place it near
    /// the top at z -20. ChangeOrientation applies the position for the current orientation and
    /// runs even when no state matches.
    /// </summary>
    private int GetProgressCount(string tutorialState)
    {
        int count = NOT_FOUND_NUMBER;
        int zPosition = -20;
        if (tutorialState == TutorialConstants.STATUS_GAME_MANAGER)
        {
            count = 0;
            uiView.portraitPos = new Vector3(66, -285, -10);
            uiView.landscapePos = new Vector3(225, -251, -10);
        }
        else if (tutorialState == TutorialConstants.STATUS_GAME_WON
            || tutorialState == TutorialConstants.STATUS_SCOUT
            || tutorialState == TutorialConstants.STATUS_ENHANCEMENT
            || tutorialState == TutorialConstants.STATUS_COMBINATION
            || tutorialState == TutorialConstants.STATUS_MAIN_MENU
            || tutorialState == TutorialConstants.STATUS_AREA_SELECT
            || tutorialState == TutorialConstants.STATUS_TEAM_CONFIRM)
        {
            // Each ternary keeps the previous value unless its own state matches; combination,
            // main menu and area select all map to step 3.
            count = tutorialState == TutorialConstants.STATUS_GAME_WON ? 0 : count;
            count = tutorialState == TutorialConstants.STATUS_SCOUT ? 1 : count;
            count = tutorialState == TutorialConstants.STATUS_ENHANCEMENT ? 2 : count;
            count = tutorialState == TutorialConstants.STATUS_COMBINATION ? 3 : count;
            count = tutorialState == TutorialConstants.STATUS_MAIN_MENU ? 3 : count;
            count = tutorialState == TutorialConstants.STATUS_AREA_SELECT ? 3 : count;
            count = tutorialState == TutorialConstants.STATUS_TEAM_CONFIRM ? 4 : count;
            uiView.portraitPos = new Vector3(-63, 465, zPosition);
            uiView.landscapePos = new Vector3(-223, 310, zPosition);
        }

        uiView.ChangeOrientation(UIRootManager.GetInstance().isPortrait);
        return count;
    }

    /// <summary>
    /// Makes sure the twinkle children's offsets are scaled only once per bar instance.
    /// </summary>
    private bool _isResizedTwinkle;
    private bool _isPlayedTwinkle;

    /// <summary>
    /// Index 0 of the child list is the root itself, so the scan starts at 1. Children with a
    /// UITexture are hidden at alpha 0 and have their offsets stretched by 1.62 in x and squashed
    /// to 0.15 in y; other children go to moveUpList. moveUpList[i] is paired with animList[i] by
    /// scan order.
    /// </summary>
    private IEnumerator PlayTutorialTwinkleAni()
    {
        Transform[] transList = _tutorialTwinkleAni.GetComponentsInChildren<Transform>();

        List<GameObject> animList = new List<GameObject>();
        List<GameObject> moveUpList = new List<GameObject>();

        GameObject go = null;
        for(int i = 1; i < transList.Length; i++)
        {
            go = transList[i].gameObject;

            if(go.name == "ScoutBonusTimeTwinkle")
                continue;

            UITexture t = go.GetComponent<UITexture>();

            if (t != null)
            {
                animList.Add(go);
                Color color = t.color;
                color.a = 0;
                t.color = color;

                if (!_isResizedTwinkle)
                    transList[i].localPosition = Vector3.Scale(transList[i].localPosition, new Vector3(1.62f, 0.15f, 1));
            }
            else
                moveUpList.Add(go);
        }

        if(!_isResizedTwinkle)
            _isResizedTwinkle = true;

        // Plays each pair in turn, 0.3 seconds apart, repeating until the coroutine stops, for
        // example when the bar is destroyed.
        while(true)
        {
            for (int i = 0; i < animList.Count; i++ )
            {
                moveUpList[i].animation.Play("SBTTwinkleMoveUp1");

                animList[i].animation.Play("SBTTwinkle");

                yield return new WaitForSeconds(0.3f);
            }
        }
    }
}
