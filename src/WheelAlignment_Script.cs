/*
 * Drives a visible wheel from its WheelCollider once the race has started: each frame it snaps the
 * wheel onto the ground under the collider, turns it by steering and spin, then checks sideways
 * slip. Strong slip on a front wheel shows a skid-mark object and asks the grandparent's
 * AudioController for the skid sound. On a rear wheel it spawns a slip effect, whose prefab Start
 * picks per track.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class WheelAlignment_Script : MonoBehaviour
{
	public WheelCollider CorrespondingCollider;
	
	public GameObject SlipPrefab_Avaz;
	
	public GameObject SlipPrefab_Asfalt;
	
	public GameObject skidMarkPrefab;
	
	public bool isFrontWheel;
	
	private float RotationValue;
	
	private Skidmarks skidmarks;
	
	private int lastIndex;
	
	private AudioController sound;
	
	private float skidGroundSpeed;
	
	private GameObject SlipPrefab;
	
	private Vector3 groundSpeed;
	
	private RaycastHit hit;
	
	private Vector3 ColliderCenterPoint;
	
	private WheelHit CorrespondingGroundHit;
	
	
	public WheelAlignment_Script()
	{
		this.lastIndex = 1;
	}
	
	
	public virtual void Start()
	{
		if (this.isFrontWheel)
		{
			this.skidMarkPrefab.SetActive(false);
		}
		// The AudioController is read from the wheel's grandparent, so the wheel must sit two
		// levels below the object that holds it.
		this.sound = (AudioController) this.transform.parent.transform.parent.transform.GetComponent(typeof(AudioController));
		
		// track4 and track5 use SlipPrefab_Asfalt; every other track, including an unset one, uses
		// SlipPrefab_Avaz.
		if (GlobalVars.track == "track4" || GlobalVars.track == "track5")
		{
			this.SlipPrefab = this.SlipPrefab_Asfalt;
		}
		else
		{
			this.SlipPrefab = this.SlipPrefab_Avaz;
		}
	}
	
	
	public virtual void Update()
	{
		if (CountDown.start == true)
		{
			this.ColliderCenterPoint = this.CorrespondingCollider.transform.TransformPoint(this.CorrespondingCollider.center);
			if (Physics.Raycast(this.ColliderCenterPoint, -this.CorrespondingCollider.transform.up, out this.hit, this.CorrespondingCollider.suspensionDistance + this.CorrespondingCollider.radius))
			{
				this.transform.position = this.hit.point + (this.CorrespondingCollider.transform.up * this.CorrespondingCollider.radius);
			}
			else
			{
				this.transform.position = this.ColliderCenterPoint - (this.CorrespondingCollider.transform.up * this.CorrespondingCollider.suspensionDistance);
			}
			
			// Yaw is twice the collider's steer angle, so a 15 degree steer turns the wheel 30
			// degrees; pitch is the accumulated spin.
			this.transform.rotation = this.CorrespondingCollider.transform.rotation * Quaternion.Euler(this.RotationValue, this.CorrespondingCollider.steerAngle * 2, 0);
			// rpm times 6 gives degrees per second (360 / 60); at 100 rpm and a 0.02 s frame the
			// wheel turns 12 degrees.
			this.RotationValue += ((this.CorrespondingCollider.rpm * 6) * Time.deltaTime);
			this.Skidmark();
		}
	}
	
	
	public virtual void Skidmark()
	{
		RaycastHit hit = default(RaycastHit);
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
		
		if (Mathf.Abs(CorrespondingGroundHit.sidewaysSlip) > 0.8f)
		{
			// Velocity of the grandparent's rigidbody at the contact point, expressed in the
			// collider's local axes, so x is the speed across the wheel.
			this.groundSpeed = this.CorrespondingCollider.transform.InverseTransformDirection(this.transform.parent.transform.parent.rigidbody.GetPointVelocity(CorrespondingGroundHit.point));
			// Front wheels need more than 6 of sideways speed for marks. For rear wheels the added
			// 12 makes the check pass whenever SlipPrefab is set, since |x| - 6 + 12 is at least
			// 6.
			this.skidGroundSpeed = Mathf.Abs(this.groundSpeed.x) - 6;
			
			if (isFrontWheel){
				if (skidGroundSpeed > 0 && this.CorrespondingCollider.isGrounded)
				{
					this.skidMarkPrefab.SetActive(true);
					this.sound.StartCoroutine_Auto(this.sound.PlaySound("skid", 0.3f, false));
				}
				else
				{
					// When the wheel is below that speed or airborne, the same call runs with an
					// empty name instead of skid.
					this.sound.StartCoroutine_Auto(this.sound.PlaySound(System.String.Empty, 0.3f, false));
				}
			}
			else
			{
				if (this.SlipPrefab != null && skidGroundSpeed + 12 > 0)
				{
					UnityEngine.Object.Instantiate(this.SlipPrefab, CorrespondingGroundHit.point, Quaternion.identity);
				}
			}
		}
		else
		{
			if (Mathf.Abs(CorrespondingGroundHit.sidewaysSlip) <= 0.75f)
			{
				if (this.isFrontWheel)
				{
					this.skidMarkPrefab.SetActive(false);
				}
			}
		}
	}
	
	
	public virtual void Main()
	{
	}
}
