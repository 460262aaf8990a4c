/*
 * Toggles a door between open and closed on each press, switching its animation clip, sound,
 * collider shape and a list of extra objects together. The isOpen flag picks the branch. Each
 * branch starts a coroutine that waits for its clip's length before hiding or showing the first
 * button of the current level's SceneData, so that button only changes once the animation has
 * played.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OpenDoor : BaneungMulchae
{
    public Animation anim;
    /// <summary>
    /// Starts false, so the first press opens the door.
    /// </summary>
    bool isOpen;

    public List<Transform> gravityList;
    
    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        if (isOpen)
        {
            anim.Play("Close");
            isOpen = false;

            // Closing sets both offset and size, while opening moves only the offset, so the open
            // state keeps the size set here.
            GetComponent<BoxCollider2D>().offset = new Vector2(-1.7f, 0);
            GetComponent<BoxCollider2D>().size = new Vector2(3.37f, 5.78f);
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.DoorClose);
            StartCoroutine(SceneButtonAbleCo());

            if(gravityList.Count > 0)
            {
                for (int i = 0; i < gravityList.Count; i++)
                {
                    gravityList[i].gameObject.SetActive(false);
                }
            }

            
        }
        else
        {
            anim.Play("Open");
            isOpen = true;
            GetComponent<BoxCollider2D>().offset = new Vector2(1.58f, 0);
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.DoorOpen);
            StartCoroutine(SceneButtonDisableCo());
            if (gravityList.Count > 0)
            {
                for (int i = 0; i < gravityList.Count; i++)
                {
                    gravityList[i].gameObject.SetActive(true);
                }
            }

        }
    }

    IEnumerator SceneButtonDisableCo()
    {
        yield return new WaitForSeconds(anim.GetClip("Open").length);
        JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform().GetComponent<SceneData>().buttonLst[0].gameObject.SetActive(false);
        yield return null;
    }

    IEnumerator SceneButtonAbleCo()
    {
        yield return new WaitForSeconds(anim.GetClip("Close").length);
        JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform().GetComponent<SceneData>().buttonLst[0].gameObject.SetActive(true);
        yield return null;
    }


    public void OpenCollider()
    {
       
    }

    public void CloseCollider()
    {
       
    }
}
