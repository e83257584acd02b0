/*
 * Carries an untyped data value on a GameObject through a settable property.
 */
using UnityEngine;

using DataMng;

public class Object_Data : MonoBehaviour {
	
	public object data { get; set; }
	
	void OnEnable () {
		 
	}
}
