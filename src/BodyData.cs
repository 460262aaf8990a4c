/*
 * Tracks one character's sickness state and its bandage attachments, and drives the tint,
 * particle, sound and facial feedback for each change. Start must run first: it creates the
 * MaterialPropertyBlock used by SetColor, the bandage list, the Juingong lookup and the
 * per-charType bandage offsets. The DoDisease methods tint the mesh, raise temperature to 40 and
 * record the illness in curDiseaseType. The DoBandage methods spawn a prefab from BGHelper under a
 * given body-part transform and add it to curBandageList. DoHealing clears an illness back to a
 * white tint and temperature 30, while DoHealBandage only destroys one bandage object.
 */
using System.Collections.Generic;
using UnityEngine;

public class BodyData : MonoBehaviour
{
    /// <summary>
    /// Each DoBandage method appends the spawned bandage's transform here, and nothing in this
    /// class removes entries; Start replaces any list assigned in the Inspector with an empty one.
    /// </summary>
    public List<Transform> curBandageList;

    /// <summary>
    /// Set by each DoDisease call, and by a DoBandage call on a healthy body; DoHealing only resets
    /// colour and temperature when this is one of the illness types, then always sets it back to
    /// Healthy.
    /// </summary>
    private DiseasesTypes curDiseaseType = DiseasesTypes.Healthy;
    /// <summary>
    /// Set to 40 by every DoDisease method and to 30 when DoHealing clears an illness.
    /// </summary>
    public float temperature;

    /// <summary>
    /// Picked in Start with Random.Range(1, 3); the int overload excludes the upper bound, so this
    /// is 1 or 2.
    /// </summary>
    private float triggerTime;
    /// <summary>
    /// Seconds accumulated by Update while neither the hospital step nor the GUI is active; zeroed
    /// by StartIncreasingTime and by DoHealing when it clears an illness.
    /// </summary>
    private float curIncreasingTime = 0;
    /// <summary>
    /// True after any DoDisease call and cleared by StartIncreasingTime or by DoHealing on an
    /// illness; bandages alone never set it.
    /// </summary>
    public bool isPatient;
    /// <summary>
    /// While true, Update stops advancing curIncreasingTime.
    /// </summary>
    public bool isHospitalStep;
    public Transform chead;

    /// <summary>
    /// Selects the bandage offset block in Start. Values 0 to 5 are handled, and those six blocks
    /// assign identical numbers; any other value leaves every offset, rotation and scale at zero,
    /// so bandages would spawn with zero scale.
    /// </summary>
    public int charType;

    #region 환자 붕대
    /// <summary>
    /// Local position and Euler rotation for a bandage parented to a transform named LeftHand; the
    /// R pair below is for RightHand.
    /// </summary>
    private Vector3 bandageHandPosL;
    private Vector3 bandageHandRotL;

    private Vector3 bandageHandPosR;
    private Vector3 bandageHandRotR;
    /// <summary>
    /// Uniform local scale shared by both hand bandages.
    /// </summary>
    private float bandageHandScale;


    /// <summary>
    /// The foot pairs are chosen by the parent names LeftShoes and RightShoes.
    /// </summary>
    private Vector3 bandageFootPosL;
    private Vector3 bandageFootRotL;

    private Vector3 bandageFootPosR;
    private Vector3 bandageFootRotR;
    private float bandageFootScale;

    private Vector3 bandageHeadPos;
    private Vector3 bandageHeadRot;
    private float bandageHeadScale;

    /// <summary>
    /// Head and eye bandages use a single pose each, whatever the parent is named.
    /// </summary>
    private Vector3 bandageEyePos;
    private Vector3 bandageEyeRot;
    /// <summary>
    /// Negative, so multiplying Vector3.one by it mirrors the eye bandage on all three axes.
    /// </summary>
    private float bandageEyeScale;
    #endregion
    
    /// <summary>
    /// Looked up on the same GameObject in Start; Update and every Do method call into it, so that
    /// component must be present.
    /// </summary>
    private Juingong juingong;

    /// <summary>
    /// Reused by every SetColor call so the tint goes to this renderer through a property block
    /// instead of editing the shared material.
    /// </summary>
    private MaterialPropertyBlock mpb;
    public void Start()
    {
        mpb = new MaterialPropertyBlock();
        triggerTime = Random.Range(1, 3);
        curBandageList = new List<Transform>();

        juingong = transform.GetComponent<Juingong>();

        #region 캐릭터별 붕대 위치 및 스케일 설정
        if (charType == 0)
        {
            bandageHandPosL = new Vector3(-0.00467f, -0.00042f,-0.0017f );
            bandageHandRotL = new Vector3(0, 0, 108.0542f);

            bandageHandPosR = new Vector3(-0.00484f, 0.00063f, -0.0013f);
            bandageHandRotR = new Vector3(0, 180, -70);
            bandageHandScale = 0.01357f;
            
            bandageFootPosL = new Vector3(0.0017f, 0.0051f, -0.0007f);
            bandageFootRotL = new Vector3(0f, 0f, 0f);

            bandageFootPosR = new Vector3(-0.0019f, 0.0053f, -0.0017f);
            bandageFootRotR = new Vector3(0, 180, 0);
            bandageFootScale = 0.01215f;

            bandageHeadPos = new Vector3(0.0003f, 0.00430f, -0.02030001f);
            bandageHeadRot = new Vector3(0, 180, 0);
            bandageHeadScale = 0.02527233f;

            bandageEyePos = new Vector3(-0.0071f, 0.0005f, -0.0026f);
            bandageEyeRot = new Vector3(0, 0, 0);
            bandageEyeScale = -0.02f;
        }

        if (charType == 1)
        {
            bandageHandPosL = new Vector3(-0.00467f, -0.00042f, -0.0017f);
            bandageHandRotL = new Vector3(0, 0, 108.0542f);

            bandageHandPosR = new Vector3(-0.00484f, 0.00063f, -0.0013f);
            bandageHandRotR = new Vector3(0, 180, -70);
            bandageHandScale = 0.01357f;

            bandageFootPosL = new Vector3(0.0017f, 0.0051f, -0.0007f);
            bandageFootRotL = new Vector3(0f, 0f, 0f);

            bandageFootPosR = new Vector3(-0.0019f, 0.0053f, -0.0017f);
            bandageFootRotR = new Vector3(0, 180, 0);
            bandageFootScale = 0.01215f;

            bandageHeadPos = new Vector3(0.0003f, 0.00430f, -0.02030001f);
            bandageHeadRot = new Vector3(0, 180, 0);
            bandageHeadScale = 0.02527233f;

            bandageEyePos = new Vector3(-0.0071f, 0.0005f, -0.0026f);
            bandageEyeRot = new Vector3(0, 0, 0);
            bandageEyeScale = -0.02f;
        }

        if (charType == 2)
        {
            bandageHandPosL = new Vector3(-0.00467f, -0.00042f, -0.0017f);
            bandageHandRotL = new Vector3(0, 0, 108.0542f);

            bandageHandPosR = new Vector3(-0.00484f, 0.00063f, -0.0013f);
            bandageHandRotR = new Vector3(0, 180, -70);
            bandageHandScale = 0.01357f;

            bandageFootPosL = new Vector3(0.0017f, 0.0051f, -0.0007f);
            bandageFootRotL = new Vector3(0f, 0f, 0f);

            bandageFootPosR = new Vector3(-0.0019f, 0.0053f, -0.0017f);
            bandageFootRotR = new Vector3(0, 180, 0);
            bandageFootScale = 0.01215f;

            bandageHeadPos = new Vector3(0.0003f, 0.00430f, -0.02030001f);
            bandageHeadRot = new Vector3(0, 180, 0);
            bandageHeadScale = 0.02527233f;

            bandageEyePos = new Vector3(-0.0071f, 0.0005f, -0.0026f);
            bandageEyeRot = new Vector3(0, 0, 0);
            bandageEyeScale = -0.02f;
        }

        if (charType == 3)
        {
            bandageHandPosL = new Vector3(-0.00467f, -0.00042f, -0.0017f);
            bandageHandRotL = new Vector3(0, 0, 108.0542f);

            bandageHandPosR = new Vector3(-0.00484f, 0.00063f, -0.0013f);
            bandageHandRotR = new Vector3(0, 180, -70);
            bandageHandScale = 0.01357f;

            bandageFootPosL = new Vector3(0.0017f, 0.0051f, -0.0007f);
            bandageFootRotL = new Vector3(0f, 0f, 0f);

            bandageFootPosR = new Vector3(-0.0019f, 0.0053f, -0.0017f);
            bandageFootRotR = new Vector3(0, 180, 0);
            bandageFootScale = 0.01215f;

            bandageHeadPos = new Vector3(0.0003f, 0.00430f, -0.02030001f);
            bandageHeadRot = new Vector3(0, 180, 0);
            bandageHeadScale = 0.02527233f;

            bandageEyePos = new Vector3(-0.0071f, 0.0005f, -0.0026f);
            bandageEyeRot = new Vector3(0, 0, 0);
            bandageEyeScale = -0.02f;
        }

        if (charType == 4)
        {
            bandageHandPosL = new Vector3(-0.00467f, -0.00042f, -0.0017f);
            bandageHandRotL = new Vector3(0, 0, 108.0542f);

            bandageHandPosR = new Vector3(-0.00484f, 0.00063f, -0.0013f);
            bandageHandRotR = new Vector3(0, 180, -70);
            bandageHandScale = 0.01357f;

            bandageFootPosL = new Vector3(0.0017f, 0.0051f, -0.0007f);
            bandageFootRotL = new Vector3(0f, 0f, 0f);

            bandageFootPosR = new Vector3(-0.0019f, 0.0053f, -0.0017f);
            bandageFootRotR = new Vector3(0, 180, 0);
            bandageFootScale = 0.01215f;

            bandageHeadPos = new Vector3(0.0003f, 0.00430f, -0.02030001f);
            bandageHeadRot = new Vector3(0, 180, 0);
            bandageHeadScale = 0.02527233f;

            bandageEyePos = new Vector3(-0.0071f, 0.0005f, -0.0026f);
            bandageEyeRot = new Vector3(0, 0, 0);
            bandageEyeScale = -0.02f;
        }

        if (charType == 5)
        {
            bandageHandPosL = new Vector3(-0.00467f, -0.00042f, -0.0017f);
            bandageHandRotL = new Vector3(0, 0, 108.0542f);

            bandageHandPosR = new Vector3(-0.00484f, 0.00063f, -0.0013f);
            bandageHandRotR = new Vector3(0, 180, -70);
            bandageHandScale = 0.01357f;

            bandageFootPosL = new Vector3(0.0017f, 0.0051f, -0.0007f);
            bandageFootRotL = new Vector3(0f, 0f, 0f);

            bandageFootPosR = new Vector3(-0.0019f, 0.0053f, -0.0017f);
            bandageFootRotR = new Vector3(0, 180, 0);
            bandageFootScale = 0.01215f;

            bandageHeadPos = new Vector3(0.0003f, 0.00430f, -0.02030001f);
            bandageHeadRot = new Vector3(0, 180, 0);
            bandageHeadScale = 0.02527233f;

            bandageEyePos = new Vector3(-0.0071f, 0.0005f, -0.0026f);
            bandageEyeRot = new Vector3(0, 0, 0);
            bandageEyeScale = -0.02f;
        }
        #endregion
    }
    public void Update()
    {
        // Both checks pause the timer; the GUI check reads juingong, so Update relies on Start
        // having run.
        if (isHospitalStep) { return; }
        if (juingong.m_InGUI) { return; }
        curIncreasingTime += Time.deltaTime;
    }
    /// <summary>
    /// Restarts the timer and clears the patient flag, but unlike DoHealing leaves the tint,
    /// temperature and curDiseaseType as they are.
    /// </summary>
    public void StartIncreasingTime()
    {
        curIncreasingTime = 0;
        isPatient = false;
    }
    /// <summary>
    /// Writes the fill colour and fill phase into the shared block and pushes it to this object's
    /// MeshRenderer. Illnesses use a pure colour with phase 0.2, and healing uses white with phase
    /// 0.
    /// </summary>
    public void SetColor(Color tgColor , float phaseVal)
    {
        string propertyName = "_FillColor";
        mpb.SetColor(propertyName, tgColor);
        mpb.SetFloat("_FillPhase", phaseVal);
        GetComponent<MeshRenderer>().SetPropertyBlock(mpb);
    }
    /// <summary>
    /// Marks the body sick with Cold: red tint, temperature 40, a particle, a frown and a sound.
    /// Any later DoDisease call overwrites the recorded type, so DoHealing only sees the latest
    /// illness.
    /// </summary>
    public void DoDiseaseCold()
    {
        SetColor(new Color(1, 0, 0, 1), 0.2f);

        isPatient = true;
        temperature = 40;
        JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.Dodisease, transform.position + new Vector3(0, 0, -4), 2);
        curDiseaseType = DiseasesTypes.Cold;

        juingong.PlayFacialMomentExpression(ExpressionType.Frown);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.DieseaseA);
    }
    /// <summary>
    /// Same steps as DoDiseaseCold, with a green tint, its own particle and sound, and the type
    /// VirusA.
    /// </summary>
    public void DoDiseaseVirusA()
    {
        SetColor(new Color(0, 1, 0, 1), 0.2f);
        isPatient = true;
        temperature = 40;
        JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.DodiseaseB, transform.position + new Vector3(0, 0, -4), 2);
        curDiseaseType = DiseasesTypes.VirusA;
        juingong.PlayFacialMomentExpression(ExpressionType.Frown);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.DieseaseB);
    }
    /// <summary>
    /// Blue tint, particle C and sound C, recorded as VirusB.
    /// </summary>
    public void DoDiseaseVirusB()
    {
        SetColor(new Color(0, 0, 1, 1), 0.2f);
        isPatient = true;
        temperature = 40;
        JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.DodiseaseC, transform.position + new Vector3(0, 0, -4), 2);
        curDiseaseType = DiseasesTypes.VirusB;
        juingong.PlayFacialMomentExpression(ExpressionType.Frown);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.DieseaseC);
    }
    /// <summary>
    /// Differs from DoDiseaseVirusB only in the particle type and in recording VirusD.
    /// </summary>
    public void DoDiseaseVirusD()
    {
        SetColor(new Color(0, 0, 1, 1), 0.2f);
        isPatient = true;
        temperature = 40;
        JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.DodiseaseD, transform.position + new Vector3(0, 0, -4), 2);
        curDiseaseType = DiseasesTypes.VirusD;
        juingong.PlayFacialMomentExpression(ExpressionType.Frown);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.DieseaseC);
    }
    
    /// <summary>
    /// Spawns the hand bandage prefab from the BGHelper singleton under the given body part.
    /// Assigning transform.parent keeps the world pose, so a parent named neither RightHand nor
    /// LeftHand keeps that pose and gets only the hand scale.
    /// </summary>
    public void DoBandageHand(Transform parent)
    {
        var bdg = Instantiate(Singleton<BGHelper>.Instance.BandageHand);
        bdg.transform.name = "BandageHand";
        bdg.transform.parent = parent;
        if (parent.transform.name == "RightHand")
        {
            bdg.transform.localPosition = bandageHandPosR;
            bdg.transform.localRotation = Quaternion.Euler(bandageHandRotR);
        }
        else if(parent.transform.name == "LeftHand")
        {
            bdg.transform.localPosition = bandageHandPosL;
            bdg.transform.localRotation = Quaternion.Euler(bandageHandRotL);
            
        }
        bdg.transform.localScale = Vector3.one * bandageHandScale;
        curBandageList.Add(bdg.transform);
        // The puff is placed at the parent here and in DoBandageFoot, while the head and eye
        // versions use the bandage's own position.
        JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, parent.transform.position + new Vector3(0, 0, -0.2f), 2);
        // A bandage marks only a healthy body, so a later DoHealing still cures an earlier illness.
        if (curDiseaseType == DiseasesTypes.Healthy) curDiseaseType = DiseasesTypes.Bandage;
        juingong.PlayFacialMomentExpression(ExpressionType.Frown);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Swing);
    }

    /// <summary>
    /// Mirrors DoBandageHand with the foot prefab and foot offsets, keyed on the names RightShoes
    /// and LeftShoes.
    /// </summary>
    public void DoBandageFoot(Transform parent)
    {
        var bdg = Instantiate(Singleton<BGHelper>.Instance.BandageFoot);
        bdg.transform.name = "BandageFoot";
        bdg.transform.parent = parent;
        if (parent.transform.name == "RightShoes")
        {
            bdg.transform.localPosition = bandageFootPosR;
            bdg.transform.localRotation = Quaternion.Euler(bandageFootRotR);
        }
        else if (parent.transform.name == "LeftShoes")
        {
            bdg.transform.localPosition = bandageFootPosL;
            bdg.transform.localRotation = Quaternion.Euler(bandageFootRotL);
        }
        bdg.transform.localScale = Vector3.one * bandageFootScale;

        curBandageList.Add(bdg.transform);
        JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, parent.transform.position + new Vector3(0, 0, -0.2f), 2);
        // As with hands, only a healthy body is switched to Bandage, so an illness already
        // recorded is kept.
        if (curDiseaseType == DiseasesTypes.Healthy) curDiseaseType = DiseasesTypes.Bandage;
        juingong.PlayFacialMomentExpression(ExpressionType.Frown);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Swing);
    }

    /// <summary>
    /// Head and eye bandages ignore the parent's name and always take their single pose.
    /// </summary>
    public void DoBandageHead(Transform parent)
    {
        var bdg = Instantiate(Singleton<BGHelper>.Instance.BandageHead);
        bdg.transform.name = "BandageHead";
        bdg.transform.parent = parent;
        bdg.transform.localPosition = bandageHeadPos;
        bdg.transform.localRotation = Quaternion.Euler(bandageHeadRot);
        bdg.transform.localScale = Vector3.one * bandageHeadScale;
        curBandageList.Add(bdg.transform);
        JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, bdg.transform.position + new Vector3(0, 0, -0.2f), 2);
        if (curDiseaseType == DiseasesTypes.Healthy) curDiseaseType = DiseasesTypes.Bandage;
        juingong.PlayFacialMomentExpression(ExpressionType.Frown);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Swing);
    }

    public void DoBandageEye(Transform parent)
    {
        var bdg = Instantiate(Singleton<BGHelper>.Instance.BandageEye);
        bdg.transform.name = "BandageEye";
        bdg.transform.parent = parent;
        bdg.transform.localPosition = bandageEyePos;
        bdg.transform.localRotation = Quaternion.Euler(bandageEyeRot);
        bdg.transform.localScale = Vector3.one * bandageEyeScale;
        curBandageList.Add(bdg.transform);
        JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, bdg.transform.position + new Vector3(0, 0, -0.2f), 2);
        if (curDiseaseType == DiseasesTypes.Healthy) curDiseaseType = DiseasesTypes.Bandage;
        juingong.PlayFacialMomentExpression(ExpressionType.Frown);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Swing);
    }

    /// <summary>
    /// Removes one bandage with a puff, a smile and the healing sound. It leaves curDiseaseType,
    /// isPatient and curBandageList unchanged, so a body marked Bandage stays so until DoHealing
    /// runs.
    /// </summary>
    public void DoHealBandage(Transform bandageTrs)
    {
        JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.ClothesWear, bandageTrs.position + new Vector3(0, 0, -0.2f), 2);
        Destroy(bandageTrs.gameObject);
        juingong.PlayFacialMomentExpression(ExpressionType.Smile);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Healing);
    }

    /// <summary>
    /// The healing particle, smile and sound play on every call, even for a healthy body, and no
    /// bandage objects are removed here.
    /// </summary>
    public void DoHealing()
    {
        JungangJojulja._Instance.m_Particles.CreateParticle(ParticleJongryu.HealingParticle, transform.position + new Vector3(0, 0, -4), 2);
        juingong.PlayFacialMomentExpression(ExpressionType.Smile);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Healing);

        // Only the four illness types restore the white tint, temperature 30, the patient flag and
        // the timer; Healthy and Bandage match no case. Example: DoDiseaseVirusA followed by
        // DoBandageHead keeps VirusA, so this call resets the body before setting Healthy.
        switch (curDiseaseType)
        {
            case DiseasesTypes.Cold:                
                SetColor(new Color(1, 1, 1, 1), 0);
                isPatient = false;
                curIncreasingTime = 0;
                temperature = 30;
                break;

            case DiseasesTypes.VirusA:                
                SetColor(new Color(1, 1, 1, 1), 0);
                isPatient = false;
                curIncreasingTime = 0;
                temperature = 30;
                break;

            case DiseasesTypes.VirusB:
                SetColor(new Color(1, 1, 1, 1), 0);
                isPatient = false;
                curIncreasingTime = 0;
                temperature = 30;
                break;
            case DiseasesTypes.VirusD:
                SetColor(new Color(1, 1, 1, 1), 0);
                isPatient = false;
                curIncreasingTime = 0;
                temperature = 30;
                break;
        }
        curDiseaseType = DiseasesTypes.Healthy;
    }
    
    private System.Collections.IEnumerator DoDiseaseCo()
    {
        yield return null;
    }
}
