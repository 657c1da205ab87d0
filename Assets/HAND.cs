/*
 * Lets the player grab this object. A prompt parented here shows while the player is in the
 * trigger, and holding Interact points the right-hand IK here, then keeps the object at the hand.
 */
using UnityEngine;
using TeamUtility.IO;

public class HAND : MonoBehaviour
{

	GameObject notification;



	void Start()
	{

		if(notification == null)
		{
			notification = Instantiate(Resources.Load("NOTIFICATION") as GameObject,
			                              transform.position,
			                              Quaternion.identity);

			notification.transform.parent = transform;
		}

	}


	void Update () 
	{
	}

	void OnTriggerStay(Collider col)
	{

		if (col.GetComponent<PC> () != null && notification != null) 
		{
	
			notification.GetComponent<NotificationController>().Show(true);

				if (InputManager.GetButton ("Interact", PlayerID.One)) 
			{
					notification.GetComponent<NotificationController>().Hide();

					if(transform.root.GetComponent<settup_rigids>() == null)
					{
						// settup_rigids is added to the root only once, with DRAG 10.
						transform.root.gameObject.AddComponent<settup_rigids>().DRAG = 10;
					}

					col.GetComponent<PC>().handRotation = false;
					col.GetComponent<PC>().IK_Rhand = transform;
					// At 3 per second the weight exceeds 1 after about a third of a second. It is
					// then clamped to 1 and passes 1 again on the next step, so the object snaps
					// to the hand each step.
					col.GetComponent<PC>().Rhand_weight += Time.deltaTime * 3;

					if (col.GetComponent<PC>().Rhand_weight > 1) 
					{
						transform.position = col.GetComponent<PC> ().right_hand.position;
						col.GetComponent<PC>().Rhand_weight = 1;
					}
			}

		}
	}

	void OnTriggerExit(Collider col)
	{
		if (col.GetComponent<PC> () != null) 
		{
			notification.GetComponent<NotificationController>().Deactivate();
		}
	}
}
