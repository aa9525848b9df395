/*
 * Runs a timed special attack. Init refuses to start if the same character already has an active
 * instance; otherwise it positions itself and shows grid sprites only for directions the
 * character's cell can move to. Update blinks those sprites for the first two seconds, hides them,
 * and ends the attack once the elapsed time passes the effective time. Meanwhile a child collider
 * delegate reports overlaps, and each other Player-tagged character gets one StatusUp built from
 * the prefab. On completion the caster goes idle, the StatusUp objects are destroyed, and the
 * object deactivates; Pause and Resume are passed on to those StatusUp objects.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CharacterSpecialAttackCheerLeader : ProjectileBase
{
    /// <summary>
    /// Index i pairs with GRID_DIRECTION[i], so at most six sprites, in that order.
    /// </summary>
    public UISprite[] _gridViewArray;
    public GameObject _attackStatusPrb;
    public float _offsetX, _offsetY;
    public float _powerUpRate;

    private GameUIManager _gameUIManager;
    /// <summary>
    /// Kept in step with _attackStatusUpList, so each character is buffed at most once per attack.
    /// </summary>
    private List<Character> _characterList;
    
    private ColliderStayDelegate _colliderDelegate;
    private List<StatusUp> _attackStatusUpList;

    [System.NonSerialized]
    static int[] GRID_DIRECTION = new int[] 
    { 
        GameConstants.LEFT_UP, GameConstants.LEFT_DOWN,
        GameConstants.UP, GameConstants.DOWN,
        GameConstants.RIGHT_UP, GameConstants.RIGHT_DOWN
    };

    float _effectiveTime;
    float _elapsedTime;
    /// <summary>
    /// Signed per-frame alpha step; its sign flips to reverse the blink.
    /// </summary>
    float _blinkAlphaAmount;

    [System.NonSerialized]
    static float BLINK_TIME = 2f;

    bool _isBlinkCompleted;

    public CharacterSpecialAttackCheerLeader()
    {
        _blinkAlphaAmount = 0.1f;
    }

    public override void Init(Vector3 pos)
    {
        // Deactivates instead of starting a second attack for the same character.
        if (CheckValidation() == false)
        {
            gameObject.SetActiveRecursively(false);
            return;
        }

        _elapsedTime = 0;
        _isBlinkCompleted = false;
        gameObject.SetActiveRecursively(true);

        base.Init(pos);
        // The z of 1 is added on top of the offset.
        transform.localPosition += new Vector3(_offsetX, _offsetY, 1);

        _effectiveTime = _characterAttackParam.effectiveTime;

        _characterList = new List<Character>();
        _attackStatusUpList = new List<StatusUp>();

        // Collisions reach OnHitCharacter only after this registration, so the lists above must
        // already exist.
        _colliderDelegate = (ColliderStayDelegate)transform.GetComponentInChildren(typeof(ColliderStayDelegate));
        _colliderDelegate.Init(OnHitCharacter);

        _gameUIManager = GameObject.Find("GameUIManager(Clone)").GetComponent<GameUIManager>();

        SetActiveGrid();
    }

    public override bool CheckValidation()
    {
        GameObject[] go = ProjectileManager.GetInstance().GetActiveGameObject(ConstantValue.PROJECTILE_PATH + "Special/SP_" + _character.characterParameter.characterID);

        int count = 0;
        for (int i = 0; i < go.Length; i++)
        {
            CharacterSpecialAttackCheerLeader attack = go[i].GetComponent<CharacterSpecialAttackCheerLeader>();
            if (attack.character == _character)
                count++;
        }

        // Valid only when no active projectile on this path belongs to this character.
        return count == 0;
    }

    void SetActiveGrid()
    {
        List<int> moveablePosition = _gameUIManager.GetMoveableGridArray(_character.myCell);

        for (int i = 0; i < _gridViewArray.Length; i++)
        {
            // A direction missing from the movable list hides its sprite, so only reachable cells
            // blink.
            if (moveablePosition.Contains(GRID_DIRECTION[i]) == false)
                _gridViewArray[i].gameObject.active = false;
            else
                _gridViewArray[i].gameObject.active = true;
        }
    }

    public override void Update()
    {
        if (_isPaused) return;

        // Once deactivated by OnCompleteSpecialAttack, the object stops getting Update calls.
        if (_elapsedTime > _effectiveTime)
            OnCompleteSpecialAttack();

        else
        {
            BlinkGrid();
            _elapsedTime += Time.deltaTime;
        }
    }

    void BlinkGrid()
    {
        // After 2 seconds the blink ends even if the attack's effective time is longer.
        if (_elapsedTime > BLINK_TIME)
        {
            OnCompleteEffect();
            return;
        }

        for (int i = 0; i < _gridViewArray.Length; i++)
        {
            Color color = _gridViewArray[i].color;
            color.a += _blinkAlphaAmount;
            _gridViewArray[i].color = color;
        }

        // 원래의 색깔보다 진하면 알파값은 더해지는게 아니라 빼져야 한다
        if (_gridViewArray[0].color.a > 1f)
            _blinkAlphaAmount = -_blinkAlphaAmount;

        else if (_gridViewArray[0].color.a < 0)
            _blinkAlphaAmount = -_blinkAlphaAmount;
    }

    void OnCompleteEffect()
    {
        if (!_isBlinkCompleted)
        {
            for (int i = 0; i < _gridViewArray.Length; i++)
            {
                Color color = _gridViewArray[i].color;
                color.a = 0;
                _gridViewArray[i].color = color;
            }
            _isBlinkCompleted = true;
        }
    }

    public override void OnHitCharacter(Collider other)
    {
        if (other.tag == "Player")
        {
            Character character = other.gameObject.GetComponent<Character>();
            if (character)
                SetStatusUp(character);
        }
    }

    void SetStatusUp(Character character)
    {
        // The caster never buffs itself, and a repeat hit on a buffed character adds nothing.
        if (!_characterList.Contains(character) && character != _character)
        {
            GameObject go = NGUITools.AddChild(character.transform.Find("Attach").gameObject, _attackStatusPrb);
            StatusUp status = go.GetComponent<StatusUp>();
            // The buff lasts the attack's full effective time, not the time left.
            status.Init(character, _powerUpRate, _characterAttackParam.effectiveTime);

            _characterList.Add(character);
            _attackStatusUpList.Add(status);
        }
    }

    void OnCompleteSpecialAttack()
    {
        _character.ChangeState( CharacterState.IDLE );

        for (int i = 0; i < _attackStatusUpList.Count; i++)
        {
             // StatusUp objects that were already destroyed compare equal to null and are skipped.
             if (_attackStatusUpList[i] != null)
                Destroy(_attackStatusUpList[i].gameObject);
        }

        gameObject.SetActiveRecursively(false);
    }

    public override void Pause()
    {
        for (int i = 0; i < _attackStatusUpList.Count; i++)
        {
            if (_attackStatusUpList[i] != null)
                _attackStatusUpList[i].Pause();
        }    
    }

    public override void Resume()
    {
        for (int i = 0; i < _attackStatusUpList.Count; i++)
        {
            if (_attackStatusUpList[i] != null)
                _attackStatusUpList[i].Resume();
        }  
    }
}
