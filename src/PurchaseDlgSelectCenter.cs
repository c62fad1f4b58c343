/*
 * Each frame, repositions a row of four check boxes. The first active box, checked in order 1 to
 * 4, decides the x position of itself and every later box; y and z are kept.
 */
using UnityEngine;

public class PurchaseDlgSelectCenter : MonoBehaviour
{
public GameObject CheckBox1;
public GameObject CheckBox2;
public GameObject CheckBox3;
public GameObject CheckBox4;

// Update is called once per frame
void Update()
{
	// Uses activeInHierarchy, so a box with an inactive parent counts as hidden, and hidden boxes
	// before the first active one are not moved. Example: with box 1 hidden and box 2 active,
	// boxes 2, 3 and 4 go to x 18.75, -68 and -157.4.
	if(CheckBox1.activeInHierarchy == true)
	{
		CheckBox1.transform.localPosition = new Vector3(51.3f,CheckBox1.transform.localPosition.y,CheckBox1.transform.localPosition.z);
		CheckBox2.transform.localPosition = new Vector3(-25.2f,CheckBox2.transform.localPosition.y,CheckBox2.transform.localPosition.z);
		CheckBox3.transform.localPosition = new Vector3(-103f,CheckBox3.transform.localPosition.y,CheckBox3.transform.localPosition.z);
		CheckBox4.transform.localPosition = new Vector3(-181.4f,CheckBox4.transform.localPosition.y,CheckBox4.transform.localPosition.z);
		return;
	}
	if(CheckBox2.activeInHierarchy == true)
	{
		CheckBox2.transform.localPosition = new Vector3(18.75f,CheckBox2.transform.localPosition.y,CheckBox2.transform.localPosition.z);
		CheckBox3.transform.localPosition = new Vector3(-68f,CheckBox3.transform.localPosition.y,CheckBox3.transform.localPosition.z);
		CheckBox4.transform.localPosition = new Vector3(-157.4f,CheckBox4.transform.localPosition.y,CheckBox4.transform.localPosition.z);
		return;
	}
	if(CheckBox3.activeInHierarchy == true)
	{
		CheckBox3.transform.localPosition = new Vector3(-9f,CheckBox3.transform.localPosition.y,CheckBox3.transform.localPosition.z);
		CheckBox4.transform.localPosition = new Vector3(-123.9f,CheckBox4.transform.localPosition.y,CheckBox4.transform.localPosition.z);
		return;
	}
	// If no box is active, no position changes.
	if(CheckBox4.activeInHierarchy == true)
	{
		CheckBox4.transform.localPosition = new Vector3(-70.1f,CheckBox4.transform.localPosition.y,CheckBox4.transform.localPosition.z);
		return;
	}
}
}
