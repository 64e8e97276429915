/*
 * Declares a MonoBehaviour whose Start and Update methods have empty bodies.
 */
using UnityEngine;
using System.Linq;

public class PowerUpControl : MonoBehaviour{
    
    // ===========================================================
    // Methods for/from SuperClass/Interfaces
    // ===========================================================
     void Start(){}

     void Update (){}
}
