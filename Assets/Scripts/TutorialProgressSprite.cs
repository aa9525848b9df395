/*
 * Shows one step of the progress bar, choosing or hiding its sprite according to the step state
 * that TutorialProgress passes in.
 */
using System;
using UnityEngine;

[Serializable]
public class TutorialProgressSprite : MonoBehaviour
{
    [SerializeField]
    string _id;

    // done, progress
    [NonSerialized]
    static string SPRITE_NAME_DONE = "ProgressDone";
    [NonSerialized]
    static string SPRITE_NAME_ON_GOING = "ProgressOnGoing";

    UISprite _spriteProgress;
    TutorialProgress.ProgressState _currentState;

    public virtual void Awake()
    {
        _spriteProgress = transform.Find("Sprite").GetComponent<UISprite>();
    }
    /// <summary>
    /// Enabling first lets a step that was previously hidden reappear. Done and OnGoing append _id
    /// to the sprite name, so _id "2" gives "ProgressDone2"; NotYet hides the sprite.
    /// </summary>
    public void UpdateSprite(TutorialProgress.ProgressState progressState)
    {
        _spriteProgress.enabled = true;

        switch (progressState)
        {
        case TutorialProgress.ProgressState.Done:
            _spriteProgress.spriteName = SPRITE_NAME_DONE + _id;
            break;
        case TutorialProgress.ProgressState.OnGoing:
            _spriteProgress.spriteName = SPRITE_NAME_ON_GOING + _id;
            break;
        case TutorialProgress.ProgressState.NotYet:
            _spriteProgress.enabled = false;
            break;
        }

        _currentState = progressState;
    }
}
