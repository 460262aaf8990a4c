/*
 * Discards an object: it plays a trash sound, moves the object to local Z 0.35, and destroys it
 * two seconds later through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class Trash : BaneungMulchae {

	public void Trashing(GameObject go)
    {
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Trash);
        go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0.35f);
        StartCoroutine(DelayDeleteCo(go));
    }

    IEnumerator DelayDeleteCo(GameObject go)
    {
        yield return new WaitForSeconds(2f);
        Destroy(go);
        yield return null;
    }
}
