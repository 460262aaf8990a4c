using UnityEngine;

public class CustomArmUpMount : ArmsUpMount        //ArmsUpMount형태로 구현하면됨. 일반 marketMount형태로 구현하지 않아도 되고
{
    public override void ActionUp(Vector3 mousePosition)
    {
        base.ActionUp(mousePosition);
        // Logs every release.
        Debug.Log("fdddd");
    }
}
