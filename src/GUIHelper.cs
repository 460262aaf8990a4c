/*
 * Holds references to GUI elements and per-language sprite sets for ad and secret-scene labels,
 * and switches the scene lock. LockOpen and LockOff set three things together: the Lock child
 * under Gui, a LockCollider object beside the main camera, and the camera's curSceneLocked flag.
 * They keep isLockOpen in step with these.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GUIHelper : MonoBehaviour
{
    public Transform Gui;

    public Transform NoAdsButton;
    public Transform WatchButton;

    public Transform AdsExitButton;
    public Transform NoAdsText;

    public Transform ADsLabel_NoAds;    
    public Transform ADsLabel_WatchAds;
    public Transform ADsLabel_NoAdsPrice;
    public Transform ADsLabel_Free;

    /// <summary>
    /// Serialized sprite lists, one per language, for the ad labels; the SeceretLabel lists below
    /// do the same for the secret-scene labels.
    /// </summary>
    public List<Sprite> ADsLabel_Russia;
    public List<Sprite> ADsLabel_Egypt;
    public List<Sprite> ADsLabel_SaudiArabia;
    public List<Sprite> ADsLabel_Brazil;
    public List<Sprite> ADsLabel_Indonesia;
    public List<Sprite> ADsLabel_Turkey;
    public List<Sprite> ADsLabel_English;
    public List<Sprite> ADsLabel_Korean;


    public Transform ADsLabel_SeceretScene;
    public Transform ADsLabel_CommingSoon;
    
    public List<Sprite> SeceretLabel_Russia;
    public List<Sprite> SeceretLabel_Egypt;
    public List<Sprite> SeceretLabel_SaudiArabia;
    public List<Sprite> SeceretLabel_Brazil;
    public List<Sprite> SeceretLabel_Indonesia;
    public List<Sprite> SeceretLabel_Turkey;
    public List<Sprite> SeceretLabel_English;
    public List<Sprite> SeceretLabel_Korean;

    public bool isLockOpen;

    public void LockOpen()
    {
        isLockOpen = true;
        // Find looks for a direct child named Lock; if there is none it returns null and this line
        // throws before the collider and flag are set.
        Gui.Find("Lock").gameObject.SetActive(true);
        // LockCollider is looked up under the camera's parent, as a sibling of the camera.
        JungangJojulja._Instance.m_Camera.transform.parent.Find("LockCollider").gameObject.SetActive(true);
        JungangJojulja._Instance.m_Camera.curSceneLocked = true;
    }

    public void LockOff()
    {
        isLockOpen = false;
        Gui.Find("Lock").gameObject.SetActive(false);
        JungangJojulja._Instance.m_Camera.transform.parent.Find("LockCollider").gameObject.SetActive(false);
        JungangJojulja._Instance.m_Camera.curSceneLocked = false;
    }


}
