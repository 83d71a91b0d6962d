/*
 * Grows a plant mesh from zero to full scale in ten-second steps and, once grown, spawns a fruit
 * every fruit_cd seconds around spawnCenter. StartGrow must be called for a new plant. SetData
 * restores a saved plant, restarting growth from zero when it was not yet grown, since only the
 * grown flag is saved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    [System.Serializable]
    public class PlantData
    {
        public ItemType itemType;
        public bool isGrown;
    }

    public class Plant : MonoBehaviour
    {
        public ItemType itemType;
        public GameObject mesh;
        public GameObject fruit;
        public Transform spawnCenter;
        public float growing_time;
        public float fruit_radius;
        public float fruit_cd;
        float cd;
        public bool GenerateOnCircle;
        public bool GenerateInCircle;
        float currentMeshScale;
        float grow_speed;
        bool isGrown;

        // Start is called before the first frame update
        void Start()
        {
            cd = fruit_cd;
        }

        public void StartGrow()
        {
            cd = fruit_cd;
            currentMeshScale = 0;
            mesh.transform.localScale = new Vector3(currentMeshScale, currentMeshScale, currentMeshScale);
            grow_speed = 1 / growing_time;
            StartCoroutine(StartGrowing());
        }

        IEnumerator StartGrowing()
        {
            // Growth advances once per 10 s, so growing_time is split into growing_time / 10
            // steps. With 60 that is six steps of 1/6 each: the scale reaches 1 at 50 s and
            // isGrown is set at 60 s.
            float steps = growing_time / 10;
            float scaleStep = 1 / steps;
            do
            {
                currentMeshScale += scaleStep;
                // A fractional step count overshoots: 45 gives 4.5 steps of about 0.22, which run
                // five rounds and reach a scale of about 1.11, clamped to 1.
                if (currentMeshScale > 1)
                {
                    currentMeshScale = 1;
                }
                mesh.transform.localScale = new Vector3(currentMeshScale, currentMeshScale, currentMeshScale);

                steps--;
                yield return new WaitForSeconds(10);
            } while (steps > 0);
            isGrown = true;
        }

        // Update is called once per frame
        void Update()
        {
            if (isGrown)
            {
                cd -= Time.deltaTime;
                // cd starts at fruit_cd, so the first fruit comes one full interval after growth
                // completes.
                if (cd < 0)
                {
                    cd = fruit_cd;
                    Vector3 pos = spawnCenter.position;
                    // Fruit lands on the circle rim at exactly fruit_radius, or otherwise anywhere
                    // inside that disc; it always keeps spawnCenter's height.
                    if (GenerateOnCircle)
                    {
                        float rn = UnityEngine.Random.Range(0, 2 * 3.14f);
                        Vector3 B = new Vector3(
                            fruit_radius * Mathf.Sin(rn) + pos.x,
                            pos.y,
                            fruit_radius * Mathf.Cos(rn) + pos.z);
                        Instantiate(fruit, B, spawnCenter.rotation);
                    }
                    else
                    {
                        Vector2 rn = UnityEngine.Random.insideUnitCircle;
                        Vector3 B = new Vector3(
                           rn.x * fruit_radius + pos.x,
                           pos.y,
                           rn.y * fruit_radius + pos.z);
                        Instantiate(fruit, B, spawnCenter.rotation);
                    }
                }
            }
        }

        public PlantData GetData()
        {
            PlantData plantData = new PlantData();
            plantData.isGrown = isGrown;
            plantData.itemType = this.itemType;
            return plantData;
        }

        public void SetData(PlantData plantData)
        {
            isGrown = plantData.isGrown;
            // A grown plant is not rescaled here, so its mesh keeps the scale it was instantiated
            // with.
            if(!isGrown)
            {
                StartGrow();
            }
        }
    }
}
