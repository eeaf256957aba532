/*
 * Computes five category scores for the running game and turns scores into letter grades with
 * descriptive text. Start subscribes to Game's post-turn event and CarbonManager's carbon
 * settlement. Each call appends the newest value to that category's history buffer and recomputes
 * the score from the whole history, so every turn weighs the same. The population score instead
 * depends only on the current level and population. OnSave writes the buffers and scores into a
 * game_score section, and OnLoad appends them back so later turns extend the same history.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

class GameScore : MonoBehaviour, ISaveable
{
    /// <summary>
    /// Pairs a grade string with its descriptive text; the arrays below are filled in the
    /// Inspector.
    /// </summary>
    [Serializable]
    private class GradeInfo
    {
        public string grade;
        public string info;
    }

    static public GameScore Singleton { get; private set; }
    
    [SerializeField]
    private GradeInfo[] m_overallGradeInfos;
    [SerializeField]
    private GradeInfo[] m_populationGradeInfos;
    [SerializeField]
    private GradeInfo[] m_powerGradeInfos;
    [SerializeField]
    private GradeInfo[] m_pollutionGradeInfos;
    [SerializeField]
    private GradeInfo[] m_happinessGradeInfos;
    [SerializeField]
    private GradeInfo[] m_emissionGradeInfos;

    /// <summary>
    /// Latest computed scores. Power, pollution, happiness and emission are kept within 0 to 100;
    /// population is not clamped.
    /// </summary>
    private int m_populationScore;
    private int m_powerScore;
    private int m_pollutionScore;
    private int m_happinessScore;
    private int m_emissionScore;

    /// <summary>
    /// Histories that only grow: power holds production minus cost per turn, and emission holds
    /// leftover carbon per settlement.
    /// </summary>
    private List<float> m_powerBuffer = new List<float>();
    private List<float> m_pollutionBuffer = new List<float>();
    private List<float> m_happinessBuffer = new List<float>();
    private List<int> m_emissionBuffer = new List<int>();

    public int OverallScore
    {
        get
        {
            // 0.2 times the sum is the mean, and adding 0.5 before truncating rounds non-negative
            // values to the nearest integer. For example, 81+90+70+60+100 = 401 gives 80.2, plus
            // 0.5 is 80.7, which becomes 80.
            return (int)(0.2f * (m_populationScore + m_powerScore + m_pollutionScore + m_happinessScore + m_emissionScore) + 0.5f);
        }
    }

    public int PopulationScore 
    { 
        get { return m_populationScore; }
    }
    
    public int PowerScore
    {
        get { return m_powerScore; }
    }

    public int PollutionScore
    {
        get { return m_pollutionScore; }
    }

    public int HappinessScore
    {
        get { return m_happinessScore; }
    }

    public int EmissionScore 
    {
        get { return m_emissionScore; }
    }

    void Awake()
    {
        AssertUtil.Assert(Singleton == null);
        Singleton = this;
    }

    void Start()
    {
        Game.Singleton.OnNextTurnPostEvent += new Action(OnNextTurnPostEvent);
        CarbonManager.Singleton.OnCarbonSettlement += new Action<int>(OnCarbonSettlement);
    }

    /// <summary>
    /// Scores the share of settlements whose leftover carbon is zero or more. Leftovers 5, -2, 0
    /// and 3 give 3 of 4, so 75.
    /// </summary>
    void OnCarbonSettlement(int leftCarbon)
    {
        m_emissionBuffer.Add(leftCarbon);

        float sum = 0f;
        for (int i = 0; i < m_emissionBuffer.Count; i++)
        {
            if (m_emissionBuffer[i] >= 0)
            {
                sum += 1f;
            }
        }

        // The buffer has just gained an entry, so Count is at least 1.
        float score = sum / m_emissionBuffer.Count;
        score = Mathf.Clamp01(score);
        score *= 100f;

        m_emissionScore = (int)(score + 0.5f);
    }

    void OnNextTurnPostEvent()
    {
        GameInfoData d = Game.Singleton.Info;

        // Each city level is worth 10 points.
        float score = d.CityLevel * 10;

        var levelPopulation = Game.Singleton.GetCityLevelPopulation(d.CityLevel + 1);
        if (levelPopulation.value > 0) // not special level
        {
            // When the next level's value is above zero, the current level's population band adds
            // up to 10 points for progress through it.
            var currLevelPopulation = Game.Singleton.GetCityLevelPopulation(d.CityLevel);

            float left = currLevelPopulation.end - d.Population;
            // With a band from 1000 to 2000 and population 1500: left is 500, rate is 1 - 500/1000
            // = 0.5, and that adds 5 points. At level 3 the score is 35. Clamping caps populations
            // outside the band at 0 or 10 points.
            float rate = 1f - left / (currLevelPopulation.end - currLevelPopulation.begin);
            rate = Mathf.Clamp01(rate);
            rate *= 10f;
            score += rate;
        }

        m_populationScore = (int)(score + 0.5f);

        // The power score is the share of turns with a non-negative surplus; 7 of 10 such turns
        // gives 70.
        m_powerBuffer.Add(d.PowerProduct - d.PowerCost);

        float sum = 0f;
        for (int i = 0; i < m_powerBuffer.Count; i++)
        {
            if (m_powerBuffer[i] >= 0)
            {
                sum += 1f;
            }
        }
        score = sum / m_powerBuffer.Count;
        score = Mathf.Clamp01(score);
        score *= 100f;

        m_powerScore = (int)(score + 0.5f);

        m_pollutionBuffer.Add(d.Pollution);

        sum = 0f;
        for (int i = 0; i < m_pollutionBuffer.Count; i++)
        {
            sum += m_pollutionBuffer[i];
        }
        score = sum / m_pollutionBuffer.Count;
        score = Mathf.Clamp01(score);
        score *= 100f;

        // Average pollution is inverted, so less pollution scores higher. An average of 0.25
        // becomes 25, giving a score of 75.
        m_pollutionScore = (int)(100f - score + 0.5f);

        m_happinessBuffer.Add(d.Happiness);

        sum = 0f;
        for (int i = 0; i < m_happinessBuffer.Count; i++)
        {
            sum += m_happinessBuffer[i];
        }
        // Average happiness of 0.8 and 0.6 is 0.7, giving a score of 70.
        score = sum / m_happinessBuffer.Count;
        score = Mathf.Clamp01(score);
        score *= 100f;

        m_happinessScore = (int)(score + 0.5f);
    }

    private void DebugOutput()
    {
        Debug.Log(string.Format("Game Scores : {0} {1} {2} {3} {4} Overall : {5}", PopulationScore, PowerScore, PollutionScore, HappinessScore, EmissionScore, OverallScore));
    }

    /// <summary>
    /// Bands are 8 points wide from 20 up, so 85 gives A-. Any score of 100 or more is A+, and
    /// anything below 20, including negatives, is D-. Every int falls into some band.
    /// </summary>
    public string GetScoreGrade(int score)
    {
        string info = "Unknown";

        if (score >= 100)
        {
            info = "A+";
        }
        else if (score < 100 && score >= 92)
        {
            info = "A";
        }
        else if (score < 92 && score >= 84)
        {
            info = "A-";
        }
        else if (score < 84 && score >= 76)
        {
            info = "B+";
        }
        else if (score < 76 && score >= 68)
        {
            info = "B";
        }
        else if (score < 68 && score >= 60)
        {
            info = "B-";
        }
        else if (score < 60 && score >= 52)
        {
            info = "C+";
        }
        else if (score < 52 && score >= 44)
        {
            info = "C";
        }
        else if (score < 44 && score >= 36)
        {
            info = "C-";
        }
        else if (score < 36 && score >= 28)
        {
            info = "D+";
        }
        else if (score < 28 && score >= 20)
        {
            info = "D";
        }
        else if (score < 20)
        {
            info = "D-";
        }

        return info;
    }

    public string GetOverallGradeInfo(string grade)
    {
        return GetGradeInfo(m_overallGradeInfos, grade);
    }

    public string GetPopulationGradeInfo(string grade)
    {
        return GetGradeInfo(m_populationGradeInfos, grade);
    }

    public string GetPowerGradeInfo(string grade)
    {
        return GetGradeInfo(m_powerGradeInfos, grade);
    }

    public string GetPollutionGradeInfo(string grade)
    {
        return GetGradeInfo(m_pollutionGradeInfos, grade);
    }

    public string GetHappinessGradeInfo(string grade)
    {
        return GetGradeInfo(m_happinessGradeInfos, grade);
    }

    public string GetEmissionGradeInfo(string grade)
    {
        return GetGradeInfo(m_emissionGradeInfos, grade);
    }

    /// <summary>
    /// Returns the text of the first entry whose grade matches exactly, or "Unknown" if none does.
    /// </summary>
    private string GetGradeInfo(GradeInfo[] infos, string grade)
    {
        for (int i = 0; i < infos.Length; i++)
        {
            if (infos[i].grade == grade)
                return infos[i].info;
        }

        return "Unknown";
    }

    public void OnSave(ConfigDataContainer data)
    {
        data.AddSection("game_score");

        data.AddKeyString("game_score", "power_buffer", GetScoreString(m_powerBuffer));
        data.AddKeyString("game_score", "pollution_buffer", GetScoreString(m_pollutionBuffer));
        data.AddKeyString("game_score", "happiness_buffer", GetScoreString(m_happinessBuffer));
        data.AddKeyString("game_score", "emission_buffer", GetScoreString(m_emissionBuffer));

        data.AddKeyInt("game_score", "population_score", m_populationScore);
        data.AddKeyInt("game_score", "power_score", m_powerScore);
        data.AddKeyInt("game_score", "pollution_score", m_pollutionScore);
        data.AddKeyInt("game_score", "happiness_score", m_happinessScore);
        data.AddKeyInt("game_score", "emission_score", m_emissionScore);
    }

    /// <summary>
    /// AddRange appends to the buffers, so this expects empty buffers; loading into a used instance
    /// would repeat history.
    /// </summary>
    public void OnLoad(ConfigDataContainer data)
    {
        m_powerBuffer.AddRange(GetScoreBuffer<float>(data.GetKeyString("game_score", "power_buffer")));
        m_pollutionBuffer.AddRange(GetScoreBuffer<float>(data.GetKeyString("game_score", "pollution_buffer")));
        m_happinessBuffer.AddRange(GetScoreBuffer<float>(data.GetKeyString("game_score", "happiness_buffer")));
        m_emissionBuffer.AddRange(GetScoreBuffer<int>(data.GetKeyString("game_score", "emission_buffer")));

        m_populationScore = data.GetKeyInt("game_score", "population_score");
        m_powerScore = data.GetKeyInt("game_score", "power_score");
        m_pollutionScore = data.GetKeyInt("game_score", "pollution_score");
        m_happinessScore = data.GetKeyInt("game_score", "happiness_score");
        m_emissionScore = data.GetKeyInt("game_score", "emission_score");
    }

    /// <summary>
    /// Joins the items with semicolons, so [0.5, -1] becomes "0.5;-1" and an empty list becomes "".
    /// </summary>
    private string GetScoreString<T>(List<T> scoreBuffer)
    {
        StringBuilder sb = new StringBuilder();

        if (scoreBuffer.Count > 0)
        {
            sb.Append(scoreBuffer[0].ToString());
            for (int i = 1; i < scoreBuffer.Count; i++)
            {
                sb.Append(";");
                sb.Append(scoreBuffer[i].ToString());
            }
        }

        return sb.ToString();
    }

    private List<T> GetScoreBuffer<T>(string scoreString)
    {
        string[] split = scoreString.Split(';');
        List<T> buffer = new List<T>();

        // Splitting "" yields one empty element; this check turns that into an empty buffer rather
        // than a failed conversion.
        if (split.Length > 0 && split[0] != string.Empty)
        {
            for (int i = 0; i < split.Length; i++)
            {
                buffer.Add(ConvertHelper<T>(split[i]));
            }
        }

        return buffer;
    }

    private T ConvertHelper<T>(string value)
    {
        // Parses with the current culture, which matches the ToString used when saving as long as
        // the culture is the same.
        return (T)Convert.ChangeType(value, typeof(T));
    }
}
