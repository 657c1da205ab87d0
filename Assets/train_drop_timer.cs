/*
 * Starts a countdown of AmountTime seconds when a PC collider enters. When it runs out, it sets
 * DEATH on the PC, points the camera at CAM_SNAP and TRAIN_DROP and calls QUEST_CALLS.drop_train.
 */
using UnityEngine;

public class train_drop_timer : MonoBehaviour {

    public float timer;
    public float AmountTime = 15;
	void LateUpdate () {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }

        if (timer < 0)
        {
            PC._mytransform.GetComponent<PC>().DEATH = true;
            HackAndSlashCamera.ALT_POS = GameObject.Find("CAM_SNAP");
            HackAndSlashCamera.flw_trg = GameObject.Find("TRAIN_DROP").transform;

            QUEST_CALLS.drop_train();
            // Setting exactly 0 stops both branches until the next entry restarts the countdown.
            timer = 0;
        }

	}

    void OnTriggerEnter(Collider col)
    {
        if (col.GetComponent<PC>() != null)
        {
            timer = AmountTime;
        }
    }
}
