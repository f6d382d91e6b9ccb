/*
 * Declares a MonoBehaviour whose Start and Update have empty bodies, so it adds no behavior.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;

public class PlanetMover : MonoBehaviour
{
    #region Inspector

    #endregion

    #region Private properties

    #endregion

 

    void Start()
    {
       
    }

    void Update()
    {
        

    }
}
