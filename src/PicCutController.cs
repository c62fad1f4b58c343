/*
 * Declares a component with no members, so it adds no behaviour.
 */
using UnityEngine;

public class PicCutController : MonoBehaviour {
	
  
}
