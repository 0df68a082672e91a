/*
 * Only stores per-car settings with no behaviour of its own: four wheel colliders, gear ratios and
 * current gear, engine torque and RPM limits with defaults, a center-of-mass transform, audio
 * clips, linked scene objects, a top speed and a name string.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CarProps : MonoBehaviour {

    //
    // Fields
    //
    
    
    public WheelCollider FrontLeftWheel;
    public WheelCollider FrontRightWheel;
    public WheelCollider BackLeftWheel;
    public WheelCollider BackRightWheel;
    public float[] GearRatio;
    public int CurrentGear;
    public float EngineTorque = 600.0F;
    public float MaxEngineRPM = 3000.0F;
    public float MinEngineRPM = 1000.0F;
    public Transform centerOfMass;
    public AudioClip startEngine;
    public AudioClip engine;
    public AudioClip carCrash;
    public AudioClip carHit;
    public GameObject korpus;
    public GameObject shadow;
    public int maxSpeed;
    public GameObject gun;
    public GameObject character;
    public GameObject colider;
    public String carName;
}
