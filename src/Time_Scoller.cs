/*
 * Animates a month and year counter. Start saves the four labels' positions and starts a
 * coroutine. Each step, the coroutine tweens the month labels up, and on every twelfth month the
 * year labels as well. It then advances the counters, rewrites the texts and snaps the labels back
 * to the saved positions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class Time_Scoller : MonoBehaviour {
	public GameObject current_month_lbl;
	public GameObject next_month_lbl;
	public GameObject current_year_lbl;
	public GameObject next_year_lbl;
	private float current_month, current_year, next_month, next_year;
	private Vector3 current_month_pos,next_month_pos,current_year_pos,next_year_pos;
	public float t_duration = 2.0f;
	public float t_inter_loop = 1.0f;
	// Use this for initialization
	void Start () {
		current_month = 1;
		next_month = 2;
		current_year = 1;
		next_year = 2;
		current_month_pos = current_month_lbl.transform.position;
		next_month_pos = next_month_lbl.transform.position;
		current_year_pos = current_year_lbl.transform.position;
		next_year_pos = next_year_lbl.transform.position;
		StartCoroutine (Count (t_duration, t_inter_loop));
	}
	/// <summary>
	/// The tween is relative, so the label rises 20 units from wherever it stands, easing with
	/// overshoot.
	/// </summary>
	void LableScoller(Transform _lable, float t_duration){
		Holoville.HOTween.HOTween.To(_lable, t_duration, new Holoville.HOTween.TweenParms()	
					.Prop("localPosition", new Vector3(0,20f,0), true)
					.Ease(Holoville.HOTween.EaseType.EaseInOutBack));
				
	}
	IEnumerator Count (float _t_duration, float _t_inter_loop)
	{
		int month_count = 1;
		// The loop runs 119 steps and stops when month_count reaches 120, ending on year 10, month
		// 12.
		while (month_count < 120) {
			
			DisplayDate ();
			
			LableScoller (current_month_lbl.transform, _t_duration);
			LableScoller (next_month_lbl.transform, _t_duration);

			// The year labels move only when month 12 is shown, trailing the month tween by 30% of
			// the duration.
			if (month_count % 12 == 0) {
				yield return new WaitForSeconds (_t_duration * 0.3f);
				LableScoller (current_year_lbl.transform, _t_duration);
				LableScoller (next_year_lbl.transform, _t_duration);
			}
			yield return new WaitForSeconds (_t_duration + _t_inter_loop);
		
			month_count++;
			// Months wrap from 1 to 12: count 13 gives month 1 and next 2, while count 24 gives 0,
			// which is fixed to 12, but next_month stays 1. The year (count-1)/12+1 keeps 24 in
			// year 2.
			current_month = month_count % 12;
			next_month = current_month + 1;		
			if (current_month == 0) {
				current_month = 12;		
			}
			current_year = (month_count - 1) / 12 + 1;
			next_year = current_year + 1;

			DisplayDate ();
			// The wait before this is at least the tween duration when t_inter_loop is not
			// negative, so the tweens have ended before the labels snap back.
			ResetLables ();
			yield return null;
		}
	}
	void DisplayDate ()
	{
		current_year_lbl.GetComponent<UILabel> ().text = current_year.ToString ();
		next_year_lbl.GetComponent<UILabel> ().text = next_year.ToString ();
		current_month_lbl.GetComponent<UILabel> ().text = current_month.ToString ();
		next_month_lbl.GetComponent<UILabel> ().text = next_month.ToString ();
	}
	void ResetLables ()
	{
		current_month_lbl.transform.position = current_month_pos;
		next_month_lbl.transform.position = next_month_pos;
		current_year_lbl.transform.position = current_year_pos;
		next_year_lbl.transform.position = next_year_pos;
	}
}
