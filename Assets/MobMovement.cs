using UnityEngine;

/// <summary>
/// Sends the mob's NavMeshAgent after its target, or after _primaryTarget while _PR_TRG_TM runs.
/// Near a target tagged Player it attacks; hits take health and at zero the mob dies.
/// </summary>
public class MobMovement : MonoBehaviour {
	public Transform target;
	public bool getTargetAtStart;
	public bool DEATH;
	public bool attack;
	public bool GUNMAN;
	public bool _stop_attack;
	public float punch_from_back;
	public Transform MYHEAD;
	public int health = 3;
	public float attack_distance = 1.5f;
	public static Transform _primaryTarget;
	public static float _PR_TRG_TM;
	static int _PR_TRG_frame;
	UnityEngine.AI.NavMeshAgent agent;
	Animator anim;

	void Start () {
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		anim = GetComponent<Animator>();
		if (getTargetAtStart && target != null) {
			agent.SetDestination(target.position);
		}
	}

	void Update () {
		if (DEATH) {
			agent.enabled = false;
			return;
		}
		if (punch_from_back > 0) {
			punch_from_back -= Time.deltaTime;
		}
		if (_PR_TRG_TM > 0) {
			// The draw is shared by every mob, so only the first mob each frame counts it down.
			if (_PR_TRG_frame != Time.frameCount) {
				_PR_TRG_frame = Time.frameCount;
				_PR_TRG_TM -= Time.deltaTime;
			}
			if (_primaryTarget != null) {
				agent.SetDestination(_primaryTarget.position);
			}
		} else if (target != null) {
			agent.SetDestination(target.position);
		}
		// A punch stops the attack for this frame; the mob attacks again while the player is near.
		attack = !_stop_attack && target != null && target.tag == "Player" && Vector3.Distance(target.position, transform.position) < attack_distance;
		_stop_attack = false;
		anim.SetBool("attack", attack);
	}

	public void INJURY_MOB(int hit){
		if (DEATH) return;
		health -= 1;
		GetComponent<MobVoice>().MAKE_SOUND("monster_roar", true, false);
		if (health <= 0) {
			DEATH = true;
			attack = false;
			anim.SetBool("attack", false);
			anim.SetBool("death", true);
		}
	}
}
