/*
 * Moves a UI button between its rest position and a pressed position 200 units lower, and ignores
 * input during a two-second opening animation. Start presses the button at once, waits, then
 * releases it through DoUpButton.
 */
using UnityEngine;

public class ButtonResponser : MonoBehaviour
{
    public bool isDown;
    private bool oldIsDown;
    public Vector3 buttonInitPos;
    private bool isInitAniming = false;
    public void Start()
    {
        StartCoroutine(ButtonInitCo());
    }
    public void DoDownButton()
    {
        // Presses are ignored during the opening animation and while m_CharSelectionR reports
        // m_Opened; the button animates only when its state actually changes.
        if (isInitAniming) { return; }
        if(JungangJojulja._Instance.m_CharSelectionR.m_Opened) { return; }

        oldIsDown = isDown;
        isDown = true;
        if (oldIsDown != isDown)
        { AnimButton(true, 0.3f); }
    }
    public void DoUpButton()
    {
        if (isInitAniming) { return; }

        oldIsDown = isDown;
        isDown = false;
        if (oldIsDown != isDown)
        { AnimButton(false, 0.3f); }
    }
    private void AnimButton(bool isUp, float time)
    {
        var tp = transform.GetComponent<TweenPosition>();
        // isUp true selects the pressed position: a rest position of (0, 100, 0) becomes (0, -100,
        // 0), with z forced to 0.
        tp.to = !isUp ? buttonInitPos : new Vector3(buttonInitPos.x,buttonInitPos.y-200,0);
        tp.from = !isUp ? new Vector3(buttonInitPos.x, buttonInitPos.y, 0) : buttonInitPos;
        TweenPosition.Begin(tp.gameObject, time, tp.to);
    }
    
    System.Collections.IEnumerator ButtonInitCo()
    {
        isInitAniming = true;

        oldIsDown = isDown;
        isDown = true;
        if (oldIsDown != isDown)
        { AnimButton(true, 0); }

        yield return new WaitForSeconds(2);

        // The flag is cleared before DoUpButton, because that method's own guard would otherwise
        // ignore the release.
        isInitAniming = false;
        DoUpButton();
        yield return null;
    }
}
