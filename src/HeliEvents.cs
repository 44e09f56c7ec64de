/*
 * Drives a helicopter drop-off. StartLanding fires the "Start Landing" trigger after one second of
 * scaled time, and the camera methods hand the view from cam1 to cam2 to cam3. DropMembers calls
 * BusScript.EnableMembersPick(1) and turns cam3 off, and GoBackHeli disables the Animator and
 * enables bezierMove in its place.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SWS;

public class HeliEvents : MonoBehaviour
{
    public GameObject cam1, cam2, cam3;
    public Animator HeliAnimator;
    
    public void StartLanding()
    {
        StartCoroutine(LandingStarted());
    }   //end of func

    IEnumerator LandingStarted()
    {
        yield return new WaitForSeconds(1);
        HeliAnimator.SetTrigger("Start Landing");
    }   //end of enumerator

    public void TurnOnCam2()
    {
        cam1.SetActive(false);
        cam2.SetActive(true);
    }   //end of func

    public void TurnOnCam3()
    {
        cam1.SetActive(false);
        cam2.SetActive(false);
        cam3.SetActive(true);
    }   //end of func

    public void DropMembers()
    {
        BusScript.instance.EnableMembersPick(1);
        cam3.SetActive(false);
    }   //end of func
    
    public void GoBackHeli()
    {
        GetComponent<Animator>().enabled = false;
        GetComponent<bezierMove>().enabled = true;
    }   //end of func
}
