using UnityEngine;

/// <summary>
// 캐릭터 개발시 여기다가 이팩트의 이미지,위치,정보를 설정합니다
/// </summary>
[System.Serializable]
public class CharacterSpecialAttackCheerLeaderSaver : CharacterProjectileSaver
{
    public CharacterSpecialAttackCheerLeaderSaver() { }
}
