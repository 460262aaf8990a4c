/*
 * Acts as a food dispenser. Each press spends one use from the RestaurantFoodLimiter on the
 * grandparent and leaves a hidden, non-draggable clone at the starting local position to act as
 * the next dispenser. The pressed item becomes a free object with gravity under the current level.
 * Once the limiter reports all uses spent, a press does nothing.
 */
using UnityEngine;

public class RestaurantFoodGenerator : BaneungMulchae
{
    Vector3 initPos;
    public Vector2 initColScale = new Vector2(1f, 1f);
    public bool isIceCofffee;

    public bool isJuice;

    public bool useInstanceSprite;
    protected override void Start()
    {
        base.Start();
        // Kept so every clone is put back at the dispenser's spot after this object has been
        // dragged away.
        initPos = transform.localPosition;
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);

        CreateInstance( mousePosition);
    }

    protected virtual void CreateInstance(Vector3 mousePosition)
    {
        if (transform.parent.parent.GetComponent<RestaurantFoodLimiter>().IsAllUsed())
            return;


        GetComponent<BoxCollider2D>().size = initColScale;
        GetComponent<SpriteRenderer>().enabled = true;
        // With useInstanceSprite the limiter supplies this use's sprite; otherwise it is only told
        // that one use was taken.
        if (useInstanceSprite)
        {
            Sprite useSprite = transform.parent.parent.GetComponent<RestaurantFoodLimiter>().UseReturnSprite();
            transform.GetComponent<SpriteRenderer>().sprite = useSprite;
        }
        else
        {
            transform.parent.parent.GetComponent<RestaurantFoodLimiter>().Use();
        }
        

        //생성.
        GameObject go = Instantiate(
            gameObject,
            gameObject.transform.position,
            gameObject.transform.rotation);
        go.name = gameObject.name;

        //게임 오브젝트 넣어주기.
        go.transform.SetParent(gameObject.transform.parent);
        go.transform.localScale = gameObject.transform.localScale;
        go.transform.localPosition = initPos;
        // The clone stays invisible until its own press turns the renderer back on at the start of
        // CreateInstance.
        go.transform.GetComponent<SpriteRenderer>().enabled = false;

        //해당 오브젝트 컴포넌트 세부설정
        go.GetComponent<JungryuckMulchae>().m_IsDraggable = false;

        if (isIceCofffee)
        {
            GetComponent<SpriteRenderer>().enabled = true;
            transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            transform.GetChild(1).GetComponent<SpriteRenderer>().enabled = true;
        }

        if (isJuice)
        {
            GetComponent<SpriteRenderer>().enabled = true;
            transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
        }
        GetComponent<JungryuckMulchae>().EnableGravity(true);
        //스크립트 종료 타이밍
        transform.parent = JungangJojulja._Instance.sceneJojulja.GetCurLevelTransform();
        // Reparented out of the dispenser and the script disabled once its single dispense is
        // done.
        enabled = false;
    }


}
