using UnityEngine;

public class CoffeeHolder : SnapperHolder
{
    public CoffeeMachine Cm;
    /// <summary>
    /// A snapped cup marks the machine as holding a cup and becomes the cup it fills after brewing.
    /// </summary>
    protected override void SnapDelegate(Snapper go, bool withsound = true)         // 인게임에서 사용할 로직을 상속하여 inspector에서 연결시켜줍니다.
    {
        base.SnapDelegate(go, withsound);
        Cm.cupIsIn = true;
        Cm.CmCup = go.GetComponent<CoffeeMachineCup>();
    }
}
