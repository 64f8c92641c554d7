/*
 * Loads question assets at Start and sorts them into triangle, square and hexagon pools.
 * GetCurrentQuest picks a random question of the requested type whose level suits the remaining
 * time. Each question it serves is kept in m_PlayList and skipped until QuestConstruct(type)
 * clears that history. StageIndex cycles through the candidate list via AddCurrentQuest.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestDataControl : Singleton<QuestDataControl>
{
	private List<QuestionDataList> m_Triangle = new List<QuestionDataList>();
	private List<QuestionDataList> m_Square = new List<QuestionDataList>();
	private List<QuestionDataList> m_Hexagon = new List<QuestionDataList>();
	private List<QuestionDataList> m_PlayList = new List<QuestionDataList>();
	private List<QuestionDataList> m_QuestionList = new List<QuestionDataList>();

	public QuestionAroundList QuestionAroundObj;
	public GameController.AssetQuestion[] QuestionAround;
	public int QuestionMax;
	public int QuestionCount = 80;

	public List<QuestionDataList> QuestionList {
		get {
			return this.m_QuestionList;
		}
	}

	private int m_StageIndex = 0;

	public int StageIndex {
		get {
			return this.m_StageIndex;
		}
		set {
			this.m_StageIndex = value;
		}
	}

	void Start()
	{
		InitQuestionList();
	}

	/// <summary>
	/// Entries whose asset fails to load are skipped, leaving a null slot. QuestionMax ends as one
	/// past the last loaded index, e.g. 5 params with index 4 missing gives 4.
	/// </summary>
	void InitQuestionList()
	{
		QuestionDataList list = null;

		m_StageIndex = 0;

		if (QuestionAroundObj != null)
		{
			QuestionAround = new GameController.AssetQuestion[QuestionAroundObj.Param.Length];

			for (int i = 0; i < QuestionAroundObj.Param.Length; i++)
			{
				list = (QuestionDataList)Resources.Load("QuestionDataList/" + QuestionAroundObj.Param[i].QuestionAssetName);
				if (list == null)
					continue;

				QuestionAround[i] = new GameController.AssetQuestion();
				QuestionAround[i].questionData = list;
				QuestionAround[i].questionIndex = QuestionAroundObj.Param[i].QuestionIndex;
				QuestionAround[i].Level = QuestionAroundObj.Param[i].Level;
				// Writes the param's level onto the loaded asset itself; the level filter in
				// QuestConstruct reads this value.
				QuestionAround[i].questionData.questSettingData.SettingLevel = QuestionAroundObj.Param[i].Level;

				if (QuestionAround[i].questionData.questSettingData.SettingType == PieceManager.TYPE.TRIANGLE)
					m_Triangle.Add(QuestionAround[i].questionData);
				
				if (QuestionAround[i].questionData.questSettingData.SettingType == PieceManager.TYPE.SQUARE)
					m_Square.Add(QuestionAround[i].questionData);
				
				if (QuestionAround[i].questionData.questSettingData.SettingType == PieceManager.TYPE.HEXAGON)
					m_Hexagon.Add(QuestionAround[i].questionData);


				if (QuestionAround[i] != null)
					QuestionMax = i + 1;
			}
		}
	}
	
	/// <summary>
	/// Starts a fresh round: forgets served questions so all of them become candidates again, and
	/// rewinds StageIndex.
	/// </summary>
	public void QuestConstruct(PieceManager.TYPE type)
	{
		m_PlayList.Clear();
		m_QuestionList.Clear();

		m_StageIndex = 0;
	}

	/// <summary>
	/// Adds unplayed entries whose level matches either argument. Each goes in at a random
	/// position, so the list is shuffled as it is built; equal arguments select a single level.
	/// </summary>
	public void QuestConstruct(List<QuestionDataList> list, int level1, int level2)
	{
		for (int i = 0; i < list.Count; i ++)
		{
			if (m_PlayList.Contains (list [i]))
				continue;

			if (list[i].questSettingData.SettingLevel == level1 ||
				list[i].questSettingData.SettingLevel == level2) {

				m_QuestionList.Insert(Random.Range(0, m_QuestionList.Count + 1), list[i]);
			}
		}
	}

	/// <summary>
	/// Candidates are rebuilt on every call, so only the play history carries over between calls.
	/// </summary>
	public QuestionDataList GetCurrentQuest(PieceManager.TYPE type, float time)
	{
		List<QuestionDataList> typeList = null;
		m_QuestionList.Clear();

		if (type == PieceManager.TYPE.TRIANGLE)
			typeList = m_Triangle;

		if (type == PieceManager.TYPE.SQUARE)
			typeList = m_Square;

		if (type == PieceManager.TYPE.HEXAGON)
			typeList = m_Hexagon;

		// first tutorial
		if (type == PieceManager.TYPE.TRIANGLE && GameCoreControl.I.NowTutorial) {
			// During the tutorial the first level-0 triangle question is returned directly and is
			// not recorded in the play history.
			for (int i = 0; i < typeList.Count; i ++) {
				if (typeList[i].questSettingData.SettingLevel == 0) {
					return typeList[i];
				}
			}
		}

		// More time left means easier levels: 60 gives level 1 only, 30 gives levels 1 or 2, and
		// 10 gives levels 2 or 3.
		if (time >= 50f)
			QuestConstruct(typeList, 1, 1);
		else if (time >= 25f)
			QuestConstruct(typeList, 1, 2);
		else
			QuestConstruct(typeList, 2, 3);

		
		// If every matching question has been played, the first question of the type is returned
		// without being recorded.
		if (m_QuestionList.Count <= 0)
			return typeList[0];
		else
		{
			// The int Random.Range excludes its maximum, so the index is already in 0..Count-1.
			// The pick is recorded so later calls skip it.
			int index = Mathf.Clamp(Random.Range(0, m_QuestionList.Count), 0, m_QuestionList.Count - 1);
			m_PlayList.Add(m_QuestionList[index]);
			return m_QuestionList[index];
		}
	}

	/// <summary>
	/// Wraps to 0 after the last candidate: with 3 candidates the index goes 0, 1, 2, 0.
	/// </summary>
	public void AddCurrentQuest()
	{
		if (m_StageIndex == m_QuestionList.Count - 1)
			m_StageIndex = 0;
		else
			m_StageIndex = Mathf.Clamp(m_StageIndex + 1, 0, m_QuestionList.Count - 1);
	}
}
