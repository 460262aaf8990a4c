/*
 * Draws freehand strokes on the easel by spawning linePoint sprite dots under the child named
 * "paper". Each LateUpdate reads touch 0 from JungangJojulja's input state. While it is held,
 * ProcessPoint turns it into world space, raycasts into 2D colliders and adds dots only over an
 * object carrying a DrawEasel. Releasing, or leaving the easel, sets isFirstPoint so the next dot
 * starts a new stroke. Dots take curColor, which EaselSelectColor sets and ActionUp replaces with
 * a random entry of colorList.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawEasel : BaneungMulchae
{
    List<Transform> allLines;

    Vector3 lastPoint;
    Vector3 lastPosition;

    public EaselSelectColor currentColor;

    public Color curColor = Color.white;

    Vector3 curTouchPosition;

    Transform paper;

    public GameObject linePoint;

    bool isDragging = false;
    bool isFirstPoint = true;

    public List<Color> colorList;

    protected override void Start()
    {
        base.Start();
        // Every dot is parented to this child, so a missing "paper" child makes ProcessPoint
        // throw.
        paper = transform.Find("paper");
    }

    public override void ActionStay(Vector3 mousePosition)
    {
    }

    public override void ActionUp(Vector3 mousePosition)
    {
        // The integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can
        // come out; colorList must hold at least one color.
        curColor = colorList[Random.Range(0, colorList.Count)];
    }

    public override void ActionDown(Vector3 mousePosition)
    {
    }

    void ProcessPoint(Vector3 touchPosition)
    {
        curTouchPosition = Camera.main.ScreenToWorldPoint(touchPosition);

        Ray ray = new Ray(curTouchPosition, new Vector3(0, 0, 1));


        // The ray runs along +z from the touch point, so the collider under the finger is found
        // whatever its depth within 1000 units.
        RaycastHit2D hit = Physics2D.GetRayIntersection(ray, 1000);
        // 클릭한 곳에 오브젝트가 있는지 검사
        if (hit.collider != null && hit.collider.GetComponent<DrawEasel>() != null)
        {
            if (isFirstPoint == false)
            {
                Vector3 dir = curTouchPosition - lastPoint;

                GameObject drawPoint = Instantiate(linePoint, curTouchPosition, Quaternion.identity);
                drawPoint.transform.GetComponent<SpriteRenderer>().color = curColor;
                drawPoint.transform.SetParent(paper.transform);

                // Example: a move of 1.0 unit gives steps of 0.1, so dots land at lastPoint plus
                // 0, 0.1 … 0.9 along dir; with the end dot that makes 11 dots. Moves of 0.005 or
                // less add only the end dot and leave lastPoint in place, so small moves add up
                // until they pass the threshold.
                if (dir.magnitude > 0.005f)
                {
                    float distance = (curTouchPosition - lastPoint).magnitude / 10;
                    for (int i = 0; i < 10; i++)
                    {
                        Vector3 drawPos = lastPoint + ((dir.normalized) * ((dir.magnitude / 10) * i));

                        GameObject min_drawPoint = Instantiate(linePoint, drawPos, Quaternion.identity);
                        min_drawPoint.transform.GetComponent<SpriteRenderer>().color = curColor;
                        min_drawPoint.transform.SetParent(paper.transform);
                    }

                    lastPoint = curTouchPosition;
                }
            }
            else
            {

                GameObject drawFirstPoint = Instantiate(linePoint, curTouchPosition, Quaternion.identity);
                drawFirstPoint.transform.SetParent(paper.transform);

                drawFirstPoint.transform.GetComponent<SpriteRenderer>().color = curColor;

                lastPoint = curTouchPosition;
                isFirstPoint = false;
            }
        }
        else
        {
            isFirstPoint = true;
        }
    }

    void ProcessErase(Vector3 touchPosition)
    {
        curTouchPosition = Camera.main.ScreenToWorldPoint(touchPosition);
    }

    void LateUpdate()
    {
        if (JungangJojulja._Instance.m_Inputs.hold[0])
        {
            ProcessPoint(JungangJojulja._Instance.m_Inputs.m_MousePos[0]);
        }

        if (JungangJojulja._Instance.m_Inputs.up[0])
        {
            isFirstPoint = true;
        }
    }
}
