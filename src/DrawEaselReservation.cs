/*
 * Works the same way as DrawEasel's stroke drawing: dots are spawned under "paper", gaps longer
 * than 0.005 units are filled with ten interpolated dots, and strokes break on release or when the
 * touch leaves the surface. Two things differ. The raycast accepts only colliders carrying
 * DrawEaselReservation. ActionUp does nothing, so curColor keeps whatever was last assigned to it,
 * white by default.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawEaselReservation : BaneungMulchae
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

    protected override void Start()
    {
        base.Start();
        // Each dot is parented here, so this child must exist before the first touch.
        paper = transform.Find("paper");
    }

    public override void ActionStay(Vector3 mousePosition)
    {
    }

    public override void ActionUp(Vector3 mousePosition)
    {
    }

    public override void ActionDown(Vector3 mousePosition)
    {
    }

    void ProcessPoint(Vector3 touchPosition)
    {
        curTouchPosition = Camera.main.ScreenToWorldPoint(touchPosition);

        Ray ray = new Ray(curTouchPosition, new Vector3(0, 0, 1));


        RaycastHit2D hit = Physics2D.GetRayIntersection(ray, 1000);
        // 클릭한 곳에 오브젝트가 있는지 검사
        if (hit.collider != null && hit.collider.GetComponent<DrawEaselReservation>() != null)
        {
            if (isFirstPoint == false)
            {
                Vector3 dir = curTouchPosition - lastPoint;

                GameObject drawPoint = Instantiate(linePoint, curTouchPosition, Quaternion.identity);
                drawPoint.transform.GetComponent<SpriteRenderer>().color = curColor;
                drawPoint.transform.SetParent(paper.transform);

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

                    // lastPoint moves only when the gap is filled; smaller moves keep measuring
                    // from the older point.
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

        // Release clears the stroke so the next touch does not connect to the previous one.
        if (JungangJojulja._Instance.m_Inputs.up[0])
        {
            isFirstPoint = true;
        }
    }
}
