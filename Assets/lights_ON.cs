/*
 * Fades child lights and emissive materials in along LightCurve. Start caches each light's
 * intensity and darkens the non-directional lights and the "ilum"-tagged emissions.
 * Lights_ON(true) starts Update's timer, which runs until the curve's last key. Lights_ON(false)
 * darkens everything again, and the timer is cleared on the next frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class lights_ON : MonoBehaviour {
	public Light[] lights;
	private float[] intens;
	public List<Transform> I_mat;
	public AnimationCurve LightCurve;
	private struct LightData{
		private float intens;
	}

	private float maxTime;
	private float maxValue;
	private float timecounter;
	public bool active;
	// Use this for initialization
	void Start () {
		lights = GetComponentsInChildren<Light>();
		Transform [] transforms = GetComponentsInChildren<Transform>();
		foreach (Transform tran in transforms) {
			if(tran.tag == "ilum"){
				tran.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.black);
				I_mat.Add(tran);
			}
		}

		intens = new float[lights.Length];
		int c=0;
		foreach(Light l in lights){
			
			intens[c] = l.intensity;
			c++;
			if(l.type != LightType.Directional)
				l.intensity = 0f;
		}

		// The curve needs at least one key. Its value at the last key is the 100% reference for
		// scaling.
		maxTime = LightCurve.keys[LightCurve.length-1].time;
		maxValue = LightCurve.Evaluate(maxTime);
	}

	private void LightOff(){
		active = false;
		foreach(Light l in lights){
			
			if(l.type != LightType.Directional)
				l.intensity = 0f;
		}
		foreach(Transform i in I_mat)
			i.GetComponent<Renderer>().material.SetColor("_EmissionColor", Color.black);
	}
	
	public void Lights_ON(bool on){
		Debug.Log ("lights "+on);

		if (on) {

			active =true;
		
		} else {
			LightOff();
		}

	}

	void Update(){
		if(!active)
			timecounter = 0f;
		
		if (active && timecounter<maxTime) {

			
			timecounter += Time.deltaTime;
			int c=0;
			foreach(Light l in lights){
				// Directional lights are skipped, but c still advances so that intens stays
				// aligned with lights.
				if(l.type == LightType.Directional){
					c++;
					continue;
				}
				
				// The ±0.2 s jitter makes the lights flicker. Example: a curve value of half
				// maxValue gives ii = 50, so the light runs at half its cached intensity.
				float ii = LightCurve.Evaluate(timecounter+Random.Range(-0.2f,0.2f))*100/maxValue;
				float intensity = intens[c]*ii/100;
				l.intensity = intensity;
				c++;
			}

			foreach(Transform i in I_mat){
				float ii = LightCurve.Evaluate(timecounter+Random.Range(-0.2f,0.2f))*100/maxValue;
				float intensity = 1f*ii/100;
				i.GetComponent<Renderer>().material.SetColor("_EmissionColor",Color.Lerp(Color.black, Color.white, intensity));
			}

		}
	}

	public void SetCurve(AnimationCurve curve){
		// maxTime and maxValue are still those computed from the curve set in Start.
		LightCurve = curve;
	}
}
