/*
 * Each press toggles a fridge between open and closed. Each switch plays a sound, swaps the open
 * and closed visuals, and resizes the BoxCollider2D to the matching offset and size. Every object
 * in gravityList is active while the fridge is open and inactive while it is closed. When
 * interactWithSceneButton is set, the first button in the current level's SceneData is hidden
 * while open and shown while closed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Refrigerator : BaneungMulchae {

    public Transform OnTrs;
    public Transform OffTrs;

    /// <summary>
    /// Starts false, so the first press opens the fridge.
    /// </summary>
    bool isOpen;

    public Vector2 closedOffset;
    public Vector2 closedScale;
    public Vector2 openedOffset;
    public Vector2 openedScale;

    public bool interactWithSceneButton;

    public List<Transform> gravityList;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        

        if (isOpen == true)
        {
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.FridgeClose);
            OnTrs.gameObject.SetActive(false);
            OffTrs.gameObject.SetActive(true);
            isOpen = false;
            // The collider follows the visible shape, so clicks land on the open or closed
            // outline.
            GetComponent<BoxCollider2D>().offset = closedOffset;
            GetComponent<BoxCollider2D>().size = closedScale;
            if(interactWithSceneButton)
            {
                // Needs the current level to carry a SceneData with at least one button.
                JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform().GetComponent<SceneData>().buttonLst[0].gameObject.SetActive(true);
            }

            if(gravityList.Count > 0)
            {
                for(int i = 0; i < gravityList.Count; i ++)
                {
                    gravityList[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.FridgeOpen);
            OnTrs.gameObject.SetActive(true);
            OffTrs.gameObject.SetActive(false);
            isOpen = true;
            GetComponent<BoxCollider2D>().offset = openedOffset;
            GetComponent<BoxCollider2D>().size = openedScale;
            if(interactWithSceneButton)
            {
                JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform().GetComponent<SceneData>().buttonLst[0].gameObject.SetActive(false);
            }

            if(gravityList.Count > 0)
            {
                for(int i = 0; i < gravityList.Count; i ++)
                {
                    gravityList[i].gameObject.SetActive(true);
                }
            }
        }
    }
}
