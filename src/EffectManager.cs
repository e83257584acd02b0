/*
 * Drives two ambient effects under the "WorldPanel" object: a petal particle emitter that switches
 * on and off, and drifting cloud objects. Update does nothing until Init sets bUpdate, because
 * both effects need the panel and emitter that Init looks up. Each effect keeps its own
 * millisecond counter built from Time.deltaTime, and every 10 seconds rolls a 30% chance to start.
 * Petals then emit for a random duration; clouds spawn a random prefab that moves right each frame
 * until it is destroyed near x 18.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pairs a spawned cloud object with the x distance it moves each frame.
/// </summary>
class KCloud
{
	public GameObject go;
	public float speed;
	
	public KCloud(GameObject _go, float _speed)
	{
		go = _go;
		speed = _speed;
	}
}

public class EffectManager : MonoBehaviour
{
	#region petal variable
	
	const float fPetalCreateTime		= 10000.0f; //10 seconds creation time
	const float fPetalCreateRandom		= 30.0f;//30%
	
	private static EffectManager s_instance;
	private bool bUpdate;
	private ParticleEmitter petalParticleEmitter;
	private float fPetalStartTime;
	private float fPetalDurationTime;
	private EFFECT_STATE ePetalState;
	#endregion
	
	#region cloud variable
	const float fCloudCreateTime		= 10000.0f; //10 seconds creation time
	const float fCloudCreateRandom		= 30.0f;//30%
	public float fCloudSpeedMin			= 0.001f;
	public float fCloudSpeedMax			= 0.01f;
	
	private float fCloudStartTime;
	private GameObject worldPanel;
	private List<KCloud> arrCloud = new List<KCloud>();
	#endregion
	
	
	
	
	//---------------------------------------------------------------------------------------
	public static EffectManager instance {
		get {
			// Searches the scene on first use and caches the result; if no EffectManager exists,
			// it stays null and the search repeats on the next call.
			if(null == s_instance){
				s_instance = GameObject.FindObjectOfType(typeof(EffectManager))as EffectManager;
				if(null == s_instance && BuildVersion.ISVERSION(256)){
					Debug.Log("Fail to get EffectManager Instance");
				}
			}
			return s_instance;
		}
	}
	
	
	
	public void Init()
	{
		// Setup runs only once, guarded by bUpdate; the petal prefab is parented to WorldPanel
		// with emission off until a roll succeeds.
		if(!bUpdate){
			GameObject petalPrf = GameManager.instance.LoadPrefap("Effect/petal_EFT_Prefab");
			worldPanel = GameObject.Find("WorldPanel");
			petalPrf.transform.parent = worldPanel.transform;
			petalParticleEmitter = petalPrf.GetComponent("ParticleEmitter") as ParticleEmitter;
			petalParticleEmitter.emit = false;
			
			fCloudStartTime = fPetalStartTime = TSUtil.NowMillisecondsTime ();  
			bUpdate = true;
		}
	}
	
	void Update()
	{
		if(bUpdate){
			UpdatePetal();
			UpdateCloud();
		}
	}
	
	
	//---------------------------------------------------------------------------------------
	void UpdatePetal()
	{
		// Converts to milliseconds to match the constants; at 60 fps each frame adds about 16.7.
		fPetalStartTime += Time.deltaTime * 1000.0f;
		switch(ePetalState)
		{
		case EFFECT_STATE.NONE:
			if(fPetalStartTime > fPetalCreateTime){
				// Range(0,100) returns 0 to 99, so 30 > pro passes for 30 of the 100 values.
				int pro = Random.Range(0,100);
				if(fPetalCreateRandom > pro){
					pro = Random.Range(0,100);
					// Values 61 to 99 give 30 s, 31 to 60 give 20 s, and 0 to 30 give 10 s.
					if(pro > 60){
						fPetalDurationTime = 30000.0f;
					}else if(pro > 30){
						fPetalDurationTime = 20000.0f;
					}else{
						fPetalDurationTime = 10000.0f;
					}
					ePetalState = EFFECT_STATE.PETAL_LOOP;
					petalParticleEmitter.emit = true;
				}
				// Resets even after a failed roll, so the next attempt is a full 10 seconds away.
				fPetalStartTime = 0;
			}
			break;
		case EFFECT_STATE.PETAL_LOOP:
			if(fPetalStartTime > fPetalDurationTime){
				fPetalStartTime = 0;
				ePetalState = EFFECT_STATE.NONE;
				petalParticleEmitter.emit = false;
			}
			break;
		}
	}
	
	void UpdateCloud()
	{
		for(int i=0;i<arrCloud.Count ;i++){
			KCloud kc = arrCloud[i];
			if(null != kc && null != kc.go){
				// The step is per frame and not scaled by deltaTime; at speed 0.01 and 60 fps a
				// cloud moves 0.6 units a second.
				if(kc.go.transform.position.x + kc.speed < 18.0f){
					kc.go.transform.position = Variable.GetVector3(kc.go.transform.position.x + kc.speed, kc.go.transform.position.y , kc.go.transform.position.z );
				}
				else{
					Object.DestroyObject(kc.go); kc.go = null; kc = null;
					arrCloud.RemoveAt(i);
				}
			}
			else{
				// Entries whose object is already gone are dropped from the list.
				if(null != kc){
					kc.go = null;
					kc = null;
				}
				arrCloud.RemoveAt(i);
			}
		}
		
		fCloudStartTime += Time.deltaTime * 1000.0f;
		if(fCloudStartTime > fCloudCreateTime){
			int pro = Random.Range(0,100);
			if(fCloudCreateRandom > pro){
				pro = Random.Range(0,100);
				int rtype = -1;
				// Values 76 to 99 pick cloud1, 51 to 75 cloud2, 26 to 50 cloud3 and 0 to 25
				// cloud4, since rtype+1 names the prefab.
				if(pro > 75) rtype = 0;
				else if(pro > 50) rtype = 1;
				else if(pro > 25) rtype = 2;
				else rtype = 3;
				float rangeY = Random.Range(-4.0f,4.0f);
				
				// Spawns at x -1.5 with a random height between -4 and 4 and z -600.
				GameObject CloudPrf = GameManager.instance.LoadPrefap("Effect/cloud" + (rtype+1) + "_EFT_Prefab",Variable.GetVector3( -1.5f, rangeY, -600) , Quaternion.Euler(0f,0f,0f) );
				CloudPrf.transform.parent = worldPanel.transform;
				
				float speed = Random.Range(fCloudSpeedMin,fCloudSpeedMax);
				arrCloud.Add( new KCloud(CloudPrf, speed) );
			}
			fCloudStartTime = 0;
		}
		
	}
}
