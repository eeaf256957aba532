/*
 * Spawns num_cloud clouds under one group and scatters them with random heights, scales and
 * speeds. Each cloud then scrolls right forever in its own coroutine and is sent back to the left
 * once it passes the right edge.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Cloud_Move_Controller : MonoBehaviour
{

	public GameObject cloud_pro;
	public Transform cloud_group;
	private List<GameObject> clouds = new List<GameObject> ();
	public int num_cloud = 6;
	public float x_pos_offset = -1.4f;
	public float y_pos_offset = -0.2f;
	public float device_width = 6.4f;
	public float device_height = 11.36f;

	public float move_speed = 0.002f;

	// Use this for initialization
	void Start ()
	{
		for (int i=0; i<num_cloud; ++i)
		{
			GameObject tempCloud = Instantiate(cloud_pro) as GameObject;
			tempCloud.transform.parent = cloud_group;
			clouds.Add(tempCloud);
		}

		for (int j=0; j<clouds.Count; ++j) 
		{
			IniCloudPoses(clouds[j]);
			RandomCloudPoses(clouds[j]);
			float rand_scale = Random.Range(0.8f, 1.2f);
			clouds[j].transform.localScale = new Vector3(rand_scale, rand_scale, 1f);
			// Speed is a distance per frame, between move_speed and twice move_speed.
			StartCoroutine(MoveClouds(clouds[j], 1.01f, Random.Range(0f, move_speed) + move_speed));
		}
	}

	/// <summary>
	/// Places a respawned cloud left of view: with defaults, x is (-1.4 to -0.5) × 6.4 = -8.96 to
	/// -3.2 and y is (-0.2 to 0) × 11.36 = -2.272 to 0.
	/// </summary>
	void IniCloudPoses(GameObject _cloud)
	{
		_cloud.transform.localPosition = new Vector3 (Random.Range(x_pos_offset, -0.5f)*device_width, Random.Range(y_pos_offset, 0f)*device_height, 0);
	}

	/// <summary>
	/// Used only at start, it replaces x with -6.4 to 6.4 so the first clouds already cover the
	/// width.
	/// </summary>
	void RandomCloudPoses(GameObject _cloud)
	{
		_cloud.transform.localPosition = new Vector3 (Random.Range(-1f, 1f)*device_width, _cloud.transform.localPosition.y, 0);
	}

	IEnumerator MoveClouds(GameObject _cloud, float k_distance, float _speed)
	{
		while (true)
		{
			_cloud.transform.position += new Vector3 (_speed, 0, 0);
			// Compares world x against 1.01 × device_width (6.464 by default), while IniCloudPoses
			// sets the local position.
			if (_cloud.transform.position.x > k_distance * device_width)
			{
				IniCloudPoses(_cloud);
			}
			yield return null;
		}
	}
}
