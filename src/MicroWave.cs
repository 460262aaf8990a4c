using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MicroWave : MonoBehaviour
{
    public Transform lightImg;

    public bool isOn = false;

    public MicrowaveDoor microWaveDoor;

    public MicroWaveButton microButton;

    public Transform holder;


    public void DoMicrowave()
    {
        // A tap does nothing while the door is open; a tap during a run starts it over.
        if (!microWaveDoor.isOpen)
        {
            StopAllCoroutines();
            StartCoroutine(DoMicrowaveCo());
        }
    }


    public void DoCook()
    {
        if (holder.transform.childCount != 0)
        {
            for (int i = 0; i < holder.childCount; i++)
            {
                // Only children with PantryFood are cooked. Food without ParticleCook gets a smoke
                // particle attached, and food that has one is switched to cooling.
                if (holder.GetChild(i).transform.GetComponent<PantryFood>() != null)
                {
                    if (holder.transform.GetChild(i).GetComponentInChildren<ParticleCook>(true) == null)
                    {

                        JungangJojulja._Instance.m_Particles.CreateLocalParticle(ParticleJongryu.CookSmoke, holder.transform.GetChild(i), false);
                    }
                    else
                    {
                        holder.transform.GetChild(i).GetComponentInChildren<ParticleCook>(true).SetCooling();

                    }
                }
            }
        }


    }

    IEnumerator DoMicrowaveCo()
    {
        // The button image, the light and isOn stay active for the 2 s run.
        microButton.btnImg.gameObject.SetActive(true);
        lightImg.gameObject.SetActive(true);
        isOn = true;
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.MicrowaveIng);
        yield return new WaitForSeconds(2);
        lightImg.gameObject.SetActive(false);
        isOn = false;
        microButton.btnImg.gameObject.SetActive(false);

        // Cooking is applied only after the 2 s run ends, and the door opens after that (one left
        // open during the run stays open).
        DoCook();
        if (!microWaveDoor.isOpen) microWaveDoor.PushDoor();
        yield return null;

    }



}
