using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Swings rotateObj open when an object tagged Player enters the trigger and back when it leaves.
/// It turns 6 degrees per physics step for 20 steps, so 120 degrees each way. isOpen stops a second
/// enter or exit from turning it again.
/// </summary>
public class Door : MonoBehaviour
{
    public Transform rotateObj;
    bool isOpen;

    private void OnTriggerEnter(Collider other)
    {
        if(!isOpen && other.tag== "Player")
        {
            OpenDoor();

        }
    }

    private void OnTriggerExit(Collider other)
    {
        
        if (isOpen && other.tag == "Player")
        {
            
            CloseDoor();
        }
    }
    void OpenDoor()
    {
        StartCoroutine(IRotate(6));
        isOpen = true;
    }

    void CloseDoor()
    {
        StartCoroutine(IRotate(-6));
        isOpen = false;
    }

    IEnumerator IRotate(int dir)
    {
        for(int i = 0; i < 20; i++)
        {
            rotateObj.Rotate(new Vector3(0, dir, 0));
            yield return new WaitForFixedUpdate();
        }
    }

}
