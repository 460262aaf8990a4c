/*
 * Places pointNum markers along lineLen from rootTrs at start. Each frame it moves them vertically
 * along Perlin noise to draw a scrolling line graph, and a press plays a sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class RingerGraph : BaneungMulchae {

    public GameObject linePoint;
    public float lineLen;
    public int pointNum;
    public Transform rootTrs;
    List<Transform> pointLst; 
    float tempTime = 0;
       

    public void Start()
    {
        pointLst = new List<Transform>();
        for (int i = 0; i < pointNum; i++)
        {
            // Points are spaced lineLen / pointNum apart. For example, lineLen 5 and pointNum 10
            // give a spacing of 0.5, with the last point at 4.5.
            Vector3 vectorPos = rootTrs.position + new Vector3((lineLen / pointNum) * i, 0, 0);
            GameObject go = Instantiate(linePoint, vectorPos, Quaternion.identity);
            go.transform.SetParent(rootTrs);
            pointLst.Add(go.transform);
        }
    }

    public void Update()
    {
        tempTime += Time.deltaTime * 6;
        for (int i = 0; i < pointNum; i++)
        {
            // Noise in 0 to 1, scaled by 0.5, keeps each point about 0 to 0.5 above rootTrs.
            // Neighbouring points sample 0.09 apart in the noise, and tempTime grows 6 per second,
            // which scrolls the wave.
            pointLst[i].position = new Vector3(pointLst[i].position.x, (Mathf.PerlinNoise(0, ((i * 0.3f) + tempTime) * 0.3f) * 0.5f) + rootTrs.position.y , pointLst[i].position.z);
        }
    }

    public override void ActionDown(Vector3 mousePosition)
    {
        base.ActionDown(mousePosition);
        JungangJojulja._Instance.m_Sounds.PlayOneShot(SoriJongryu.Beef);
    }
}
