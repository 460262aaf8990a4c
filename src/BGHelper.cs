/*
 * Scene-wide singleton holding Inspector-assigned references: a store transform, water splash
 * objects and particle, a key, a paper point, an ads button, two materials and five bandage
 * objects.
 */
using UnityEngine;

public class BGHelper : Singleton<BGHelper>
{
    public Transform IcecreamStore;

    public GameObject WaterSplash;

    public GameObject DragingWaterSplashPtc;

    public GameObject Key;

    public GameObject PaperPoint;

    public GameObject CharacterAdsButton;
    
    public Material waterSpriteMat;

    public Material defaultMat;

    public GameObject BandageHand;

    public GameObject BandageFoot;

    public GameObject BandageHead;

    public GameObject BandageEye;

    public GameObject BandageB;
}
