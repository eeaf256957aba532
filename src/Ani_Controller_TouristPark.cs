/*
 * Spawns bulbNum copies of a bulb object under one parent at random spots around it. Each copy's
 * Ani_Cotroller_Bulb component receives the timing and distance settings it animates with.
 * Everything runs once from Start; with bulbNum at zero or less, no copies are made.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ani_Controller_TouristPark : MonoBehaviour
{
	public GameObject bulbPro;
	public Transform bulbParent;

	public int bulbNum = 5;

	public float t_delay = 5f;
	public float t_up = 3f;
	public float t_enlarge = 1f;

	public float dis_up = 0.5f;
	public float dis_scale = 2f;

	public float halfHeihgt = 0.1f;
	public float halfWidth = 0.6f;

	// Use this for initialization
	void Start ()
	{
		GenerateBulbs ();
	}

	void GenerateBulbs()
	{
		// The same settings are written to the source object, and again to each copy after it is
		// instantiated, before the copy's own Start runs and reads them.
		bulbPro.GetComponent<Ani_Cotroller_Bulb> ().T_delay = t_delay;
		bulbPro.GetComponent<Ani_Cotroller_Bulb> ().T_up = t_up;
		bulbPro.GetComponent<Ani_Cotroller_Bulb> ().T_enlarge = t_enlarge;
		bulbPro.GetComponent<Ani_Cotroller_Bulb> ().Dis_up = dis_up;
		bulbPro.GetComponent<Ani_Cotroller_Bulb> ().Dis_scale = dis_scale;

		List<GameObject> gameObjects = new List<GameObject> ();
		for (int i=0; i<bulbNum; ++i)
		{
			GameObject tempS = (GameObject)Instantiate(bulbPro);
			tempS.transform.parent = bulbParent;
			// Offsets are in world units around the parent's world position: with defaults, x
			// falls within ±0.6 and y within ±0.1.
			float rand_x = Random.Range(-halfWidth, halfWidth);
			float rand_y = Random.Range(-halfHeihgt, halfHeihgt);
			tempS.transform.position = bulbParent.position + new Vector3(rand_x, rand_y, 0f);

			tempS.GetComponent<Ani_Cotroller_Bulb>().T_delay = t_delay;
			tempS.GetComponent<Ani_Cotroller_Bulb>().T_up = t_up;
			tempS.GetComponent<Ani_Cotroller_Bulb>().T_enlarge = t_enlarge;
			tempS.GetComponent<Ani_Cotroller_Bulb>().Dis_up = dis_up;
			tempS.GetComponent<Ani_Cotroller_Bulb>().Dis_scale = dis_scale;
		}
	}
}
