/*
 * Declares an empty Unity component with no fields or behaviour of its own.
 */
using U3DXT.Utils;
using JsonExSerializer; 
using UnityEngine;

public class ScarecrowScript : MonoBehaviour {

}
