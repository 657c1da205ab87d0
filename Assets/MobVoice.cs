/*
 * Loads five mob sound clips at start and plays them by name on this object's AudioSource. The
 * clips come from the gunman sound folder when MobMovement's GUNMAN flag is set, otherwise from
 * the plain Sound folder. A looping breath sound starts right after loading.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;



public class MobVoice : MonoBehaviour 
{
	
	
	public List<AudioClip> mobsounds = new List<AudioClip>();
	/// <summary>
	/// These names are both the resource file names and the keys that MAKE_SOUND compares with
	/// clip.name, so renaming an asset stops it from matching.
	/// </summary>
	List<string> mobVoices = new List<string>
	{
		"monster_roar",
		"monster_roar1",
		"monster_eat",
		"monster_breath",
		"monster_run"

	};
	Animator anim;

	

	
	void Start () {

		
		anim = this.transform.GetComponent<Animator>();
		if(!this.transform.GetComponent<MobMovement>().GUNMAN)
		{
		for(int p =0;p < mobVoices.Count;p++)
		{
			mobsounds.Add((Resources.Load("Sound/"+mobVoices[p]) as AudioClip));
		}
		}
		else
		{
			for(int p =0;p < mobVoices.Count;p++)
			{
				mobsounds.Add((Resources.Load("Sound/gunman/"+mobVoices[p]) as AudioClip));
			}
		}

		MAKE_SOUND("monster_breath",false,true);
	}

	/// <summary>
	/// Stops the source first, then plays the clip whose name equals soundname. A name with no
	/// match leaves the source silent, and when playOneShot is true the loop flag has no effect.
	/// </summary>
	public void MAKE_SOUND(string soundname, bool playOneShot, bool loop)
	{
		
		this.transform.GetComponent<AudioSource>().Stop();
		for(int r = 0;r < mobsounds.Count;r++)
		{
			if(mobsounds[r].name == soundname)
			{
				if(playOneShot)
				{
					this.transform.GetComponent<AudioSource>().PlayOneShot(mobsounds[r]);
				}
				else
				{
					this.transform.GetComponent<AudioSource>().clip = mobsounds[r];
					this.transform.GetComponent<AudioSource>().Play();
					this.transform.GetComponent<AudioSource>().loop = loop;
				}
			}
			}
	}
	

	
 }
