/*
 * Animates two balls in a pool. A press plays a one-shot shake with sound. A dragged object
 * entering the trigger queues a looping ball animation for when it is released. Only colliders
 * carrying ArmsUpMount or Juingong, plus an EdongMulchae whose m_Pressed is true, are handled. On
 * entry an Up action is registered for the object, and on exit the loop stops and its Up and Down
 * actions are removed.
 */
using UnityEngine;

public class Pool : BaneungMulchae
{
    public Animation animA;
    public Animation animB;

    public Transform holderPos;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        DoAnimA();
    }

    public void DoAnimA()
    {
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.BallShake);
        animA.Play("BallA_anim");
        animB.Play("BallB_anim");

    }

    //한개에만 겹쳐도 출몰
    public void DoAnimALoop()
    {
        animA.Play("BallA_anim_Loop");
        animB.Play("BallB_anim_Loop");
    }

    //한개만 겹쳐서 움직임 멈춤
    public void DoAnimALoopStop()
    {
        animA.Stop("BallA_anim_Loop");
        animB.Stop("BallB_anim_Loop");
    }

    protected void OnTriggerEnter2D(Collider2D c)
    {
        if (c.GetComponent<ArmsUpMount>() == null && c.GetComponent<Juingong>() == null)
            return;
        EdongMulchae go = c.GetComponent<EdongMulchae>();
        if (go == null || go.m_Pressed == false)
            return;
        AddSnappEvent(go);
    }

    protected virtual void OnTriggerExit2D(Collider2D c)
    {
        if (c.GetComponent<ArmsUpMount>() == null && c.GetComponent<Juingong>() == null)
            return;
        EdongMulchae go = c.GetComponent<EdongMulchae>();
        if (go == null || go.m_Pressed == false)
            return;
        RemoveSnapDelegate(go);
    }



    protected virtual void AddSnappEvent(EdongMulchae go)
    {
        // Runs when the held object is released over the pool. A Juingong also gets its
        // PlayInthePool animator flag set, which RemoveSnapDelegate clears again.
        go.AddEvent(ActionType.Up, go.gameObject, () => {
            DoAnimALoop();
            if (go.GetComponent<Juingong>() != null)
            {
                go.GetComponent<Juingong>().SetAnimatorState("PlayInthePool", true);
            }
        }, 1f);
    }

    protected virtual void RemoveSnapDelegate(EdongMulchae go)
    {
        JungryuckMulchae mWork = go.GetComponent<JungryuckMulchae>();

        DoAnimALoopStop();
        if (go.GetComponent<Juingong>() != null)
        {
            go.GetComponent<Juingong>().SetAnimatorState("PlayInthePool", false);
        }

        // Clears both the Up and Down actions keyed on the object's own GameObject, not only the
        // one added in AddSnappEvent.
        go.RemoveEvent(ActionType.Up, go.gameObject);
        go.RemoveEvent(ActionType.Down, go.gameObject);
    }
}
