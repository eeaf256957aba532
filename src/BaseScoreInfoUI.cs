/*
 * Turns a score into a grade through GameScore.Singleton, shows it as "grade / score", and picks
 * the grade's sprite from an inspector table.
 */
using UnityEngine;
using System;

internal class BaseScoreInfoUI : MonoBehaviour 
{
	[SerializeField]
	private UILabel m_gradeLabel;
	[SerializeField]
	private UISprite m_gradeSprite;
	[SerializeField]
	private GradeSpriteConfig[] m_gradeSpriteConfigs;

	public int Score 
	{
		set
		{
			var grade = GameScore.Singleton.GetScoreGrade (value) + " / " + value.ToString ();
			m_gradeLabel.text = grade;

			SetGradeSprite (GameScore.Singleton.GetScoreGrade (value));
		}
	}

	private void SetGradeSprite(string grade)
	{
		// The first config whose grade matches wins; with no match, the sprite keeps its previous
		// name.
		for (int i = 0; i < m_gradeSpriteConfigs.Length; ++i) {
			if (m_gradeSpriteConfigs [i].grade == grade) {
				m_gradeSprite.spriteName = m_gradeSpriteConfigs [i].sprite;
				break;
			}
		}
	}

	[Serializable]
	private class GradeSpriteConfig
	{
		public string grade;
		public string sprite;
	}
}
