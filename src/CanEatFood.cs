/*
 * A character can eat this food only while m_Eatable is set and the character is not in
 * m_CharactersWontEat.
 */
using System.Collections.Generic;
using UnityEngine;

public class CanEatFood : MonoBehaviour
{
    public List<Juingong> m_CharacterLikeEat = new List<Juingong>();  // 원래 배열은 수식에 의한 초기화를 허용 안함.

    public List<Juingong> m_CharactersWontEat = new List<Juingong>();

    public bool m_Eatable = true;

    public bool CanEat(Juingong c)
    {
        if (m_Eatable)
            return CharacterEat(c);
        return false;
    }

    private bool CharacterEat(Juingong c)
    {
        return !m_CharactersWontEat.Contains(c);
    }
}
