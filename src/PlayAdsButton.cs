/*
 * On Start it adds itself to the central button list. When pressed, it passes itself to
 * UnityAdsController to show a rewarded ad that opens a character.
 */
using UnityEngine;

public class PlayAdsButton : BaneungMulchae
{

    public int cNum;
    public Juingong character;
    public void Start()
    {
        JungangJojulja._Instance.PlayAdsButtonList.Add(this);
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        Singleton<UnityAdsController>.Instance.ShowRewardOpenCharacter(this);
    }
}
