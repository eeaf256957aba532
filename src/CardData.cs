/*
 * Runtime copy of one card definition that Card reads for display.
 */
using UnityEngine;

class CardData{
	public CardType Type{
		get;
		set;
	}

	public int Id{
		get;
		set;
	}

	public string Name{
		get;
		set;
	}

	public string Description{
		get;
		set;
	}
	public string Tip{
		get;
		set;
	}
	public float PollutionInfluence{
		get;
		set;
	}

	public float PowerInfluence{
		get;
		set;
	}

	public float CarbonInfluence{
		get;
		set;
	}
}
