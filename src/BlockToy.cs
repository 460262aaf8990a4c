/*
 * Stackable toy block that joins other blocks into a tower through childBlock and parentBlock
 * links; index counts height from 1 at the bottom. Picking a block up detaches it from the block
 * below, keeps the links above it and moves it to the level root. Dropping it over another block
 * finds that stack's top and parents itself under the top's holder at the top's height. It also
 * registers a down callback that undoes the link. The recursive helpers walk these links up or
 * down to renumber, play animations or reset blocks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BlockToy : ArmsUpMount
{
    public Animation anim;
    public Transform holder;

    public Transform childBlock;
    public Transform parentBlock;

    public int index = 0;

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        if (parentBlock != null)
        {
            parentBlock.GetComponent<BlockToy>().childBlock = null;

            parentBlock = null;
        }

        transform.parent = JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform();

        // Renumbers from 1, so blocks linked above it become 2, 3 and so on.
        SetIndexRecursive(transform, 0);
    }

    public override void ActionUp(Vector3 mousePosition)
    {

        Vector2 direction = Vector3.back;
        // Only colliders on the blockToy layer within 5 units are considered.
        int layerMask = 1 << LayerMask.NameToLayer("blockToy");

        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, direction, 5f, layerMask);


        foreach (var hit in hits)
        {
            // Skips blocks already stacked above this one, so a block cannot land on its own upper
            // part.
            if (FindRecursiveInChild(transform, hit.collider.transform))
            {
                continue;
            }

            if (hit.collider.GetComponent<BlockToy>() != null)
            {
                // The target must not be pressed and must not be this block itself.
                if (!hit.collider.GetComponent<BlockToy>().m_Pressed && hit.collider.GetComponent<BlockToy>() != this)
                {
                    JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.BlockSpring);

                    // Landing on any block of a stack attaches to that stack's topmost block.
                    var topBlock = FindRecursiveChildTrs(hit.collider.transform);

                    topBlock.transform.GetComponent<BlockToy>().childBlock = transform;

                    transform.parent = topBlock.GetComponent<BlockToy>().holder;


                    parentBlock = topBlock;

                    // Renumbers from the top's index: on a top of index 2 this block becomes 3 and
                    // a block it carries becomes 4.
                    SetIndexRecursive(transform, topBlock.GetComponent<BlockToy>().index);

                    var pos = transform.localPosition;
                    // The top block's height puts the drop on top of it.
                    transform.localPosition = new Vector3(pos.x,
                                                                                        topBlock.GetComponent<ObjectBottom>().m_Height,
                                                                                        -0.05f);

                    if (childBlock != null)
                    {
                        RecursiveChildPlayAnim("BlockAnim");
                    }

                    if (parentBlock != null)
                    {
                        RecursiveParentPlayAnim("BlockAnim");
                    }

                    m_UseGravity = false;

                    // Gravity stays off while stacked; this down callback is keyed on the block's
                    // own GameObject, so its distance is 0 and always in range. AddEvent ignores
                    // it if one is already registered.
                    AddEvent(ActionType.Down, gameObject, delegate
                    {
                        m_UseGravity = true;

                        if (parentBlock != null)
                        {
                            parentBlock.GetComponent<BlockToy>().childBlock = null;

                            parentBlock = null;
                        }

                        transform.parent = JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform();
                    }, 1);

                    // Only the first qualifying hit is used.
                    break;
                }
            }
        }

        base.ActionUp(mousePosition);
    }

    public void RecursiveChildPlayAnim(string anim)
    {
        this.anim.Play(anim);

        if (childBlock != null)
        {
            childBlock.GetComponent<BlockToy>().RecursiveChildPlayAnim(anim);
        }
    }

    public void RecursiveParentPlayAnim(string anim)
    {
        this.anim.Play(anim);

        if (parentBlock != null)
        {
            parentBlock.GetComponent<BlockToy>().RecursiveParentPlayAnim(anim);
        }
    }

    /// <summary>
    /// Recurses to the bottom first, then resets blocks on the way back up; the bottom block,
    /// having no parent, is not reset. For a stack A, B, C called on C, B resets and then C.
    /// </summary>
    public void RecursiveParentBoom()
    {
        if (parentBlock != null)
        {
            parentBlock.GetComponent<BlockToy>().RecursiveParentBoom();
            Boom();
        }
    }

    /// <summary>
    /// Index is the given value plus one, passed down the child chain; passing 0 makes this block
    /// 1.
    /// </summary>
    public void SetIndexRecursive(Transform trs, int index)
    {
        var ind = index + 1;
        trs.GetComponent<BlockToy>().index = ind;

        if (trs.GetComponent<BlockToy>().childBlock != null)
        {
            SetIndexRecursive(trs.GetComponent<BlockToy>().childBlock, ind);
        }
    }

    /// <summary>
    /// Follows childBlock links to the last block in the chain.
    /// </summary>
    Transform FindRecursiveChildTrs(Transform trs)
    {

        if (trs.GetComponent<BlockToy>().childBlock != null)
        {
            return FindRecursiveChildTrs(trs.GetComponent<BlockToy>().childBlock);
        }

        return trs;
    }

    /// <summary>
    /// True if target appears anywhere in the chain above parent; parent itself is not compared.
    /// </summary>
    bool FindRecursiveInChild(Transform parent, Transform target)
    {

        if (parent.GetComponent<BlockToy>().childBlock == null)
        {
            return false;
        }

        if (parent.GetComponent<BlockToy>().childBlock != target)
        {
            return FindRecursiveInChild(parent.GetComponent<BlockToy>().childBlock, target);
        }

        return true;
    }

    public void Boom()
    {
        transform.parent = JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform();

        m_UseGravity = true;
        m_CanOrder = true;
        index = 0;
        parentBlock = null;
        childBlock = null;

        ApplyGravity(true);
        anim.Play("BlockAnimIdle");
        transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Plays a celebration particle and waits 2 seconds, then plays the fall animation along the
    /// stack. After waiting for that clip's length it resets the blocks through
    /// RecursiveParentBoom.
    /// </summary>
    IEnumerator BoomCo()
    {
        JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.CongratsParticle, transform.position + new Vector3(0.0f,-5,-0.2f), 1.0f);

        yield return new WaitForSeconds(2f);

        if (childBlock != null)
        {
            RecursiveChildPlayAnim("BlockAnimFall");
        }

        if (parentBlock != null)
        {
            RecursiveParentPlayAnim("BlockAnimFall");
        }

        yield return new WaitForSeconds(anim.GetClip("BlockAnimFall").length);

        RecursiveParentBoom();



        yield return null;
    }
}
