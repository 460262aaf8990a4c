/*
 * Lets a draggable food item be dropped into a microwave. While it is held, each frame a circle
 * cast around it looks for an object named MicroWave, and if that microwave's door is open the
 * item's ArmsUpMount gravity and ordering are switched off. Released there with the door open, it
 * is parented to the microwave's holder; picking it up again moves it back under the current
 * level.
 */
using UnityEngine;

public class PantryFood : BaneungMulchae {

    bool isInMicroWave;
    Transform targetCollider;
    public float particleSize = 1;
    public override void ActionStay(Vector3 mousePosition)
    {
        // Reset at the start of every frame, so leaving the microwave restores gravity and
        // ordering; only a hit in this frame turns them off again.
        isInMicroWave = false;
        GetComponent<ArmsUpMount>().m_UseGravity = true;
        GetComponent<ArmsUpMount>().m_CanOrder = true;
        Ray ray = new Ray(transform.position, new Vector3(0, 0, -1));
        RaycastHit2D[] hit = Physics2D.CircleCastAll(transform.position, 1f, Vector2.zero, 0f);
        for(int i = 0; i < hit.Length; i ++)
        {
            if (hit[i].collider.transform.name == "MicroWave")
            {
                isInMicroWave = true;
                targetCollider = hit[i].collider.transform;
                if(targetCollider.GetComponent<MicroWave>().microWaveDoor.isOpen)
                {
                    GetComponent<ArmsUpMount>().m_UseGravity = false;
                    GetComponent<ArmsUpMount>().m_CanOrder = false;
                }
                    
            }
        }
        
        
        base.ActionStay(mousePosition);
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        if(targetCollider != null)
        {
            MicroWave microWave = targetCollider.transform.GetComponent<MicroWave>();

            if(microWave.microWaveDoor.isOpen && isInMicroWave)
            {
                transform.parent = microWave.holder;
                // Keeps the x offset inside the holder but zeroes y and z, so the item sits on the
                // holder's line.
                transform.localPosition = new Vector3(transform.localPosition.x,0,0);
            }
        }

        
        base.ActionUp(mousePosition);
    }
    public override void ActionDown(Vector3 mousePosition)
    {
        GetComponent<ArmsUpMount>().m_UseGravity = true;
        GetComponent<ArmsUpMount>().m_CanOrder = true;
        transform.parent = JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform();
        isInMicroWave = false;
        targetCollider = null;
        base.ActionDown(mousePosition);
    }
}
