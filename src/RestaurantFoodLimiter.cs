/*
 * Counts the food pieces under the first child and hides one per use, last child first, until none
 * are left.
 */
using UnityEngine;

public class RestaurantFoodLimiter : MonoBehaviour {

    int foodCount;
    void Start()
    {
        // Counted once at Start, so children added later are not tracked.
        foodCount = transform.GetChild(0).childCount;
    }

    public void Use()
    {
        if (foodCount == 0)
            return;

        transform.GetChild(0).GetChild(foodCount - 1).gameObject.SetActive(false);
        foodCount -= 1;
    }

    public Sprite UseReturnSprite()
    {
        if (foodCount == 0)
            return null;

        // With 3 pieces, the first call returns the sprite of child 2 and hides it, which leaves
        // foodCount at 2.
        Sprite tempSprite = transform.GetChild(0).GetChild(foodCount - 1).gameObject.GetComponent<SpriteRenderer>().sprite;
        transform.GetChild(0).GetChild(foodCount - 1).gameObject.SetActive(false);
        foodCount -= 1;

        return tempSprite;
    }

    public bool IsAllUsed()
    {
        if (foodCount == 0)
            return true;
        else
            return false;

    }
}
