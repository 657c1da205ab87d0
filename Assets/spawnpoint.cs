/*
 * Keeps at most one MOB instance alive. It loads the prefab from Resources at mobPath and spawns a
 * copy after Timer seconds whenever none exists, handing it target; with destroyMob, a dead
 * instance is removed after a delay.
 */
using UnityEngine;

public class spawnpoint : MonoBehaviour {

    public GameObject MOB;

    private float TimerCount;
    public string mobPath = "MOB";
    public float Timer = 10;

    public Transform target;

    public GameObject mobInstance;
	
	void Start () {

        // Saves the configured interval, because Timer itself is used as the running countdown.
        TimerCount = Timer;
        if (target != null)
        {
            target.tag = "Player";
        }
        MOB = Resources.Load(mobPath) as GameObject;
       
	}

    public bool destroyMob;
    private float deattimer;
	void Update () {
        Timer -= Time.deltaTime;
        // Timer keeps falling while a mob lives, so a replacement appears on the first frame after
        // the old instance is gone.
        if (Timer < 0 && mobInstance == null)
        {
            GameObject MOBii = Instantiate(MOB, transform.position, transform.rotation);
            if (target != null)
            {
                MOBii.GetComponent<MobMovement>().target = target;
                MOBii.GetComponent<MobMovement>().getTargetAtStart = true;
            }
            mobInstance = MOBii;
            Timer = TimerCount;
        }

        if(mobInstance != null)
        {
            if(destroyMob)
            {
                if(mobInstance.GetComponent<MobMovement>().DEATH == true)
                {
                    // Rises by 1/50 per second while DEATH holds, so a dead mob is destroyed about
                    // 50 seconds later.
                    deattimer += Time.deltaTime / 50f;
                    if (deattimer >= 1)
                    {
                        Destroy(mobInstance);
                        deattimer = 0;
                    }
                }
            }
        }
	}
}
