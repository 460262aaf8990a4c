using UnityEngine;

public class MicroWaveButton : BaneungMulchae
{
    public MicroWave microwave;
    public Transform btnImg;

    /// <summary>
    /// A press starts the microwave unless its door is open; during a run it starts the run over.
    /// </summary>
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        microwave.DoMicrowave();
    }
}
