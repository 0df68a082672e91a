/*
 * Keeps this object at the contact point under a wheel collider each frame, and shows or hides a
 * skid-mark object according to the wheel's sideways slip.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class SkidMarks : MonoBehaviour
{
    public WheelCollider CorrespondingCollider;

    public GameObject skidMarkPrefab;
    
    public virtual void Start()
    {
        // Starts hidden, so marks appear only after the first strong slip.
        this.skidMarkPrefab.gameObject.active = false;
    }
    
    
    public virtual void Update()
    {
        RaycastHit hit = default(RaycastHit);
        // The ray starts at the collider's centre in world space and reaches suspension distance
        // plus radius; a miss places the object at full suspension drop instead.
        Vector3 ColliderCenterPoint = this.CorrespondingCollider.transform.TransformPoint(this.CorrespondingCollider.center);
        if (Physics.Raycast(ColliderCenterPoint, -this.CorrespondingCollider.transform.up, out hit, this.CorrespondingCollider.suspensionDistance + this.CorrespondingCollider.radius))
        {
            this.transform.position = hit.point + (this.CorrespondingCollider.transform.up * this.CorrespondingCollider.radius);
        }
        else
        {
            this.transform.position = ColliderCenterPoint - (this.CorrespondingCollider.transform.up * this.CorrespondingCollider.suspensionDistance);
        }
        
        WheelHit CorrespondingGroundHit = default(WheelHit);
        this.CorrespondingCollider.GetGroundHit(out CorrespondingGroundHit);
        
        // The thresholds form hysteresis: marks turn on above 0.8 and off at 0.75 or below, and
        // between the two the previous state holds, so slip near one threshold doesn't flicker.
        if (Mathf.Abs(CorrespondingGroundHit.sidewaysSlip) > 0.8f)
        {
            this.skidMarkPrefab.gameObject.active = true;
        }
        else
        {
            if (Mathf.Abs(CorrespondingGroundHit.sidewaysSlip) <= 0.75f)
            {
                this.skidMarkPrefab.gameObject.active = false;
            }
        }
    }
    
    
    public virtual void Main()
    {
    }
}
