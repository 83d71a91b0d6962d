/*
 * Flies a decorative bird in a straight line at Speed, turning about the vertical axis at r_speed,
 * and makes it circle near the player. Every 21 frames Update measures the player distance. Within
 * 30 units it runs a one-time turn coroutine, then sets a 60 second orbit at R_speed in the
 * opposite direction. Past 150 units the bird is destroyed, and orbit turning stops when
 * orbitTimer runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Survival
{
    public class Bird : MonoBehaviour
    {
        public float Speed = 10f;
        public float R_speed = 20f;
        public float ToOrbitAngle = 45f;
        private float speed;
        private float r_speed;
        private float toOrbitAngle;
        private int distCheckFrames;
        private float orbitTimer;
        private float dist;
        private bool flyAround;
        private bool onOrbit = false;
        private bool orbitCor = false;
        private Vector3 dir;
        public Animation anim;
        private float animTimer;

        // Start is called before the first frame update
        void Start()
        {
            r_speed = 0;
            speed = Speed;
            toOrbitAngle = ToOrbitAngle;
            // Picks +1 or -1 on the y axis, which fixes the initial turn direction.
            int i = Random.Range(0, 2);
            if (i == 0) i = -1;
            dir = new Vector3(0, i, 0);
        }

        // Update is called once per frame
        void Update()
        {
            animTimer += Time.deltaTime;
            // Every 5 seconds it cross-fades to flying or gliding with equal chance.
            if(animTimer>5)
            {
                int i = Random.Range(0, 2);
                if (i == 1)
                    anim.CrossFade("eagleFlying");
                else anim.CrossFade("eagleGliding");
                animTimer = 0;
            }

            transform.Rotate(dir * r_speed * Time.deltaTime);
            transform.position += transform.forward * Time.deltaTime * speed;

            distCheckFrames++;
            // The counter reaches 21 before the check fires, so the distance test and the r_speed
            // decay run once per 21 frames.
            if (distCheckFrames > 20)
            {
                dist = Vector3.Distance(transform.position, GameManager.Instance.player.transform.position);
                if (dist < 30)
                {
                    if (!onOrbit && !orbitCor)
                    {
                        StartCoroutine(IEntryIntoOrbit());
                    }

                    if (!flyAround && onOrbit)
                    {
                        r_speed = R_speed;
                        dir = -dir;
                        flyAround = true;
                        orbitTimer = 60;
                    }

                    else if (r_speed - Time.deltaTime > 0)
                    {
                        // After the orbit has started, r_speed falls by one frame's time per check
                        // and is never taken to zero or below here.
                        r_speed -= Time.deltaTime;
                    }
                }

                if (dist > 150)
                {
                    Evade();
                }

                distCheckFrames = 0;
            }

            if (orbitTimer > 0)
            {
                orbitTimer -= Time.deltaTime;
                if (orbitTimer <= 0)
                {
                    r_speed = 0;
                }
            }
        }

        IEnumerator IEntryIntoOrbit()
        {
            orbitCor = true;
            r_speed = R_speed;
            dir = -dir;

            do
            {
                // Uses up toOrbitAngle in degrees turned. At default values, 45 / 20 gives about
                // 2.25 seconds of turning. The angle is not restored and onOrbit stays true
                // afterwards, so this runs at most once per bird.
                toOrbitAngle -= r_speed * Time.deltaTime;
                yield return null;
            } while (toOrbitAngle > 0);

            onOrbit = true;
            orbitCor = false;
        }

        void Evade()
        {
            Destroy(gameObject);
        }
    }
}
