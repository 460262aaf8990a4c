using UnityEngine;

public class MicroWaveButton : BaneungMulchae
{
    public MicroWave microwave;
    public Transform btnImg;

    /// <summary>
    /// Every press starts the microwave, whatever state the door is in.
    /// </summary>
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        microwave.DoMicrowave();
    }
}
